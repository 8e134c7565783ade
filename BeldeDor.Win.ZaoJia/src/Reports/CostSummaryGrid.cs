/*
 * Shows a side-by-side comparison of resource summary rows from several files in a grid, with one
 * file as the reference (the one whose `xmcz` is true). `receicefile` stores the file list and
 * calls `RebuildGrid`. `RebuildGrid` draws the header for the category code in `Tag`, then builds
 * the union of all files' items keyed by code, name and unit. It fills one row per key, with each
 * file's quantity, price and amount columns plus their difference and ratio against the reference.
 * It then adds per-file totals on the last header row and removes blank rows. `FilterRows` relies
 * on `indexmx`, which only `RebuildGrid` sets.
 */
using C1.Win.C1FlexGrid;
using C1.Win.C1Input;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;


namespace BeldeDor.Win.ZaoJia.Reports
{
    /// <summary>
    /// Hosts a single read-only C1FlexGrid. Each file's columns are suffixed with that file's
    /// 1-based position in `filelist`.
    /// </summary>
    public class CostSummaryGrid : UserControl
    {
        
        /// <summary>
        /// Input files, replaced by `receicefile`. It holds at most one reference file, found by
        /// `xmcz == true`.
        /// </summary>
        List<fileinfo> filelist;
        /// <summary>
        /// Becomes true only when `RebuildGrid` runs to its end; the early return when no reference
        /// file exists leaves it unchanged.
        /// </summary>
        public bool IsLoaded = false;
        /// <summary>
        /// 1-based position of the reference file, set by `RebuildGrid`. It stays 0 until the first
        /// rebuild finds a reference file.
        /// </summary>
        int indexmx;
        /// <summary>
        /// Style name passed both to the header builder and to column filtering, so the two agree
        /// on the same layout.
        /// </summary>
        string Style = "STYLE_NAME";

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// The only child control, created in `InitializeComponent`; every method here reads or
        /// writes it.
        /// </summary>
        private C1FlexGrid c1FlexGrid1;

        /// <summary>
        /// An optional name overrides the designer name. The grid setup below runs after
        /// `InitializeComponent`, because the grid does not exist before it.
        /// </summary>
        public CostSummaryGrid(string name = null)
        {
            filelist = new List<fileinfo>();
            InitializeComponent();

            if (name != null)
            {
                Name = name;
            }
            // Row selection is applied first; the font, merging, editing and frozen-row settings
            // below follow it.
            this.c1FlexGrid1.SetGridDefault(SelectionModeEnum.Row);
            OperateView.SetFormControlsFont(this);
            // Custom merging lets the header builder decide which header cells merge.
            this.c1FlexGrid1.AllowMerging = AllowMergingEnum.Custom;
            this.c1FlexGrid1.AllowEditing = false;
            // Keeps the top five header rows visible while scrolling.
            this.c1FlexGrid1.Rows.Frozen = 5;

            // Owner draw is needed so the handler below can keep column 0 numbered.
            this.c1FlexGrid1.DrawMode = DrawModeEnum.OwnerDraw;
            this.c1FlexGrid1.OwnerDrawCell += C1FlexGrid1_OwnerDrawCell;

        }

        /// <summary>
        /// Writes the row index into column 0 of any row other than 0 when it is drawn, so the
        /// numbers follow rows after any are removed. It only writes when the stored value differs,
        /// which avoids rewriting unchanged cells on every paint.
        /// </summary>
        private void C1FlexGrid1_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row == 0) return;
            var fg = sender as C1FlexGrid;
            if (fg.Rows[e.Row][0] == null || fg.Rows[e.Row][0].ToString().StringToInt() != e.Row)
            fg.Rows[e.Row][0] = e.Row;
        }

        /// <summary>
        /// Shows or hides each file's columns for the given selection, using `indexmx` to find the
        /// reference columns. It should be called after `RebuildGrid`.
        /// </summary>
        public void FilterRows(List<string> IsXs)
        {
            // `filelist` and `indexmx` must come from the same rebuild, or the column suffixes
            // will not line up.
            GcFuctionHelper.ApplyColumnVisibility(this.c1FlexGrid1, Style, filelist, IsXs, indexmx);
        }
        /// <summary>
        /// Builds the header rows and the per-file column sets for `filelist` from a layout
        /// resource.
        /// </summary>
        void HzStyle()
        {
            string xmltitle = string.Empty;
            // The header layout depends on the category code in Tag; other codes pass an empty layout.
            switch (this.Tag)
            {
                case "xwyc":
                    xmltitle = c1FlexGrid1_resx.GcclXwHzHeadStyle;
                    break;
                case "jzyc":
                    xmltitle = c1FlexGrid1_resx.GcclJzHzHeadStyle;
                    break;
                case "czyc":
                    xmltitle = c1FlexGrid1_resx.GcclCzHzHeadStyle;
                    break;

                default:
                    break;
            }
            // An unknown `Tag` still runs the header build, but with an empty layout.
            this.c1FlexGrid1.HuizhiGridBt(filelist, Style, xmltitle);
        }
        /// <summary>
        /// 接受文件数据
        /// </summary>
        /// <param name="filelist"></param>
        public void receicefile( List<fileinfo> filelist)
        {
            // Every call replaces the whole list and rebuilds the grid from scratch.
            this.filelist = filelist;
            this.RebuildGrid();
        }
        /// <summary>
        /// Returns a marker for a file type; an empty or null result means nothing is appended to
        /// the name.
        /// </summary>
        string GetFlag(string flag)
        {
            return OperateView.GetAddDeleteFlag(flag);
        }
        /// <summary>
        /// Returns the file's resource summary items for the `Tag` category (1, 2 or 3), skipping
        /// zero-quantity items. The result is sorted by amount, largest first, and is a new list on
        /// each call.
        /// </summary>
        List<ZaoJia_GC_RcjHz> GetHzData(fileinfo file)
        {
            // Files without summary data give an empty list rather than failing.
            if (file.ZaojiaProperty == null) return new List<ZaoJia_GC_RcjHz>();
            // The category code in Tag (set by Frm2018Document) selects the rows; any other gives none.
            switch (this.Tag)
            {
                case "xwyc":
                     // Sorting by amount puts the largest items first in each file's block, and
                     // this order decides which item wins the grouping in `RebuildGrid`.
                     return file.ZaojiaProperty.dwgc_data.gGchz.gDicRcjHz.Where(h => h.RcjLb == 1 && h.Sl != 0).OrderByDescending(h => h.XHj).ToList();
                case "jzyc":
                     return file.ZaojiaProperty.dwgc_data.gGchz.gDicRcjHz.Where(h => h.RcjLb == 2 && h.Sl != 0).OrderByDescending(h => h.XHj).ToList();
                case "czyc": 
                     return file.ZaojiaProperty.dwgc_data.gGchz.gDicRcjHz.Where(h => h.RcjLb == 3 && h.Sl != 0).OrderByDescending(h => h.XHj).ToList();
                default:
                    break;
            }
            // An unknown `Tag` yields no rows, so the body stays empty.
            return new List<ZaoJia_GC_RcjHz>();

        }
        //获取工程工料机父节点数据
        public void RebuildGrid()
        {
            // Scrolling and tree settings are switched off during the rebuild and switched back on
            // at the end.
            OperateView.SetGridScrollProperty(this.c1FlexGrid1, false, TreeStyleFlags.Lines | TreeStyleFlags.Symbols, true);

            HzStyle();
            // Rows 0–6 are header rows, and data starts at row 7. The last header row, 6, later
            // holds the totals.
            int rows = 7;    //表头是几行

            this.c1FlexGrid1.Rows.Count = rows;
            int j = rows;          //j为人材机表明细开始的行   
            
            // Without a reference file only the header is drawn, and `IsLoaded` stays false.
            var PdjB = filelist.FirstOrDefault(h => h.xmcz == true);
            if (PdjB == null) return;
            // Green, red and black styles are handed to `SetRowColStyle` for colouring the
            // comparison cells.
            var cs = this.c1FlexGrid1.Styles.Add("");
            cs.ForeColor = Color.Green;
            var csred = this.c1FlexGrid1.Styles.Add("");
            csred.ForeColor = Color.Red;
            var csblack = this.c1FlexGrid1.Styles.Add("");
            csblack.ForeColor = Color.Black;
            List<ZaoJia_GC_RcjHz> GcClBj = new List<ZaoJia_GC_RcjHz>();
            List<ZaoJia_GC_RcjHz> pdjb = new List<ZaoJia_GC_RcjHz>();
            List<ZaoJia_GC_RcjHz> CanZhao = new List<ZaoJia_GC_RcjHz>();
            // Items from the machinery-type file go first in the row order, ahead of items found
            // only in other files.
            fileinfo cz = filelist.FirstOrDefault(h => h.xmlx == FileType.施工机具);
            if (cz != null)//先把机械放上去
            {
                pdjb.AddRange(GetHzData(cz));
                GcClBj.AddRange(pdjb);
                CanZhao.AddRange(pdjb);
                // An empty `BzTemp` marks an item for the name-marker logic in the fill loop; the
                // items found only in other files get it too.
                pdjb.ForEach(h => h.BzTemp = "");

            }
            // Every other file, the reference included, adds its items to the pool used to build
            // the union of keys.
            foreach (var b in filelist)
            {
                if (b.xmlx == FileType.施工机具)
                {
                    continue;
                }
                CanZhao.AddRange(GetHzData(b));
            }

            // Keeps one item per (code, name, unit) key, the first in pool order. Example: if the
            // machinery file and file 3 both list key K, the machinery item represents K.
            List<ZaoJia_GC_RcjHz> Pdjlist = CanZhao.GroupBy(h1 => new { h1.Bh, h1.Mc, h1.Dw }).Select(p => p).Select(g => g.ElementAt(0)).ToList();

            // Drops items already placed from the machinery file, using the item type's default
            // equality.
            List<ZaoJia_GC_RcjHz> query = Pdjlist.Except(GcClBj).ToList();

            query.ForEach(h => h.BzTemp = "");
            GcClBj.AddRange(query);
            List<ZaoJia_GC_RcjHz> notzBHZ = new List<ZaoJia_GC_RcjHz>();

            // `notzBHZ` is the same list object as `GcClBj`, not a copy.
            notzBHZ = GcClBj;
            // Gives each file a fresh working list. The fill loop removes matched items from it,
            // and only the remainder is written afterwards.
            foreach (var c in filelist)
            {
                c.GcCl_List = GetHzData(c);

            }

            // Reference column suffix. Example: for files [A, B(ref), C], x = 2, so the reference
            // values sit in columns such as `Sl2` and `XHj2`.
            int x = filelist.IndexOf(filelist.FirstOrDefault(h => h.xmcz == true)) + 1;
            indexmx = x;
            //组织表身
            List<fileinfo> mxlist = new List<fileinfo>();
            // The reference is processed first in each row, so its values are already in the row
            // when other files compute their differences from it.
            mxlist.Add(PdjB);
            mxlist.AddRange(filelist.Where(h => h.xmcz == false).ToList());

            int xh = 0;
            // Each union key starts a new row at `j`; `xh` numbers only the keys that get written.
            foreach (var b in notzBHZ)
            {
                // Keys whose code and name are both empty get no row.
                if (b.Bh == "" && b.Mc == "")
                {
                    continue;
                }
                int thisRow = j;
                // The row count grows to fit before any cell is written.
                this.c1FlexGrid1.Rows.Count = j + 1;
                xh++;
                this.c1FlexGrid1[j, ZaoJia_GC_RcjHz.Property_Xh] = xh.ToString();
                this.c1FlexGrid1[j, nameof(b.Bh)] = b.Bh;
                this.c1FlexGrid1[j, nameof(b.Mc)] = b.Mc;
                this.c1FlexGrid1[j, nameof(b.Dw)] = b.Dw;

                foreach (var d in mxlist)
                {
                    // `hs` is this file's 1-based position in `filelist`, which is also its column
                    // suffix.
                    int hs = filelist.IndexOf(d) + 1;
                    string names = hs.ToString();
                    // Finds every item in this file with the same code, name and unit. Several
                    // matches fill consecutive rows from `thisRow` down.
                    var listfFind = d.GcCl_List.Where(h => h.Bh == b.Bh && h.Mc == b.Mc && h.Dw == b.Dw).ToList();
                    // Removes the matched items so the leftover pass after this loop does not
                    // write them again.
                    d.GcCl_List.RemoveAll(h => listfFind.Contains(h));
                    int rowIndex = thisRow;

                    // Both branches may append the file type's marker to the row name: when
                    // `BzTemp` is empty this happens if the file lacks the key, otherwise if the
                    // file has it.
                    if (b.BzTemp == "")
                    {
                        if (listfFind.Count == 0)
                        {
                            var flag = GetFlag(d.xmlx);
                            if (!String.IsNullOrEmpty(flag))
                            {
                                this.c1FlexGrid1[rowIndex, "MC"] = this.c1FlexGrid1[rowIndex, "MC"] + "[" + flag.ToString() + "]";
                            }
                        }


                    }
                    else
                    {
                        if (listfFind.Count != 0)
                        {
                            var flag = GetFlag(d.xmlx);
                            if (!String.IsNullOrEmpty(flag))
                            {
                                this.c1FlexGrid1[rowIndex, "MC"] = this.c1FlexGrid1[rowIndex, "MC"] + "[" + flag.ToString() + "]";

                            }
                        }
                    }
                    // This file lacks the key, so its difference columns on this row are derived
                    // from the reference alone.
                    if (listfFind.Count == 0)
                    {
                        // The reference compared with itself gives zero for every difference and
                        // ratio.
                        if (d.xmcz == true)
                        {
                            this.c1FlexGrid1[rowIndex, "XHjPdj" + names] = 0;
                            this.c1FlexGrid1[rowIndex, "SlPdj" + names] = 0;
                            this.c1FlexGrid1[rowIndex, "XxjPdj" + names] = 0;

                            this.c1FlexGrid1[rowIndex, "Shj" + names] = 0;
                            this.c1FlexGrid1[rowIndex, "Syhf" + names] = 0;
                            this.c1FlexGrid1[rowIndex, "Sjhf" + names] = 0;
                        }
                        else
                        {

                            // Reads the reference's values already written on this row; a missing
                            // value counts as 0.
                            decimal Sl = 0;
                            decimal Xxj = 0;
                            decimal XHj = 0;
                            if (this.c1FlexGrid1[rowIndex, "XHj" + x] != null)
                            { XHj = this.c1FlexGrid1[rowIndex, "XHj" + x].ToString().StringToDecimal(); }

                            if (this.c1FlexGrid1[rowIndex, "Sl" + x] != null)
                            { Sl = this.c1FlexGrid1[rowIndex, "Sl" + x].ToString().StringToDecimal(); }

                            if (this.c1FlexGrid1[rowIndex, "Xxj" + x] != null)
                            { Xxj = this.c1FlexGrid1[rowIndex, "Xxj" + x].ToString().StringToDecimal(); }

                            // A file missing the item differs by the negated reference value.
                            // Example: reference amount 300 gives an amount difference of −300.
                            this.c1FlexGrid1[rowIndex, "XHjPdj" + names] = -XHj;
                            this.c1FlexGrid1[rowIndex, "SlPdj" + names] = -Sl;
                            this.c1FlexGrid1[rowIndex, "XxjPdj" + names] = -Xxj;

                            // The ratio columns get the negated result of `yc` applied to the
                            // reference value, not a quotient.
                            this.c1FlexGrid1[rowIndex, "Shj" + names] = -yc(XHj);
                            this.c1FlexGrid1[rowIndex, "Syhf" + names] = -yc(Sl);
                            this.c1FlexGrid1[rowIndex, "Sjhf" + names] = -yc(Xxj);
                        }


                        // Colours this file's column set on the row.
                        SetRowColStyle(rowIndex, names, cs, csblack, csred);


                        // Advances past the row, which affects how `j` moves after this file.
                        rowIndex++;
                    }

                    // Writes each matching item on its own row, adding rows as needed.
                    foreach (var f in listfFind)
                    {
                        // Adds a row when the matches run past the current last row.
                        if (rowIndex >= this.c1FlexGrid1.Rows.Count)     //超出行数扩展行  
                            this.c1FlexGrid1.Rows.Add();
                        this.c1FlexGrid1[rowIndex, "Sl" + names] = f.Sl;
                        this.c1FlexGrid1[rowIndex, "Xxj" + names] = f.Xxj;
                        this.c1FlexGrid1[rowIndex, "XHj" + names] = f.XHj;
                        // The difference is the file's value minus the reference value on the same
                        // row, or the file's own value when the reference has none. Example:
                        // reference 200, file 250 gives a difference of 50.
                        if (this.c1FlexGrid1[rowIndex, "XHj" + x] == null)
                        {
                            this.c1FlexGrid1[rowIndex, "XHjPdj" + names] = f.XHj;
                        }
                        else
                        {
                            // For the reference file itself this subtracts its own value, giving
                            // 0.
                            this.c1FlexGrid1[rowIndex, "XHjPdj" + names] = this.c1FlexGrid1[rowIndex, "XHj" + names].ToString().StringToDecimal() - this.c1FlexGrid1[rowIndex, "XHj" + x].ToString().StringToDecimal();


                        }

                        if (this.c1FlexGrid1[rowIndex, "Sl" + x] == null)
                        {
                            this.c1FlexGrid1[rowIndex, "SlPdj" + names] = f.Sl;
                        }
                        else
                        {
                            this.c1FlexGrid1[rowIndex, "SlPdj" + names] = this.c1FlexGrid1[rowIndex, "Sl" + names].ToString().StringToDecimal() - this.c1FlexGrid1[rowIndex, "Sl" + x].ToString().StringToDecimal();

                        }
                        if (this.c1FlexGrid1[rowIndex, "Xxj" + x] == null)
                        {
                            this.c1FlexGrid1[rowIndex, "XxjPdj" + names] = f.Xxj;
                        }
                        else
                        { this.c1FlexGrid1[rowIndex, "XxjPdj" + names] = (this.c1FlexGrid1[rowIndex, "Xxj" + names].ToString().StringToDecimal() - this.c1FlexGrid1[rowIndex, "Xxj" + x].ToString().StringToDecimal()); }
                        // The ratio is the difference divided by the reference value, rounded to 4
                        // places; a missing or zero reference uses `yc` of the difference.
                        // Example: 50 over 200 gives 0.25.
                        if (this.c1FlexGrid1[rowIndex, "Sl" + x] == null || this.c1FlexGrid1[rowIndex, "Sl" + x].ToString().StringToDecimal() == 0)
                        {
                            this.c1FlexGrid1[rowIndex, "Syhf" + names] = yc(this.c1FlexGrid1[rowIndex, "SlPdj" + names].ToString().StringToDecimal());
                        }
                        else
                        {
                            // Rounding to 4 places keeps the ratio at a fixed precision for
                            // display.
                            this.c1FlexGrid1[rowIndex, "Syhf" + names] = System.Math.Round((this.c1FlexGrid1[rowIndex, "SlPdj" + names].ToString().StringToDecimal() / this.c1FlexGrid1[rowIndex, "Sl" + x].ToString().StringToDecimal()), 4);
                        }
                        if (this.c1FlexGrid1[rowIndex, "Xxj" + x] == null || this.c1FlexGrid1[rowIndex, "Xxj" + x].ToString().StringToDecimal() == 0)
                        {
                            this.c1FlexGrid1[rowIndex, "Sjhf" + names] = yc(this.c1FlexGrid1[rowIndex, "XxjPdj" + names].ToString().StringToDecimal());
                        }
                        else
                        {
                            this.c1FlexGrid1[rowIndex, "Sjhf" + names] = System.Math.Round((this.c1FlexGrid1[rowIndex, "XxjPdj" + names].ToString().StringToDecimal() / this.c1FlexGrid1[rowIndex, "Xxj" + x].ToString().StringToDecimal()), 4);
                        }
                        if (this.c1FlexGrid1[rowIndex, "XHj" + x] == null || this.c1FlexGrid1[rowIndex, "XHj" + x].ToString().StringToDecimal() == 0)
                        {
                            this.c1FlexGrid1[rowIndex, "Shj" + names] = yc(this.c1FlexGrid1[rowIndex, "XHjPdj" + names].ToString().StringToDecimal());
                        }
                        else
                        {
                            this.c1FlexGrid1[rowIndex, "Shj" + names] = System.Math.Round((this.c1FlexGrid1[rowIndex, "XHjPdj" + names].ToString().StringToDecimal() / this.c1FlexGrid1[rowIndex, "XHj" + x].ToString().StringToDecimal()), 4);
                        }

                        // Colours this file's column set on each matched row.
                        SetRowColStyle(rowIndex, names, cs, csblack, csred);

                        rowIndex++;
                    }
                    // `j` moves to the first row past the largest block written so far. When a
                    // file ends exactly at `j`, one more row is skipped, and such rows are left
                    // blank for the later sweep.
                    if (rowIndex > j)
                    {
                        j = rowIndex;
                    }
                    else if (rowIndex == j)
                    {
                        j++;
                    }
                }
            }
            //组织多个预算


            foreach (var b in filelist)
            {
                // Files without summary data are skipped, as are the reference file and any item
                // already matched.
                if(b.ZaojiaProperty == null)
                {
                    continue;
                }
                if (b.xmcz == false)
                {

                    // Column suffix for this file's leftover items.
                    int hs = filelist.IndexOf(b) + 1;
                    string name = hs.ToString();
                    // Each file writes its leftovers from the same starting row, so they sit side
                    // by side across the files' columns.
                    int z = j;
                    foreach (var c in b.GcCl_List)
                    {
                        if (z >= this.c1FlexGrid1.Rows.Count)     //超出行数扩展行    
                            this.c1FlexGrid1.Rows.Count = z + 1;
                        this.c1FlexGrid1[z, "Sl" + name] = c.Sl;
                        this.c1FlexGrid1[z, "Xxj" + name] = c.Xxj;
                        this.c1FlexGrid1[z, "XHj" + name] = c.XHj;
                        // Leftover items are not compared, so each difference is the item's own
                        // value.
                        this.c1FlexGrid1[z, "SlPdj" + name] = c.Sl;
                        this.c1FlexGrid1[z, "XxjPdj" + name] = c.Xxj;
                        this.c1FlexGrid1[z, "XHjPdj" + name] = c.XHj;

                        // The ratio columns take `yc` of the item's own values.
                        this.c1FlexGrid1[z, "Syhf" + name] =yc(c.Sl);
                        this.c1FlexGrid1[z, "Sjhf" + name] = yc(c.Xxj);
                        this.c1FlexGrid1[z, "Shj" + name] = yc(c.XHj);

                        SetRowColStyle(z, name, cs, csblack, csred);
                        z++;
                    }

                }
            }

            // Holds the reference total, used as the base for the other files' total ratios.
            decimal bh = 0;

            //循环判断工料机名称或编号存在[甲指]
            for (int i = 1; i < rows; i++)
            {
                // Scans the header rows only. Where a code, old code or unit header contains 甲, it
                // is rebuilt from the reference file's type plus that header text.
                if (this.c1FlexGrid1[i, "Bh"] != null)
                {
                    if (this.c1FlexGrid1[i, "Bh"].ToString().Contains("甲"))
                    {
                        this.c1FlexGrid1[i, "Bh"] = OperateView.GetJdAutoRowsStr(PdjB.xmlx + this.c1FlexGrid1[i, "Bh"]);
                    }
                }
                if (this.c1FlexGrid1[i, "OldBh"] != null)
                {
                    if (this.c1FlexGrid1[i, "OldBh"].ToString().Contains("甲"))
                    {
                        this.c1FlexGrid1[i, "OldBh"] = OperateView.GetJdAutoRowsStr(PdjB.xmlx + this.c1FlexGrid1[i, "OldBh"]);
                    }
                }
                if (this.c1FlexGrid1[i, "Dw"] != null)
                {
                    if (this.c1FlexGrid1[i, "Dw"].ToString().Contains("甲"))
                    {
                        this.c1FlexGrid1[i, "Dw"] = OperateView.GetJdAutoRowsStr(PdjB.xmlx + this.c1FlexGrid1[i, "Dw"]);
                    }
                }
            }

            //title给值
            for (int i = rows; i < this.c1FlexGrid1.Rows.Count; i++)
            {
                // Overwrites each data row's code, old code and unit columns with the reference
                // file's quantity, price and amount on that row.
                this.c1FlexGrid1[i, "Bh"] = this.c1FlexGrid1[i, "Sl" + x];
                this.c1FlexGrid1[i, "OldBh"] = this.c1FlexGrid1[i, "Xxj" + x];
                this.c1FlexGrid1[i, "Dw"] = this.c1FlexGrid1[i, "XHj" + x];
                // Trims spaces from the name, including any left around appended markers.
                if (this.c1FlexGrid1[i, "MC"] != null)
                {
                    this.c1FlexGrid1[i, "MC"] = this.c1FlexGrid1[i, "MC"].ToString().Trim();

                }
            }
            //标题名称
            int lie = rows - 1;
            // Fills the totals on row 6 for the reference file.
            foreach (var c in filelist)
            {
                if (c.xmcz == true)
                {
                    // The name cell of the totals row is labelled 合计.
                    this.c1FlexGrid1[lie, "Mc"] = "合计";
                    decimal BZ = 0;
                    switch (Tag)
                    {
                        case "xwyc":
                            // The total is the sum of amounts from `GetHzData`, so zero-quantity
                            // items are excluded.
                            BZ = this.GetHzData(c).Where(h => h.RcjLb == 1).Sum(h => h.XHj);
                            break;
                        case "jzyc":
                            BZ = this.GetHzData(c).Where(h => h.RcjLb == 2).Sum(h => h.XHj);
                            break;
                        case "czyc":
                            // For this category only items with `RcjLbMx` equal to 0 count toward
                            // the total.
                            BZ = this.GetHzData(c).Where(h => h.RcjLb == 3 && h.RcjLbMx == 0).Sum(h => h.XHj);
                            break;
                        default:
                            break;

                    }
                    // The reference total goes both into the unit column and into the reference's
                    // amount column; its own difference and ratio are 0.
                    this.c1FlexGrid1[lie, "Dw"] = BZ;
                    this.c1FlexGrid1[lie, "XHjPdj" + x] = 0;
                    this.c1FlexGrid1[lie, "Shj" + x] = 0;

                    this.c1FlexGrid1[lie, "XHj" + x] = BZ;


                    // Saved as the base for the loop below, so this loop must run first.
                    bh = BZ;
                }

            }
            // Each non-reference file gets its own total, plus its difference and ratio against
            // the reference total.
            foreach (var c in filelist)
            {
                if (c.xmcz != true)
                {

                    int hs = filelist.IndexOf(c) + 1;
                    string name = hs.ToString();
                    decimal zj = 0;
                    switch (Tag)
                    {
                        case "xwyc":
                            zj = this.GetHzData(c).Where(h => h.RcjLb == 1).Sum(h => h.XHj);
                            break;
                        case "jzyc":
                            zj = this.GetHzData(c).Where(h => h.RcjLb == 2).Sum(h => h.XHj);
                            break;
                        case "czyc":
                            zj = this.GetHzData(c).Where(h => h.RcjLb == 3 && h.RcjLbMx == 0).Sum(h => h.XHj);
                            break;
                        default:
                            break;

                    }


                    this.c1FlexGrid1[lie, "XHj" + name] = zj;

                    // Example: a reference total of 1000 and a file total of 1100 give a
                    // difference of 100.
                    this.c1FlexGrid1[lie, "XHjPdj" + name] = zj - bh;
                    // Gives a ratio of 0.1 in that example; a zero reference total uses `yc` of
                    // the difference instead of dividing.
                    this.c1FlexGrid1[lie, "Shj" + name] = bh != 0 ? Math.Round((zj - bh)/bh,4) : yc(zj- bh);
                    SetRowColStyle(lie, name, cs, csblack, csred);
                }

            }

            //删除底部空行
            for (var s = this.c1FlexGrid1.Rows.Count - 1; s >= rows; s--)
            {
                // Checks each row from the bottom up and removes any row whose cells are all empty
                // from column 1 on, wherever it sits below the header. Column 0 is not checked.
                for (var i = 1; i < this.c1FlexGrid1.Cols.Count; i++)
                {
                    // The first non-empty cell keeps the row; the row is removed only if the last
                    // column is reached and is empty too.
                    if (this.c1FlexGrid1[s, i] == null || String.IsNullOrEmpty(this.c1FlexGrid1[s, i].ToString()))
                    {
                        if (i == this.c1FlexGrid1.Cols.Count - 1)
                            this.c1FlexGrid1.Rows.Remove(s);
                    }
                    else
                        break;
                }
            }

            // Blank rows are removed first, so the totals row and the column indexes are updated
            // over the final rows.
            OperateView.UpdateHjRow(this.c1FlexGrid1, lie);
            OperateView.UpdateColsIndex(c1FlexGrid1);
            // Resizes the rows below the frozen area.
            this.c1FlexGrid1.AutoSizeRows(c1FlexGrid1.Rows.Frozen + 1, 1, c1FlexGrid1.Rows.Count - 1, c1FlexGrid1.Cols.Count - 1, AutoSizeFlags.SameSize, 5);
            OperateView.SetGridScrollProperty(this.c1FlexGrid1, true, TreeStyleFlags.Lines | TreeStyleFlags.Symbols, true);
            c1FlexGrid1.Refresh();
            // Marks the grid as built only after the whole rebuild has run.
            IsLoaded = true;
        }
        /// <summary>
        /// Shared zero-handling helper used wherever the code does not divide by a reference value.
        /// </summary>
        private decimal yc(decimal c1)
        {
            return OperateView.GetPclZero(c1);
        }
       
        /// <summary>
        /// Applies the three colour styles to one file's column set on one row.
        /// </summary>
        private void SetRowColStyle( int j, string name, CellStyle cs, CellStyle csblack, CellStyle csred)
        {
           OperateView.SetStyleOneRowCol(c1FlexGrid1, j, name, cs, csblack, csred);
        }
        /// <summary>
        /// Exports the grid as it is now, so it should be called after `RebuildGrid`; the result
        /// comes from the export helper.
        /// </summary>
        public bool SavetoExcel(string filepathname)
        {
            return OperateView.SavetoExcel(c1FlexGrid1, filepathname);
        }

        /// <summary>
        /// Disposes the designer container when disposing; the base class handles the child
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid and anchors it to all four sides, at the same size as the control, so
        /// it fills the control and resizes with it.
        /// </summary>
        private void InitializeComponent()
        {
            this.c1FlexGrid1 = new C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // c1FlexGrid1
            // 
            this.c1FlexGrid1.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom) 
            | AnchorStyles.Left) 
            | AnchorStyles.Right);
            this.c1FlexGrid1.ColumnInfo = "10,1,0,0,0,95,Columns:";
            this.c1FlexGrid1.Location = new Point(0, 0);
            this.c1FlexGrid1.Name = "c1FlexGrid1";
            this.c1FlexGrid1.Rows.DefaultSize = 20;
            this.c1FlexGrid1.Size = new Size(1123, 759);
            this.c1FlexGrid1.TabIndex = 0;
            // 
            // CostSummaryGrid
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.c1FlexGrid1);
            this.Name = "CostSummaryGrid";
            this.Size = new Size(1123, 759);
            ((System.ComponentModel.ISupportInitialize)(this.c1FlexGrid1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
