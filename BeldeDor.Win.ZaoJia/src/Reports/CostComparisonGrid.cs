/*
 * Builds a grid that sets cost items side by side from several loaded files and measures each file
 * against the one file flagged `xmcz`. receicefile stores the file list and calls RebuildGrid.
 * RebuildGrid merges the items of all files into one ordered row list keyed by name (`Mc`) and
 * unit (`Dw`). For each file it writes description, amount, difference and ratio into columns
 * whose suffix is that file's 1-based position in `files`, then adds leftover items, a totals row
 * and hierarchical numbering. Rows 0–4 are a frozen header area. ApplyFilter depends on the
 * reference column index that RebuildGrid records.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia.Reports
{
    /// <summary>
    /// User control wrapping one C1FlexGrid. Every public entry point works on the grid as last
    /// built from `files`.
    /// </summary>
    public class CostComparisonGrid : UserControl
    {
        /// <summary>
        /// Source files for the comparison. A file's index here plus one is the suffix of its value
        /// columns, e.g. "预算价3" for the third file.
        /// </summary>
        private List<fileinfo> files;
        //       加载状态
        public bool IsLoaded = false;
        /// <summary>
        /// Column suffix of the reference file, set by RebuildGrid. It stays 0 until a rebuild
        /// finds a reference file.
        /// </summary>
        private int flagRow = 0;

        /// <summary>
        /// Name handed to the OperateView and GcFuctionHelper column helpers.
        /// </summary>
        private string WzName = "其他项目分项";

        private IContainer components = null;
        private C1FlexGrid flexGrid;

        public CostComparisonGrid()
        {
            files = new List<fileinfo>();
            InitializeComponent();

            flexGrid.SetGridDefault(SelectionModeEnum.Row);

            OperateView.SetFormControlsFont(this);
            this.flexGrid.AllowMerging = AllowMergingEnum.Custom;
            this.flexGrid.AllowEditing = false;
            // Five frozen rows match the five header rows (hhPageRowCount) that RebuildGrid keeps
            // above the body.
            this.flexGrid.Rows.Frozen = 5;

            this.flexGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.flexGrid.OwnerDrawCell += flexGrid_OwnerDrawCell;
        }

        /// <summary>
        /// On every paint of a non-header row, column 0 is overwritten with the grid row index.
        /// Stored values there never survive a repaint, even after rows are removed or re-sorted.
        /// </summary>
        private void flexGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row == 0) return;
            C1FlexGrid grid = sender as C1FlexGrid;
            // 强制设置为正确的值
            if (grid.Rows[e.Row][0] == null || grid.Rows[e.Row][0].ToString().StringToInt() != e.Row)
            {
                grid.Rows[e.Row][0] = e.Row;
            }
        }

        /// <summary>
        /// Shows or hides comparison columns for the given keys. It passes flagRow, so it only
        /// targets the reference column correctly after RebuildGrid has run.
        /// </summary>
        public void ApplyFilter(List<string> IsXs)
        {
            GcFuctionHelper.ApplyColumnVisibility(flexGrid, WzName, files, IsXs, flagRow);
        }

        private void LocakAllCol()
        {
            OperateView.HuizhiGridBt(flexGrid, files, WzName, "序号 ");
        }

        /// <summary>
        /// Replaces the whole file list and rebuilds the grid from scratch.
        /// </summary>
        public void receicefile(List<fileinfo> filelist)
        {
            files = filelist;
            RebuildGrid();
        }


        //其他项目汇总计算增加增减
        private string GetAddDeleteFlag(string name)
        {
            return OperateView.GetAddDeleteFlag(name);
        }


        /// <summary>
        /// Returns a new list holding only the `Cch == 2` entries of a file. A file without
        /// ZaojiaProperty yields an empty list, so it adds no rows and sums to zero.
        /// </summary>
        private List<ZaoJia_GC_Qtxm> ZjList(fileinfo zj)
        {
            if (zj.ZaojiaProperty == null) return new List<ZaoJia_GC_Qtxm>();
            return
                zj.ZaojiaProperty.dwgc_data.gQtxm.gDicQtxm.Where(h => h.Cch == 2).ToList();
        }
        /// <summary>
        /// Rebuilds the body in a fixed order: merged item rows, then leftovers, header text
        /// substitution, copies into 基准名称/跳过行, numbering, totals, blank-row removal. The steps
        /// depend on this order, as the comments below show.
        /// </summary>
        public void RebuildGrid()
        {
            LocakAllCol();

            //默认前5行为行头,从第6行buffer开始
            int hhPageRowCount = 5;
            this.flexGrid.Rows.Count = hhPageRowCount;
            var dxRowIndex = hhPageRowCount;

            // The first file flagged `xmcz` is the reference. Without one the grid keeps only its
            // header rows and IsLoaded is not set.
            var zj = files.FirstOrDefault(h => h.xmcz);
            if (zj == null) return;
            //创建几个样式
            CellStyle csStyleAdd = this.flexGrid.Styles.Add("");
            csStyleAdd.ForeColor = Color.Green;
            CellStyle csStyleDel = this.flexGrid.Styles.Add("");
            csStyleDel.ForeColor = Color.Red;

            CellStyle csStylrNormal = this.flexGrid.Styles.Add("");
            csStylrNormal.ForeColor = Color.Black;

            List<ZaoJia_GC_Qtxm> ListFbfxAll = new List<ZaoJia_GC_Qtxm>();
            List<ZaoJia_GC_Qtxm> ztList = new List<ZaoJia_GC_Qtxm>();
            List<ZaoJia_GC_Qtxm> allQtList = new List<ZaoJia_GC_Qtxm>();
            // Items from the file typed "分部分项分布表" seed the row order. They are marked BzTemp "数据"
            // so later columns can tell them from items found only in other files.
            var zjGc = files.FirstOrDefault(h => h.xmlx == "分部分项分布表");
            if (zjGc != null)
            {
                ztList.AddRange(ZjList(zjGc));
                ListFbfxAll.AddRange(ztList);

                allQtList.AddRange(ztList);
                ztList.ForEach(item => item.BzTemp = "数据");
            }
            var list3 = files.Where(h => h.xmlx != "分部分项分布表").ToList();
            foreach (var item in list3)
            {
                allQtList.AddRange(ZjList(item));
            }
            // Keeps the first item per (Mc, Dw) pair across all files. Except then drops those
            // already taken from the seeding file, leaving items that appear elsewhere.
            var list1 = allQtList.GroupBy(h1 => new { a = h1.Mc, b = h1.Dw }).Select(p => p.ElementAt(0));
            var list2 = list1.Except(ListFbfxAll).ToList();
            list2.ForEach(h => h.BzTemp = "");
            // New items whose Xmlb is neither "数据" nor "小计" are appended at the end. Only
            // "数据"/"小计" items stay in list2 for positioned insertion.
            ListFbfxAll.AddRange(list2.Where(h => h.Xmlb != "数据" && h.Xmlb != "小计"));
            list2.RemoveAll(item => item.Xmlb != "数据" && item.Xmlb != "小计");
            // Each remaining item goes before the first entry after the first "局部" entry whose
            // Xmlb has no ".", or at the end. The inserted item itself then becomes that anchor,
            // so each later item lands before the earlier ones and the group ends up reversed.
            foreach (var canZhao in list2)
            {
                var insertCanZhao = ListFbfxAll.FirstOrDefault(h => h.Xmlb == "局部");

                if (insertCanZhao != null)
                {
                    var lastLBItem = ListFbfxAll.FirstOrDefault(h => ListFbfxAll.IndexOf(h) > ListFbfxAll.IndexOf(insertCanZhao) && !h.Xmlb.Contains("."));
                    if (lastLBItem != null)
                    {
                        ListFbfxAll.Insert(ListFbfxAll.IndexOf(lastLBItem), canZhao);
                    }
                    else
                    {
                        ListFbfxAll.Add(canZhao);
                    }
                }
                else
                    ListFbfxAll.Add(canZhao);
            }

            var finallList = new List<ZaoJia_GC_Qtxm>();
              finallList = ListFbfxAll;
            foreach (var item in files)
            {
                // Gives each file a fresh working copy of its items. The loop below removes
                // matched entries from it, so whatever remains is treated as unmatched.
                item.Qtxm_List = ZjList(item);
            }

            // Column suffix of the reference file. Its 预算价 column is the baseline every other file
            // is compared against.
            int statre = files.IndexOf(files.FirstOrDefault(h => h.xmcz)) + 1;
            flagRow = statre;
            var finflist = new List<fileinfo>();
            finflist.Add(zj);
            // The reference file goes first so its 预算价 cells on a row are filled before other
            // files compute differences against them.
            finflist.AddRange(files.Where(h => !h.xmcz).ToList());

            int scrollRow = 0;
            foreach (var itemCanzhao in finallList)
            {
                ZaoJia_GC_Qtxm canZhao = itemCanzhao;
                // Items with an empty name get no row.
                if (canZhao.Mc =="") continue;

                int canzhaoRowIndex = dxRowIndex;
                // Starts a new item row at the next free row. Continuation rows for extra matches
                // are added further down.
                this.flexGrid.Rows.Count = dxRowIndex + 1;

                ++scrollRow;
                this.flexGrid[dxRowIndex, "序号"] = scrollRow.ToString();
                this.flexGrid[dxRowIndex, "Cc"] = canZhao.Mc;
                this.flexGrid[dxRowIndex, "单位"] = canZhao.Dw;
                this.flexGrid[dxRowIndex, "CchTag"] = canZhao;
                foreach (var itemFilesGC in finflist)
                {
                    int sele = files.IndexOf(itemFilesGC) + 1;
                    String selesrt = sele.ToString();
                    // Matches on both name and unit. Matched entries are removed from the file's
                    // working list so they are not placed again as leftovers.
                    var listfFind = itemFilesGC.Qtxm_List.Where(h => (h.Mc == canZhao.Mc&&h.Dw ==canZhao.Dw)).ToList();
                    itemFilesGC.Qtxm_List.RemoveAll(h => listfFind.Contains(h));

                    var ChjIndex = canzhaoRowIndex;

                    // The 工作内容 column gets a marker: "(暂定)" when a seeded item is missing from a
                    // file, "(补充)" when a non-seeded item is present in one. It is added only when
                    // GetAddDeleteFlag returns text for that file type.
                    if (canZhao.BzTemp == "数据")
                    {
                        if (listfFind.Count == 0)
                        {
                            var addDeleteFlag0 = GetAddDeleteFlag(itemFilesGC.xmlx);
                            if (!string.IsNullOrEmpty(addDeleteFlag0))
                            {
                                this.flexGrid[ChjIndex, "工作内容"] = this.flexGrid[ChjIndex, "工作内容"] + "(暂定)" + addDeleteFlag0 + "";
                            }
                        }
                    }
                    else
                    {
                        if (listfFind.Count != 0)
                        {
                            var addDeleteFlag0 = GetAddDeleteFlag(itemFilesGC.xmlx);
                            if (!string.IsNullOrEmpty(addDeleteFlag0))
                            {
                                this.flexGrid[ChjIndex, "工作内容"] = this.flexGrid[ChjIndex, "工作内容"] + "(补充)" + addDeleteFlag0 + "";
                            }
                        }
                    }

                    // No match takes one placeholder row. The reference shows 0, and other files
                    // show the negated reference amount as their difference, e.g. reference 800
                    // gives -800.
                    if (listfFind.Count == 0)
                    {
                        if (itemFilesGC.xmcz)
                        {
                            this.flexGrid[ChjIndex, "暂估价" + selesrt] = 0;
                            this.flexGrid[ChjIndex, "主材扣设比例" + selesrt] = 0;
                        }
                        else
                        {
                            var beth = decimal.Zero;
                            if (flexGrid[ChjIndex, "预算价" + statre] != null)
                            {
                                beth = this.flexGrid[ChjIndex, "预算价" + statre].ToString().StringToDecimal();
                            }
                            this.flexGrid[ChjIndex, "暂估价" + selesrt] = -beth;
                            this.flexGrid[ChjIndex, "主材扣设比例" + selesrt] = -GetPclZero(beth);
                        }

                        SetStyleOneRowCol(ChjIndex, selesrt, csStyleAdd, csStylrNormal, csStyleDel);
                        ChjIndex++;
                    }

                    // The k-th match of a file sits beside the k-th reference row. Difference =
                    // file amount minus reference amount, and ratio = difference / reference
                    // rounded to 4 places, e.g. 1200 vs 1000 gives 200 and 0.2. With no reference
                    // amount, the difference is the full amount and GetPclZero supplies the ratio.
                    foreach (var more_it in listfFind)
                    {
                        if (ChjIndex >= this.flexGrid.Rows.Count)
                            this.flexGrid.Rows.Add();

                        this.flexGrid[ChjIndex, "工作内容" + selesrt] = more_it.Jsjc;
                        this.flexGrid[ChjIndex, "预算价" + selesrt] = more_it.Je;
                        if (this.flexGrid[ChjIndex, "预算价" + statre] == null)
                            this.flexGrid[ChjIndex, "暂估价" + selesrt] = more_it.Je;
                        else
                            this.flexGrid[ChjIndex, "暂估价" + selesrt] =
                                (decimal)this.flexGrid[ChjIndex, "预算价" + selesrt] - (decimal)this.flexGrid[ChjIndex, "预算价" + statre];
                        if (this.flexGrid[ChjIndex, "预算价" + statre] == null || (decimal)this.flexGrid[ChjIndex, "预算价" + statre] == 0)
                            this.flexGrid[ChjIndex, "主材扣设比例" + selesrt] = GetPclZero((decimal)this.flexGrid[ChjIndex, "暂估价" + selesrt]);
                        else
                            this.flexGrid[ChjIndex, "主材扣设比例" + selesrt] = Math.Round((decimal)this.flexGrid[ChjIndex, "暂估价" + selesrt] / (decimal)this.flexGrid[ChjIndex, "预算价" + statre], 4);

                        SetStyleOneRowCol(ChjIndex, selesrt, csStyleAdd, csStylrNormal, csStyleDel);
                        ChjIndex++;
                    }

                    // dxRowIndex tracks the furthest row used by any file for this item. When a
                    // file ends exactly there, one more row is skipped; such rows stay empty and
                    // are removed by the blank-row pass.
                    if (ChjIndex > dxRowIndex)
                    {
                        dxRowIndex = ChjIndex;
                    }
                    else if (ChjIndex == dxRowIndex)
                    {
                        dxRowIndex++;
                    }
                }
            }

            //处理不在分项目汇总的项目
            foreach (var files in this.files)
            {
                if (files.ZaojiaProperty == null)
                {
                    continue;
                }

                if (!files.xmcz)
                {
                    var AllSheetCountindes = this.files.IndexOf(files) + 1;
                    String GcSjglxInde = AllSheetCountindes.ToString();

                    // Unmatched leftovers of each non-reference file start at the same row below
                    // all item rows, so different files share rows side by side. The whole amount
                    // counts as the difference.
                    int allRow = dxRowIndex;

                    foreach (var sele in files.Qtxm_List)
                    {
                       
                        if (allRow >= this.flexGrid.Rows.Count)
                            this.flexGrid.Rows.Count = allRow + 1;

                        this.flexGrid[allRow, "工作内容" + GcSjglxInde] = sele.Jsjc;
                        this.flexGrid[allRow, "预算价" + GcSjglxInde] = sele.Je;
                        this.flexGrid[allRow, "暂估价" + GcSjglxInde] = sele.Je;
                        this.flexGrid[allRow, "主材扣设比例" + GcSjglxInde] = GetPclZero(sele.Je);

                 
                        SetStyleOneRowCol(allRow, GcSjglxInde, csStyleAdd, csStylrNormal, csStyleDel);

                        allRow++;
                    }
                }
            }

            //  ------------------相关行进行替换 ---------
            for (int i = 1; i < hhPageRowCount; i++)
            {
                // Header cells in rows 1–4 containing "跳过" are rewritten through GetJdAutoRowsStr,
                // prefixed with the reference file's type.
                if (this.flexGrid[i, "基准名称"] != null)
                {
                    if (this.flexGrid[i, "基准名称"].ToString().Contains("跳过"))
                    {
                        this.flexGrid[i, "基准名称"] = OperateView.GetJdAutoRowsStr(zj.xmlx + this.flexGrid[i, "基准名称"]);
                    }
                }
                if (this.flexGrid[i, "跳过行"] != null)
                {
                    if (this.flexGrid[i, "跳过行"].ToString().Contains("跳过"))
                    {
                        this.flexGrid[i, "跳过行"] = OperateView.GetJdAutoRowsStr(zj.xmlx + this.flexGrid[i, "跳过行"]);
                    }
                }

            }

            //  ------------------后面的合计、比较部分添加  开始----------

            for (int i = hhPageRowCount; i < this.flexGrid.Rows.Count; i++)
            {
                // 基准名称 and 跳过行 mirror the reference file's description and amount on every body
                // row. This must run before blank-row removal so those columns count as content.
                this.flexGrid[i, "基准名称"] = this.flexGrid[i, "工作内容" + statre];
                this.flexGrid[i, "跳过行"] = this.flexGrid[i, "预算价" + statre];
                if (this.flexGrid[i, "工作内容"] != null)
                {
                    this.flexGrid[i, "工作内容"] = this.flexGrid[i, "工作内容"].ToString().Trim();
                }
            }

            // Numbering runs before the totals row exists, so only item rows get numbers.
            UpdateRowNumbers(hhPageRowCount);

            decimal bh = 0;
            decimal by = 0;

            //----------------- 合计栏 --------------

            this.flexGrid.Rows.Add();
            // Totals row. Its sums come from ZjList again, not from the depleted working lists,
            // and are limited to Xmlb 基础/局部/其他/子项/费用.
            int idHjRowIndex = this.flexGrid.Rows.Count - 1;
            foreach (var files in this.files)
            {
                if (files.xmcz)
                {
                    this.flexGrid[idHjRowIndex, "Cc"] = "合计";
                    decimal sum = 0;
                    sum = ZjList(files).Where(h1 => (h1.Xmlb == "基础" || h1.Xmlb == "局部" || h1.Xmlb == "其他" || h1.Xmlb == "子项" || h1.Xmlb == "费用")).Sum(h1 => h1.Je);
                    this.flexGrid[idHjRowIndex, "预算价" + statre] = sum;
                    this.flexGrid[idHjRowIndex, "暂估价" + statre] = 0;
                    this.flexGrid[idHjRowIndex, "主材扣设比例" + statre] = 0;
                    this.flexGrid[idHjRowIndex, "跳过行"] = sum;
                    bh = sum;
                }
            }

            // Reference totals must be computed first, because bh is used below.
            foreach (var files in this.files)
            {
                // ReSharper disable once InvertIf
                if (!files.xmcz)
                {
                    var AllSheetCountindes = this.files.IndexOf(files) + 1;
                    String GcSjglxInde = AllSheetCountindes.ToString();
                    var j2 = ZjList(files).Where(h1 => (h1.Xmlb == "基础" || h1.Xmlb == "局部" || h1.Xmlb == "其他" || h1.Xmlb == "子项" || h1.Xmlb == "费用"));
                    by = j2.Sum(h1 => h1.Je);
                    this.flexGrid[idHjRowIndex, "预算价" + GcSjglxInde] = by;
                    this.flexGrid[idHjRowIndex, "暂估价" + GcSjglxInde] = by - bh;
                    // Example: reference total 5000 and file total 5500 give a difference of 500
                    // and a ratio of 0.1. When bh is 0, GetPclZero supplies the ratio.
                    this.flexGrid[idHjRowIndex, "主材扣设比例" + GcSjglxInde] = bh != 0 ? Math.Round((by - bh) / bh, 4) : GetPclZero(by - bh);
                    SetStyleOneRowCol(idHjRowIndex, GcSjglxInde, csStyleAdd, csStylrNormal, csStyleDel);
                }
            }
            //去空行 从第6行Buffer 开始
            for (int r = this.flexGrid.Rows.Count - 1; r >= hhPageRowCount; r--)
            {
                // A row is removed only if every column from 1 onward is null or empty. Rows are
                // scanned from the bottom up so removals don't shift rows not yet checked.
                for (int c = 1; c < this.flexGrid.Cols.Count; c++)
                {
                    if (this.flexGrid[r, c] == null || string.IsNullOrEmpty(this.flexGrid[r, c].ToString()))
                    {
                        if (c == this.flexGrid.Cols.Count - 1)
                            this.flexGrid.Rows.Remove(r);
                    }
                    else
                    {
                        break;
                    }
                }
            }
            //  ------------------后面的合计、比较部分添加  结束----------
            OperateView.UpdateHjRow(flexGrid, this.flexGrid.Rows.Count - 1);

            OperateView.UpdateColsIndex(flexGrid);
            //-----2020-- 加自动行高
            flexGrid.AutoSizeRows(this.flexGrid.Rows.Frozen + 1, 1, this.flexGrid.Rows.Count - 1, this.flexGrid.Cols.Count - 1, AutoSizeFlags.IgnoreHidden, 5);
            // IsLoaded is set only after a complete build.
            flexGrid.Refresh();
            IsLoaded = true;
        }

        /// <summary>
        /// Clears 序号 on all body rows and renumbers only rows holding an item in CchTag, so
        /// continuation and leftover rows stay unnumbered.
        /// </summary>
        private void UpdateRowNumbers(int zckz)
        {
            List<Row> listRows = new List<Row>();
            for (int i = zckz; i < this.flexGrid.Rows.Count; i++)
            {
                this.flexGrid.Rows[i]["序号"] = "";
                var row = this.flexGrid.Rows[i]["CchTag"] as ZaoJia_GC_Qtxm;
                if (row != null)
                {
                    listRows.Add(this.flexGrid.Rows[i]);
                }
            }
            // Holds a counter per level, with a leading 0 that is filtered out when joined. Xmlb
            // containing "." means level 2. Trace: level 1 → [0,1] "1", level 2 → [0,1,1] "1.1",
            // level 2 → "1.2", level 1 → [0,2] "2".
            List<int> flatList = new List<int>() { 0 };
            int lastLevel = 0;
            try
            {
                foreach (var row in listRows)
                {
                    var obj = row["CchTag"] as ZaoJia_GC_Qtxm;
                    int level = 1;
                    if (obj.Xmlb.Contains("."))
                    {
                        level = 2;
                    }
                    if (level > lastLevel)
                    {
                        flatList.Add(1);
                    }
                    else if (level < lastLevel)
                    {
                        flatList = flatList.Take(level + 1).ToList();
                        flatList[level] += 1;
                    }
                    else
                    {
                        flatList[level] += 1;
                    }
                    lastLevel = level;
                    row["序号"] = string.Join(".", flatList.Where(h => h != 0));
                }
            }
            catch
            {
                // A failure such as a null Xmlb, or two level-2 rows before any level-1 row (index
                // 2 out of range), renumbers every item row plainly as 1, 2, 3…
                var t = 0;
                foreach (var row in listRows)
                {
                    t++;
                    row["序号"] = t;
                }
            }
        }



        private decimal GetPclZero(decimal jesz)
        {
            return OperateView.GetPclZero(jesz);
        }




        /// <summary>
        /// Forwards the cell position, file suffix and the three styles to OperateView for
        /// colouring.
        /// </summary>
        private void SetStyleOneRowCol(int rowIndex, string order, CellStyle csStyleAdd, CellStyle csStylrNormal, CellStyle csStyleDel)
        {
            OperateView.SetStyleOneRowCol(flexGrid, rowIndex, order, csStyleAdd, csStylrNormal, csStyleDel);
        }

        /// <summary>
        /// Exports the current grid contents through OperateView and returns its result.
        /// </summary>
        public bool SavetoExcel(string filepathname)
        {

            return OperateView.SavetoExcel(flexGrid, filepathname);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid anchored on all four sides so it resizes with the control, then adds it
        /// as the only child.
        /// </summary>
        private void InitializeComponent()
        {
            this.flexGrid = new C1FlexGrid();
            ((ISupportInitialize)(this.flexGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // flexGrid
            // 
            this.flexGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.flexGrid.ColumnInfo = "10,1,0,0,0,95,Columns:";
            this.flexGrid.Location = new Point(0, 0);
            this.flexGrid.Name = "flexGrid";
            this.flexGrid.Rows.DefaultSize = 20;
            this.flexGrid.Size = new Size(1123, 759);
            this.flexGrid.TabIndex = 0;
            // 
            // CostComparisonGrid
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.Controls.Add(this.flexGrid);
            this.Name = "CostComparisonGrid";
            this.Size = new Size(1123, 759);
            ((ISupportInitialize)(this.flexGrid)).EndInit();
            this.ResumeLayout(false);
        }

    }
}
