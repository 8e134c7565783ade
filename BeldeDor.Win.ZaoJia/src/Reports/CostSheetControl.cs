/*
 * Builds a side-by-side cost comparison sheet in a C1FlexGrid. One file in the list is the
 * reference (xmcz), and every other file's quantity, price and amount for each item are shown
 * beside it with the difference and the relative change. RebuildGrid is reached through
 * receicefile or called directly. It draws the header, merges the Fbcch 5 records of all files
 * into one ordered item list, and writes each file's matching records under each item. It then
 * writes unmatched records and a total row, and removes empty rows. It also sets mulColStart,
 * which ApplyFilters passes on, so filters belong after a rebuild.
 */
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;

namespace BeldeDor.Win.ZaoJia.Reports
{
    public class CostSheetControl : UserControl
    {
        private Frm2018Document _frmDocument;
        /// <summary>
        /// Set to true only at the end of a RebuildGrid that found a reference file; an early
        /// return leaves it unchanged.
        /// </summary>
        public bool IsLoaded;
        /// <summary>
        /// The reference file's 1-based position in Filelist, set by RebuildGrid; it stays 0 until
        /// a rebuild with a reference file has run.
        /// </summary>
        private int mulColStart;
        /// <summary>
        /// Prefix passed to both the header drawing and the column visibility helpers, so the two
        /// agree on column names.
        /// </summary>
        private string yssl_prefix;
        /// <summary>
        /// Shared with RebuildGrid, which also writes each file's Cszj_List and empties it while
        /// matching items.
        /// </summary>
        private List<fileinfo> Filelist;
        private IContainer components;
        private C1FlexGrid gridBt;

        /// <summary>
        /// Rows 0–4 stay frozen, and the grid is read-only. Owner drawing is switched on so
        /// gridBt_OwnerDrawCell runs for each painted cell.
        /// </summary>
        public CostSheetControl(Frm2018Document _frmDocument)
        {
			this._frmDocument = null;
			this.IsLoaded = false;
			this.mulColStart = 0;
			this.yssl_prefix = "SL";
			this.Filelist = new List<fileinfo>();
			this.components = null;
			this.InitializeComponent();
			this._frmDocument = _frmDocument;
			this.gridBt.SetGridDefault(SelectionModeEnum.Row);
			OperateView.SetFormControlsFont(this);
			this.gridBt.AllowMerging = AllowMergingEnum.Custom;
			this.gridBt.AllowEditing = false;
			this.gridBt.Rows.Frozen = 5;
			this.gridBt.DrawMode = DrawModeEnum.OwnerDraw;
			this.gridBt.OwnerDrawCell += new OwnerDrawCellEventHandler(this.gridBt_OwnerDrawCell);
		}
        /// <summary>
        /// Keeps column 0 of each row below row 0 equal to that row's index, rewriting it when it
        /// is empty or no longer parses to the index, for example after rows have been removed.
        /// </summary>
        private void gridBt_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row == 0)
            {
                return;
            }
            var gridBts = sender as C1FlexGrid;
            if (gridBts.Rows[e.Row][0] == null ||
                gridBts.Rows[e.Row][0].ToString().StringToInt() != e.Row)
            {
                gridBts.Rows[e.Row][0] = e.Row;
            }
        }

        /// <summary>
        /// IsXs goes to the grid extension together with the file list; mulColStart is still 0 if
        /// no RebuildGrid with a reference file has run.
        /// </summary>
        public void ApplyFilters(List<string> IsXs)
        {
            gridBt.ApplyColumnVisibility(yssl_prefix, Filelist, IsXs, mulColStart);
        }

        /// <summary>
        /// Redraws the header rows from the current file list, using a looked-up string as the
        /// caption text.
        /// </summary>
        private void ShowQdmcAndTzxgBtInGrid()
        {
            gridBt.HuizhiGridBt(Filelist, yssl_prefix, StringTable.StringLookup.GetString(9296));
        }



		/// <summary>
		/// Replaces the whole file list and rebuilds with child rows hidden.
		/// </summary>
		public void receicefile(List<fileinfo> filelist)
		{
			this.Filelist = filelist;
			this.RebuildGrid(false, false);
		}

		/// <summary>
		/// Returns 0 when parsing fails, so "12a" and "" both give 0.
		/// </summary>
		public int StringToInt(string StrIn)
		{
			int result = 0;
			int.TryParse(StrIn, out result);
			return result;
		}

		private string GetAddDeleteFlag(string xmlx)
		{
			return OperateView.GetAddDeleteFlag(xmlx);
		}
		/// <summary>
		/// Gives an empty list for a file without ZaojiaProperty. The list is new on each call but
		/// holds the file's own record objects, so the Bzbh tags set in RebuildGrid land on those
		/// objects.
		/// </summary>
		private List<CostRecord> xmjl_xmhzList(fileinfo fileInfo)
		{
			if (fileInfo.ZaojiaProperty == null)
				return new List<CostRecord>();
			return (from h in fileInfo.ZaojiaProperty.dwgc_data.gZhys.gDicDjCsxm
					where h.Fbcch == 5
					select h).ToList<CostRecord>();
		}
		/// <summary>
		/// The header occupies rows 0–5 and items start at row 6. Each item takes a block of rows,
		/// and every file writes its values into its own suffixed columns of that block. _showDinge
		/// adds a row under an item for each child that has a Bh or Zhmc.
		/// </summary>
		public void RebuildGrid(bool _showDinge, bool _showQingdanBh)
		{
			this.ShowQdmcAndTzxgBtInGrid();
			// Setting Count to 6 drops every row left from the previous build but keeps the header
			// just drawn.
			int firstDataRow = 6;
			this.gridBt.Rows.Count = firstDataRow;
			int nextItemRow = firstDataRow;
			fileinfo referenceFile = (from h in this.Filelist
								 where h.xmcz
								 select h).FirstOrDefault<fileinfo>();
			// With no xmcz file there is nothing to compare against, so only the header remains.
			if (referenceFile == null)
			{
				return;
			}
			// Three unnamed styles are added on each rebuild and passed to SetStyle for colouring.
			CellStyle greenStyle = this.gridBt.Styles.Add("");
			greenStyle.ForeColor = Color.Green;
			CellStyle redStyle = this.gridBt.Styles.Add("");
			redStyle.ForeColor = Color.Red;
			CellStyle blackStyle = this.gridBt.Styles.Add("");
			blackStyle.ForeColor = Color.Black;
			List<CostRecord> combinedList = new List<CostRecord>();
			List<CostRecord> cszjRecords = new List<CostRecord>();
			List<CostRecord> tmpZhys_List = new List<CostRecord>();
			// Records of the file whose xmlx is "99" go first, so its items lead the sheet.
			fileinfo cszjFile = (from file in this.Filelist
								  where file.xmlx == "99"
								  select file).FirstOrDefault<fileinfo>();
			if (cszjFile != null)
			{
				cszjRecords.AddRange(this.xmjl_xmhzList(cszjFile));
				combinedList.AddRange(cszjRecords);
				tmpZhys_List.AddRange(cszjRecords);
				// The tag is set after the records are added, but the lists hold the same objects,
				// so it shows in every list. RebuildGrid later reads it to choose which note an
				// item gets.
				cszjRecords.ForEach(delegate (CostRecord h)
				{
					h.Bzbh = "Cszj";
				});
			}
			foreach (fileinfo file in this.Filelist)
			{
				if (!(file.xmlx == "99"))
				{
					tmpZhys_List.AddRange(this.xmjl_xmhzList(file));
				}
			}
			// Records with the same Bh and the same GetChuliStr forms of Mc, Qdtz and Dw collapse
			// to the first one seen. Because the xmlx 99 records were added first, a group that
			// holds one keeps that record.
			List<CostRecord> groupedZhys_List = (from g in tmpZhys_List
												 group g by new
												 {
													 p1 = g.Bh,
													 p2 = g.Mc.GetChuliStr(),
													 p3 = g.Qdtz.GetChuliStr(),
													 p4 = g.Dw.GetChuliStr()
												 } into p
												 select p).Select(g => g.ElementAt(0)).ToList<CostRecord>();
			// Group representatives not already in combinedList have their tag cleared and are
			// appended. Tagged items therefore come first, followed by the rest in the order their
			// files appear.
			List<CostRecord> dongJieZhys_List = groupedZhys_List.Except(combinedList).ToList<CostRecord>();
			dongJieZhys_List.ForEach(delegate (CostRecord h)
			{
				h.Bzbh = "";
			});
			combinedList.AddRange(dongJieZhys_List);
			List<CostRecord> zhysForCsxm = new List<CostRecord>();
			zhysForCsxm = combinedList;
			// Each file gets a fresh list of its records. Matching removes entries, and whatever
			// remains is written later as leftover rows.
			foreach (fileinfo file in this.Filelist)
			{
				file.Cszj_List = this.xmjl_xmhzList(file);
			}
			// This is the 1-based position of the reference file. It is the suffix of its columns,
			// e.g. "cols6" + referenceIndex, and the start that ApplyFilters hides columns from.
			int referenceIndex = this.Filelist.IndexOf(this.Filelist.FirstOrDefault((fileinfo file) => file.xmcz)) + 1;
			this.mulColStart = referenceIndex;
			// The reference goes first, followed by the other files in list order.
			List<fileinfo> orderedFiles = new List<fileinfo>();
			orderedFiles.Add(referenceFile);
			orderedFiles.AddRange(this.Filelist.Where((fileinfo h) => !h.xmcz).ToList<fileinfo>());
			int itemNo = 0;
			foreach (CostRecord canZhao in zhysForCsxm)
			{
				// Items with both Bh and Zhmc empty get no row.
				if (!(canZhao.Bh == "") || !(canZhao.Zhmc == ""))
				{
					// itemRow is this item's top row. Every file writes its values starting there.
					int itemRow = nextItemRow;
					// Grows the grid so the item's top row exists.
					this.gridBt.Rows.Count = nextItemRow + 1;
					itemNo++;
					this.gridBt[nextItemRow, "cols0"] = itemNo.ToString();
					this.gridBt[nextItemRow, "cols1"] = canZhao.Bh;
					this.gridBt[nextItemRow, "cols2"] = canZhao.Mc;
					this.gridBt[nextItemRow, "cols3"] = canZhao.Qdtz;
					this.gridBt[nextItemRow, "cols10"] = canZhao.Dw;
					if (_showDinge)
					{
						for (int i = 0; i < canZhao.Children.Count; i++)
						{
							if (!(canZhao.Children[i].Bh == "") || !(canZhao.Children[i].Zhmc == ""))
							{
								nextItemRow++;
								if (nextItemRow >= this.gridBt.Rows.Count)
								{
									this.gridBt.Rows.Add();
								}
								this.gridBt[nextItemRow, "cols1"] = canZhao.Children[i].Bh;
								this.gridBt[nextItemRow, "cols2"] = canZhao.Children[i].Zhmc;
								this.gridBt[nextItemRow, "cols10"] = canZhao.Children[i].Dw;
							}
						}
					}
					// The reference file comes first in orderedFiles, so its quantity, price and amount
					// cells for this row already exist when the other files compute their
					// differences against them.
					foreach (fileinfo fileInfo in orderedFiles)
					{
						// The suffix is the file's 1-based position, so the third file writes
						// "cols43", "cols53", "cols63" and so on.
						int gridrow = this.Filelist.IndexOf(fileInfo) + 1;
						string gridrowindex = gridrow.ToString();
						List<CostRecord> fileRecords = fileInfo.Cszj_List;
						// Matched records are taken out of the file's Cszj_List so they are not
						// written a second time as leftovers.
						List<CostRecord> listfFind = fileRecords.Where(h => h.IsSameQd(canZhao)).ToList<CostRecord>();
						fileInfo.Cszj_List.RemoveAll(h => listfFind.Contains(h));
						int fileRow = itemRow;
						// A tagged item that this file lacks, or an untagged item that this file
						// has, gets the file's add/delete flag appended to cols12. An empty flag
						// adds nothing.
						if (canZhao.Bzbh == "Cszj")
						{
							if (listfFind.Count == 0)
							{
								string addDeleteFlag = this.GetAddDeleteFlag(fileInfo.xmlx);
								if (!string.IsNullOrEmpty(addDeleteFlag))
								{
									C1FlexGrid grid = this.gridBt;
									grid[fileRow, "cols12"] = string.Concat(new object[]
									{
										grid[fileRow, "cols12"],
										"  [",
										addDeleteFlag,
										"]"
									});
								}
							}
						}
						else
						{
							if (listfFind.Count != 0)
							{
								string addDeleteFlag = this.GetAddDeleteFlag(fileInfo.xmlx);
								if (!string.IsNullOrEmpty(addDeleteFlag))
								{
									C1FlexGrid grid = this.gridBt;
									grid[fileRow, "cols12"] = string.Concat(new object[]
									{
										grid[fileRow, "cols12"],
										"  增加[",
										addDeleteFlag,
										"]"
									});
								}
							}
						}
						// For a file without its own data whose xmlx is -99, -98 or 99, the
						// matching record is looked up in the sub-project named by the form's
						// m_strPpInfo_Cz.
						List<CostRecord> zhysByluDinge = null;
						if (this.xmlx_IsMergedHzCell(fileInfo))
						{
							if (!string.IsNullOrEmpty(this._frmDocument.m_strPpInfo_Cz))
							{
								zhysByluDinge = new List<CostRecord>();
								ZaoJia_Property zaoJia_Property = fileInfo.ZaojiaProperty_List.FirstOrDefault((ZaoJia_Property h) => GcFuctionHelper.GetParentAndItemName(h) == this._frmDocument.m_strPpInfo_Cz);
								if (zaoJia_Property != null)
								{
									if (zaoJia_Property != null)
									{
										zaoJia_Property.IsDwgcOpen = true;
										if (zaoJia_Property.dwgc_data == null)
										{
											// The sub-project's data is loaded only when it is
											// still missing.
											GcOpenSave.DeserializeDWGC(zaoJia_Property, true, false, true);
										}
									}
									CostRecord foundRecord = (from h in zaoJia_Property.dwgc_data.gZhys.gDicDjCsxm
																 where h.IsSameQd(canZhao)
																 select h).FirstOrDefault<CostRecord>();
									if (foundRecord != null)
									{
										// The deep copy lets Zhhj be zeroed without changing the
										// loaded data. The copy still reaches listfFind because
										// both lists hold the same object.
										CostRecord recordCopy = foundRecord.DeepCopyObjectWithSerializable<CostRecord>();
										if (recordCopy != null)
										{
											listfFind.Add(recordCopy);
											zhysByluDinge.Add(recordCopy);
											recordCopy.Zhhj = decimal.Zero;
										}
									}
								}
							}
						}
						// A file with no match still uses one row. The reference writes zeros
						// there, and another file writes the negated reference values, as if the
						// item were removed.
						if (listfFind.Count == 0)
						{
							if (fileInfo.xmcz)
							{
								this.gridBt[fileRow, "cols11" + gridrowindex] = 0;
								this.gridBt[fileRow, "cols9" + gridrowindex] = 0;
								this.gridBt[fileRow, "cols10" + gridrowindex] = 0;
								this.gridBt[fileRow, "cols10" + gridrowindex] = 0;
								this.gridBt[fileRow, "cols7" + gridrowindex] = 0;
								this.gridBt[fileRow, "cols8" + gridrowindex] = 0;
							}
							else
							{
								// A missing reference cell counts as 0. Example: a reference
								// amount of 800 becomes -800 in cols11.
								decimal refAmount = default(decimal);
								decimal refQuantity = default(decimal);
								decimal refPrice = default(decimal);
								if (this.gridBt[fileRow, "cols6" + referenceIndex] != null)
								{
									refAmount = this.gridBt[fileRow, "cols6" + referenceIndex].ToString().StringToDecimal();
								}
								if (this.gridBt[fileRow, "cols4" + referenceIndex] != null)
								{
									refQuantity = this.gridBt[fileRow, "cols4" + referenceIndex].ToString().StringToDecimal();
								}
								if (this.gridBt[fileRow, "cols5" + referenceIndex] != null)
								{
									refPrice = this.gridBt[fileRow, "cols5" + referenceIndex].ToString().StringToDecimal();
								}
								this.gridBt[fileRow, "cols11" + gridrowindex] = -refAmount;
								this.gridBt[fileRow, "cols9" + gridrowindex] = -refQuantity;
								this.gridBt[fileRow, "cols10" + gridrowindex] = -refPrice;
								this.gridBt[fileRow, "cols10" + gridrowindex] = -this.GetPclZero(refAmount);
								this.gridBt[fileRow, "cols7" + gridrowindex] = -this.GetPclZero(refQuantity);
								this.gridBt[fileRow, "cols8" + gridrowindex] = -this.GetPclZero(refPrice);
							}
							this.SetStyle(fileRow, gridrowindex, greenStyle, blackStyle, redStyle);
							fileRow++;
						}
						// Per file suffix, cols4, cols5 and cols6 hold quantity, price and amount.
						// cols9 and cols11 hold the quantity and amount differences from the
						// reference, and cols7, cols8 and cols10 hold ratios.
						foreach (CostRecord matched in listfFind)
						{
							if (fileRow >= this.gridBt.Rows.Count)
							{
								this.gridBt.Rows.Add();
							}
							if (matched.Yssl == decimal.Zero && matched.Zhdj == decimal.Zero && matched.Zhhj == decimal.Zero)
							{
								string addDeleteFlag = this.GetAddDeleteFlag(fileInfo.xmlx);
								if (!string.IsNullOrEmpty(addDeleteFlag))
								{
									C1FlexGrid grid = this.gridBt;
									grid[fileRow, "cols12"] = string.Concat(new object[]
									{
										grid[fileRow, "cols12"],
										"  [",
										addDeleteFlag,
										"]"
									});
								}
							}
							this.gridBt[fileRow, "cols4" + gridrowindex] = matched.Yssl;
							this.gridBt[fileRow, "cols5" + gridrowindex] = matched.Zhdj;
							this.gridBt[fileRow, "cols6" + gridrowindex] = matched.Zhhj;
							// Without a reference value on this row, the file's own value is the
							// difference. For the reference file itself, every difference is 0.
							if (this.gridBt[fileRow, "cols6" + referenceIndex] == null)
							{
								this.gridBt[fileRow, "cols11" + gridrowindex] = matched.Zhhj;
							}
							else
							{
								this.gridBt[fileRow, "cols11" + gridrowindex] = (decimal)this.gridBt[fileRow, "cols6" + gridrowindex] - (decimal)this.gridBt[fileRow, "cols6" + referenceIndex];
							}
							if (this.gridBt[fileRow, "cols4" + referenceIndex] == null)
							{
								this.gridBt[fileRow, "cols9" + gridrowindex] = matched.Yssl;
							}
							else
							{
								this.gridBt[fileRow, "cols9" + gridrowindex] = (decimal)this.gridBt[fileRow, "cols4" + gridrowindex] - (decimal)this.gridBt[fileRow, "cols4" + referenceIndex];
							}
							if (this.gridBt[fileRow, "cols5" + referenceIndex] == null)
							{
								this.gridBt[fileRow, "cols10" + gridrowindex] = matched.Zhdj;
							}
							else
							{
								this.gridBt[fileRow, "cols10" + gridrowindex] = (decimal)this.gridBt[fileRow, "cols5" + gridrowindex] - (decimal)this.gridBt[fileRow, "cols5" + referenceIndex];
							}
							// Ratios are rounded to 4 places. Example: reference quantity 10 and
							// file quantity 12 give cols9 = 2 and cols7 = 0.2. When the reference
							// value is missing or 0, GetPclZero of the difference is used instead.
							if (this.gridBt[fileRow, "cols4" + referenceIndex] == null || (decimal)this.gridBt[fileRow, "cols4" + referenceIndex] == decimal.Zero)
							{
								this.gridBt[fileRow, "cols7" + gridrowindex] = this.GetPclZero((decimal)this.gridBt[fileRow, "cols9" + gridrowindex]);
							}
							else
							{
								this.gridBt[fileRow, "cols7" + gridrowindex] = Math.Round((decimal)this.gridBt[fileRow, "cols9" + gridrowindex] / (decimal)this.gridBt[fileRow, "cols4" + referenceIndex], 4);
							}
							if (this.gridBt[fileRow, "cols5" + referenceIndex] == null || (decimal)this.gridBt[fileRow, "cols5" + referenceIndex] == decimal.Zero)
							{
								this.gridBt[fileRow, "cols8" + gridrowindex] = this.GetPclZero((decimal)this.gridBt[fileRow, "cols10" + gridrowindex]);
							}
							else
							{
								this.gridBt[fileRow, "cols8" + gridrowindex] = Math.Round((decimal)this.gridBt[fileRow, "cols10" + gridrowindex] / (decimal)this.gridBt[fileRow, "cols5" + referenceIndex], 4);
							}
							if (this.gridBt[fileRow, "cols6" + referenceIndex] == null || (decimal)this.gridBt[fileRow, "cols6" + referenceIndex] == decimal.Zero)
							{
								this.gridBt[fileRow, "cols10" + gridrowindex] = this.GetPclZero((decimal)this.gridBt[fileRow, "cols11" + gridrowindex]);
							}
							else
							{
								this.gridBt[fileRow, "cols10" + gridrowindex] = Math.Round((decimal)this.gridBt[fileRow, "cols11" + gridrowindex] / (decimal)this.gridBt[fileRow, "cols6" + referenceIndex], 4);
							}
							// Only looked-up copies get here, and their amount, amount difference
							// and amount ratio are shown blank.
							if (fileInfo.ZaojiaProperty == null && zhysByluDinge.Contains(matched))
							{
								this.gridBt[fileRow, "cols6" + gridrowindex] = null;
								this.gridBt[fileRow, "cols11" + gridrowindex] = null;
								this.gridBt[fileRow, "cols10" + gridrowindex] = null;
							}
							this.SetStyle(fileRow, gridrowindex, greenStyle, blackStyle, redStyle);
							// Child rows carry only quantity, price and amount, with no
							// differences.
							if (_showDinge)
							{
								foreach (CostRecord child in matched.Children)
								{
									if (!(child.Bh == "") || !(child.Zhmc == ""))
									{
										fileRow++;
										if (fileRow >= this.gridBt.Rows.Count)
										{
											this.gridBt.Rows.Add();
										}
										this.gridBt[fileRow, "cols4" + gridrowindex] = child.Yssl;
										this.gridBt[fileRow, "cols5" + gridrowindex] = child.Zhdj;
										this.gridBt[fileRow, "cols6" + gridrowindex] = child.Zhhj;
									}
								}
							}
							fileRow++;
						}
						// The next item starts below the tallest block any file wrote. Example: an
						// item at row 6, where file A fills rows 6–7 and file B fills rows 6–8,
						// leaves nextItemRow at 9. A file that writes exactly to nextItemRow still pushes it
						// down by one.
						if (fileRow > nextItemRow)
						{
							nextItemRow = fileRow;
						}
						else
						{
							if (fileRow == nextItemRow)
							{
								nextItemRow++;
							}
						}
					}
				}
			}
			// Records no item matched are listed under the last item block. Each non-reference
			// file starts at the same row, so their leftovers sit side by side, each counted in
			// full as a difference.
			foreach (fileinfo file in this.Filelist)
			{
				if (file.ZaojiaProperty != null)
				{
					if (!file.xmcz)
					{
						int gridrow = this.Filelist.IndexOf(file) + 1;
						string gridrowindex = gridrow.ToString();
						int leftoverRow = nextItemRow;
						foreach (CostRecord leftover in file.Cszj_List)
						{
							if (leftoverRow >= this.gridBt.Rows.Count)
							{
								this.gridBt.Rows.Count = leftoverRow + 1;
							}
							this.gridBt[leftoverRow, "cols4" + gridrowindex] = leftover.Yssl;
							this.gridBt[leftoverRow, "cols5" + gridrowindex] = leftover.Zhdj;
							this.gridBt[leftoverRow, "cols6" + gridrowindex] = leftover.Zhhj;
							this.gridBt[leftoverRow, "cols9" + gridrowindex] = leftover.Yssl;
							this.gridBt[leftoverRow, "cols10" + gridrowindex] = leftover.Zhdj;
							this.gridBt[leftoverRow, "cols11" + gridrowindex] = leftover.Zhhj;
							this.gridBt[leftoverRow, "cols7" + gridrowindex] = this.GetPclZero(leftover.Yssl);
							this.gridBt[leftoverRow, "cols8" + gridrowindex] = this.GetPclZero(leftover.Zhdj);
							this.gridBt[leftoverRow, "cols10" + gridrowindex] = this.GetPclZero(leftover.Zhhj);
							this.SetStyle(leftoverRow, gridrowindex, greenStyle, blackStyle, redStyle);
							if (_showDinge)
							{
								foreach (CostRecord child in leftover.Children)
								{
									if (!(child.Bh == "") || !(child.Zhmc == ""))
									{
										leftoverRow++;
										if (leftoverRow >= this.gridBt.Rows.Count)
										{
											this.gridBt.Rows.Add();
										}
										this.gridBt[leftoverRow, "cols4" + gridrowindex] = child.Yssl;
										this.gridBt[leftoverRow, "cols5" + gridrowindex] = child.Zhdj;
										this.gridBt[leftoverRow, "cols6" + gridrowindex] = child.Zhhj;
									}
								}
							}
							leftoverRow++;
						}
					}
				}
			}
			decimal origenTotalMoney = default(decimal);
			decimal totalMoney = default(decimal);
			// In header rows 1–5, cells of cols9, cols10 and cols1 whose text contains "-" are
			// replaced by GetJdAutoRowsStr of the reference file's xmlx joined to that text.
			for (int j = 1; j < firstDataRow; j++)
			{
				if (this.gridBt[j, "cols9"] != null && this.gridBt[j, "cols9"].ToString().Contains("-"))
				{
					this.gridBt[j, "cols9"] = OperateView.GetJdAutoRowsStr(referenceFile.xmlx + this.gridBt[j, "cols9"]);
				}
				if (this.gridBt[j, "cols10"] != null && this.gridBt[j, "cols10"].ToString().Contains("-"))
				{
					this.gridBt[j, "cols10"] = OperateView.GetJdAutoRowsStr(referenceFile.xmlx + this.gridBt[j, "cols10"]);
				}
				if (this.gridBt[j, "cols1"] != null && this.gridBt[j, "cols1"].ToString().Contains("-"))
				{
					this.gridBt[j, "cols1"] = OperateView.GetJdAutoRowsStr(referenceFile.xmlx + this.gridBt[j, "cols1"]);
				}
			}
			// The unsuffixed cols9, cols10 and cols1 of each data row get the reference file's
			// quantity, price and amount.
			for (int k = firstDataRow; k < this.gridBt.Rows.Count; k++)
			{
				this.gridBt[k, "cols9"] = this.gridBt[k, "cols4" + referenceIndex];
				this.gridBt[k, "cols10"] = this.gridBt[k, "cols5" + referenceIndex];
				this.gridBt[k, "cols1"] = this.gridBt[k, "cols6" + referenceIndex];
				// Notes were built as "  [..." onto a possibly empty cell, so trimming removes the
				// leading spaces.
				if (this.gridBt[k, "cols12"] != null)
				{
					this.gridBt[k, "cols12"] = this.gridBt[k, "cols12"].ToString().Trim();
				}
			}
			this.gridBt.Rows.Add();
			int totalRow = this.gridBt.Rows.Count - 1;
			// The reference total is computed first because the other files' total differences use
			// origenTotalMoney.
			foreach (fileinfo file in this.Filelist)
			{
				if (file.xmcz)
				{
					this.gridBt[totalRow, "cols2"] = "(The project itself)";
					decimal tmpMoney = default(decimal);
					// The total row's own cell is still empty here, so it adds nothing to the sum.
					for (int n = firstDataRow; n < this.gridBt.Rows.Count; n++)
					{
						if (this.gridBt[n, "cols6" + referenceIndex] != null)
						{
							tmpMoney += (decimal)this.gridBt[n, "cols6" + referenceIndex];
						}
					}
					// A merged-type file whose amounts sum to zero shows a blank total instead of
					// 0.
					if (this.xmlx_IsMergedHzCell(file) && tmpMoney == decimal.Zero)
					{
						this.gridBt[totalRow, "cols1"] = null;
						this.gridBt[totalRow, "cols11" + referenceIndex] = null;
						this.gridBt[totalRow, "cols10" + referenceIndex] = null;
						this.gridBt[totalRow, "cols6" + referenceIndex] = null;
					}
					else
					{
						this.gridBt[totalRow, "cols1"] = tmpMoney;
						this.gridBt[totalRow, "cols11" + referenceIndex] = 0;
						this.gridBt[totalRow, "cols10" + referenceIndex] = 0;
						this.gridBt[totalRow, "cols6" + referenceIndex] = tmpMoney;
					}
					origenTotalMoney = tmpMoney;
				}
			}
			// Example: a reference total of 5000 and a file total of 5500 give a difference of 500
			// and a ratio of 0.1. A reference total of 0 uses GetPclZero of the difference.
			foreach (fileinfo file in this.Filelist)
			{
				if (!file.xmcz)
				{
					int gridrow = this.Filelist.IndexOf(file) + 1;
					string gridrowindex = gridrow.ToString();
					decimal tmpMoney = default(decimal);
					for (int m = firstDataRow; m < this.gridBt.Rows.Count; m++)
					{
						if (this.gridBt[m, "cols6" + gridrowindex] != null)
						{
							tmpMoney += (decimal)this.gridBt[m, "cols6" + gridrowindex];
						}
					}
					if (this.xmlx_IsMergedHzCell(file) && tmpMoney == decimal.Zero)
					{
						this.gridBt[totalRow, "cols6" + gridrowindex] = null;
						this.gridBt[totalRow, "cols11" + gridrowindex] = null;
						this.gridBt[totalRow, "cols10" + gridrowindex] = null;
					}
					else
					{
						totalMoney = tmpMoney;
						this.gridBt[totalRow, "cols6" + gridrowindex] = tmpMoney;
						this.gridBt[totalRow, "cols11" + gridrowindex] = totalMoney - origenTotalMoney;
						this.gridBt[totalRow, "cols10" + gridrowindex] = (origenTotalMoney != decimal.Zero) ? Math.Round((totalMoney - origenTotalMoney) / origenTotalMoney, 4) : this.GetPclZero(totalMoney - origenTotalMoney);
					}
					this.SetStyle(totalRow, gridrowindex, greenStyle, blackStyle, redStyle);
				}
			}
			// Going from the bottom up, a data row is removed when every column from 1 to the last
			// is empty; column 0 only holds the row number. Walking downward from the end means a
			// removal never shifts rows that are still unchecked.
			for (int i = this.gridBt.Rows.Count - 1; i >= firstDataRow; i--)
			{
				for (int j = 1; j < this.gridBt.Cols.Count; j++)
				{
					if (this.gridBt[i, j] == null || string.IsNullOrEmpty(this.gridBt[i, j].ToString()))
					{
						if (j == this.gridBt.Cols.Count - 1)
						{
							this.gridBt.Rows.Remove(i);
						}
					}
					else
					{
						break;
					}
				}
			}
			this.gridBt.UpdateHjRow(this.gridBt.Rows.Count - 1);
			this.gridBt.UpdateColsIndex();
			// Row heights are fitted from row 6 to the end, skipping hidden columns.
			this.gridBt.AutoSizeRows(this.gridBt.Rows.Frozen + 1, 1, this.gridBt.Rows.Count - 1, this.gridBt.Cols.Count - 1, AutoSizeFlags.IgnoreHidden, 5);
			this.gridBt.Refresh();
			this.IsLoaded = true;
		}
		/// <summary>
		/// True only for a file with no ZaojiaProperty whose xmlx is "-99", "-98" or "99".
		/// </summary>
		private bool xmlx_IsMergedHzCell(fileinfo fileiinfo)
		{
			return fileiinfo.ZaojiaProperty == null && (fileiinfo.xmlx == "-99" || fileiinfo.xmlx == "-98" || fileiinfo.xmlx == "99");
		}
		private decimal GetPclZero(decimal value)
		{
			return OperateView.GetPclZero(value);
		}

		/// <summary>
		/// Applies the three styles to this row's cells in the given file's columns through
		/// OperateView.
		/// </summary>
		private void SetStyle(int gridrow, string gridrowindex, CellStyle cs1, CellStyle cs2, CellStyle cs3)
		{
			OperateView.SetStyleOneRowCol(gridBt, gridrow, gridrowindex, cs1, cs2, cs3);
		}
		/// <summary>
		/// Exports the grid as shown, so the result depends on the last RebuildGrid and
		/// ApplyFilters.
		/// </summary>
		public bool SavetoExcel(string filepathname)
		{
			return OperateView.SavetoExcel(this.gridBt, filepathname);
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// The grid is anchored on all four sides and sized to fill the control.
		/// </summary>
		private void InitializeComponent()
		{
            this.gridBt = new C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.gridBt)).BeginInit();
            this.SuspendLayout();
            // 
            // gridBt
            // 
            this.gridBt.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.gridBt.ColumnInfo = "0,0,0,0,0,85,Columns:";
            this.gridBt.Location = new System.Drawing.Point(0, 0);
            this.gridBt.Name = "gridBt";
            this.gridBt.Rows.DefaultSize = 20;
            this.gridBt.Size = new System.Drawing.Size(1123, 759);
            this.gridBt.TabIndex = 1;
            // 
            // CostSheetControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridBt);
            this.Name = "CostSheetControl";
            this.Size = new System.Drawing.Size(1123, 759);
            ((System.ComponentModel.ISupportInitialize)(this.gridBt)).EndInit();
            this.ResumeLayout(false);

		}
	}
}
