/*
 * Builds a comparison grid of bill-of-quantities items across several cost files: one reference
 * file (the first file flagged `xmcz`) and the other files. `LoadGrid` collects level-5 records
 * from every file and merges them into one row list. For each row it writes each file's quantity,
 * unit price and total, plus the difference and ratio against the reference file, into columns
 * whose name ends in the file's 1-based position in `tzfiles`. Leftover unmatched records and a
 * totals row follow. `SeletFbfx` and `PcFindSxsh` then hide rows by thresholds on those ratio
 * columns, so they depend on `LoadGrid` having filled the grid first.
 */
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using BeldeDor.Win.ZaoJia.OperateViews;

namespace BeldeDor.Win.ZaoJia.Reports
{
    /// <summary>
    /// 部分分项清单
    /// </summary>
    public partial class FbfxView : UserControl
    {
        private FbfxList FbfxAllTemp;
        private Frm2018Document DocForm;
        /// <summary>
        /// Label handed to the header builder and the column-visibility helper; the constructor
        /// fixes it.
        /// </summary>
        private string xmmcstr;
        /// <summary>
        /// Set to true only at the very end of a `LoadGrid` run that gets past the reference-file
        /// check.
        /// </summary>
        public bool IsLoaded;
        /// <summary>
        /// Files being compared; a file's index here plus one is the suffix of its grid columns,
        /// e.g. the second file fills "YSSL2", "ZHDJ2", "ZHHJ2".
        /// </summary>
        private List<fileinfo> tzfiles;
        private List<string> sellar;
        /// <summary>
        /// Column suffix of the reference file, written by `LoadGrid` and passed to the
        /// column-visibility helper; it stays 0 until a load finds a reference file.
        /// </summary>
        private int GcFbfxDataTable;

        /// <summary>
        /// Sets up a read-only, row-selecting grid whose first five rows stay frozen while
        /// scrolling.
        /// </summary>
        public FbfxView(Frm2018Document _frmDocument)
        {
            InitializeComponent();
            FbfxAllTemp = new FbfxList();
            DocForm = null;
            IsLoaded = false;
            tzfiles = new List<fileinfo>();
            sellar = new List<string>();
            xmmcstr = "单项工程";
            GcFbfxDataTable = 0;
            DocForm = _frmDocument;
            this.grid.SetGridDefault(SelectionModeEnum.Row);
            OperateView.SetFormControlsFont(this);

            grid.AllowMerging = AllowMergingEnum.Custom;
            grid.AllowEditing = false;
            grid.Rows.Frozen = 5;

            //当列头不显示行号、字母时，手动给列头赋值
            grid.DrawMode = DrawModeEnum.OwnerDraw;
            // Owner drawing is turned on so `GridOwnerDrawCell` can keep column 0 numbered.
            grid.OwnerDrawCell += GridOwnerDrawCell;

        }
        /// <summary>
        /// Runs for every drawn cell and keeps column 0 of each row below the header equal to that
        /// row's grid index.
        /// </summary>
        private void GridOwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row == 0) return;
            C1FlexGrid flexGrid = sender as C1FlexGrid;
            // Writes only when the cell is empty or parses to another number, and that includes
            // the sequence number `LoadGrid` puts there. So once drawn, column 0 shows the row
            // index, e.g. 7 for the first data row.
            if (flexGrid.Rows[e.Row][0] == null || flexGrid.Rows[e.Row][0].ToString().StringToInt() != e.Row)
            {
                flexGrid.Rows[e.Row][0] = e.Row;
            }
        }

        /// <summary>
        /// Replaces the compared file list and rebuilds the grid at once without the child rows.
        /// </summary>
        public void receicefile(List<fileinfo> filelist)
        {
            tzfiles = filelist;
            LoadGrid(false);
        }
        /// <summary>
        /// Returns 0 for text `int.TryParse` rejects, such as null, empty or "12.5".
        /// </summary>
        public int StringToInt(string StrIn)
        {
            int Num = 0;
            int.TryParse(StrIn, out Num);
            return Num;
        }
        /// <summary>
        /// 设置GRID
        /// </summary>
        private void settgridPz()
        {
            // Rebuilds the header rows from the current file list before any data rows are
            // written.
            OperateView.HuizhiGridBt(grid, tzfiles, xmmcstr, "汇总单项工程");
        }
        /// <summary>
        /// Maps a file type code to the flag text put in front of "查重:" notes; an empty result
        /// means no note is added.
        /// </summary>
        private string ToUpper(string xmlx) => xmlx.GetAddDeleteFlag();
        /// <summary>
        /// 获取文件的分部分项清单
        /// </summary>
        private List<CostRecord> GetZhysFbfxItems(fileinfo file)
        {
            // A file without loaded project data gives an empty list, so it takes part in matching
            // but never matches.
            if (file.ZaojiaProperty == null)
            {
                return new List<CostRecord>();
            }
            // Keeps only records at level 5. `ToList` makes a new list on each call, so later
            // removals from it leave the source collection as it was.
            return file.ZaojiaProperty.dwgc_data.gZhys.gDicFbfx
                .Where(h => h.Fbcch == 5).ToList();
        }

        /// <summary>
        /// 部分分项 初始化
        /// </summary>
        public void LoadGrid(bool _showDinge)
        {
            //重新获取
            OperateView.SetGridScrollProperty(grid, false, TreeStyleFlags.Complete, true);
            // Headers must exist first, because every later write addresses columns by name, such
            // as "YSSL1" or "qdbh".
            settgridPz();
            // Rows 0 to 6 hold headers and the totals row (row 6), so data starts at row 7, and
            // the row count is reset here to drop the previous load's rows.
            int rows = 7;
            grid.Rows.Count = rows;
            int beginRow = rows;
            // The reference file supplies the base values for every difference; with none, only
            // the headers remain.
            fileinfo file1 = tzfiles.FirstOrDefault(h => h.xmcz);
            if (file1 == null) return;
            // The three styles are handed to `SetStyleOneRowCol` for every cell group written
            // below.
            CellStyle increaseStyle = grid.Styles.Add("");
            increaseStyle.ForeColor = Color.Green;
            CellStyle reduceStyle = grid.Styles.Add("");
            reduceStyle.ForeColor = Color.Red;
            CellStyle otherStyle = grid.Styles.Add("");
            otherStyle.ForeColor = Color.Black;
            List<CostRecord> ysItems = new List<CostRecord>();
            List<CostRecord> czItems = new List<CostRecord>();
            List<CostRecord> totalYsItems = new List<CostRecord>();

            // Records from the first file of type "3" go first and are tagged "红色"; the main loop
            // treats tagged rows differently when annotating.
            fileinfo baseFile = tzfiles.FirstOrDefault(h => h.xmlx == "3");
            if (baseFile != null)
            {
                czItems.AddRange(GetZhysFbfxItems(baseFile));
                ysItems.AddRange(czItems);
                totalYsItems.AddRange(czItems);
                czItems.ForEach(h => h.Bzbh = "红色");
            }

            // Every other file's records are pooled after the base records. Base records therefore
            // come first in any group formed next.
            foreach (var b in tzfiles)
            {
                if (b.xmlx == "3")
                {
                    continue;
                }
                totalYsItems.AddRange(GetZhysFbfxItems(b));
            }

            // Groups by code plus the normalised name, feature text and unit, and keeps the first
            // record of each group. Because base records come first in the pool, a group that
            // holds a base record is represented by that base record.
            List<CostRecord> dbItems = 
                totalYsItems
                    .GroupBy(p=>new
                    {
                        Bh = p.Bh
                       ,Mc= p.Mc.GetChuliStr()
                       ,Qdtz = p.Qdtz.GetChuliStr()
                       ,Dw= p.Dw.GetChuliStr()
                    })
                    .Select(p => p).Select(g => g.ElementAt(0)).ToList();

            // Leaves only records not already in the base list under `CostRecord`'s equality.
            // Their tag is cleared, so they count as untagged rows below.
            List<CostRecord> hjItems = dbItems.Except(ysItems).ToList();
            hjItems.ForEach(h => h.Bzbh = "");
            ysItems.AddRange(hjItems);
            List<CostRecord> ntList = new List<CostRecord>();
            // `ntList` is the same list object as `ysItems`: base records first, then one record
            // per remaining group.
            ntList = ysItems;

            //先清空缓存文件中的部分分项 
            foreach (var b in tzfiles)
            {
                // Each file gets a fresh candidate list. Matching removes entries from it, and
                // whatever is left later fills the unmatched section.
                b.Fbfx_List = GetZhysFbfxItems(b);
            }

            // `file1` is non-null here, so this is its 1-based position. With files [A, B(xmcz),
            // C] it is 2, and columns ending in "2" hold the reference values.
            int tzfileIndexAdd = tzfiles.FirstOrDefault(h => h.xmcz) == null ? 0 : tzfiles.IndexOf(tzfiles.FirstOrDefault(h => h.xmcz)) + 1;
            GcFbfxDataTable = tzfileIndexAdd;
            List<fileinfo> filesOrder = new List<fileinfo>();
            filesOrder.Add(file1);
            // The reference file goes first so its value columns are filled before other files
            // compute differences from them. Other files flagged `xmcz` are left out.
            filesOrder.AddRange(tzfiles.Where(h => !h.xmcz).ToList());

            // Running sequence number written to column 0 of each row's first line.
            int acutalvalue = 0;
            foreach (CostRecord canZhao in ntList)
            {
                // Records with neither a code nor a `Zhmc` get no row and no number.
                if (canZhao.Bh == "" && canZhao.Zhmc == "")
                {
                    continue;
                }

                int firstRow = beginRow;
                // A new row is opened at `beginRow`, and its code, name, unit and feature text go
                // only on this first line.
                grid.Rows.Count = beginRow + 1;
                acutalvalue++;
                grid[beginRow, 0] = acutalvalue.ToString();
                grid[beginRow, 1] = canZhao.Bh;
                grid[beginRow, 2] = canZhao.Mc;
                grid[beginRow, 6] = canZhao.Qdtz;
                grid[beginRow, 3] = canZhao.Dw;

                //动态展开子节点编号
                if (_showDinge)
                {
                    // With `_showDinge`, the record's children each take a line under it and show
                    // only code, `Zhmc` and unit.
                    for (int i = 0; i < canZhao.Children.Count; i++)
                    {
                        if (canZhao.Children[i].Bh == "" && canZhao.Children[i].Zhmc == "")
                        {
                            continue;
                        }
                        beginRow++;
                        if (beginRow >= grid.Rows.Count)
                        {
                            grid.Rows.Add();
                        }
                        grid[beginRow, 1] = canZhao.Children[i].Bh;
                        grid[beginRow, 2] = canZhao.Children[i].Zhmc;
                        grid[beginRow, 3] = canZhao.Children[i].Dw;
                    }
                }
                // Each file writes its own column set, starting again at the row's first line, so
                // one row shows all files side by side.
                foreach (fileinfo b in filesOrder)
                {
                    // Same 1-based index rule as `tzfileIndexAdd`; for the reference file the two
                    // suffixes are equal.
                    int cycount = tzfiles.IndexOf(b) + 1;
                    string cycountIndex = cycount.ToString();

                    // Matches are then removed from the file's candidates, so a file record is
                    // used by at most one row: the first one in `ntList` order that matches it.
                    List<CostRecord> findItems = b.Fbfx_List.Where(h => GcFuctionHelper.IsSameQd(h, canZhao)).ToList();

                    //剔除已匹配的清单
                    b.Fbfx_List.RemoveAll(h => findItems.Contains(h));

                    // Several matches from one file stack on consecutive lines starting at the
                    // row's first line.
                    int n1 = firstRow;

                    // A "查重:" note goes under the code when a base-tagged row has no match in this
                    // file, or when an untagged row does have one.
                    if (canZhao.Bzbh == "红色")
                    {
                        if (findItems.Count == 0)
                        {
                            string ChachongQdbh = ToUpper(b.xmlx);
                            if (!string.IsNullOrEmpty(ChachongQdbh))
                            {
                                grid[n1, "qdbh"] = grid[n1, "qdbh"] + Environment.NewLine + ChachongQdbh + "查重:";
                            }
                        }
                    }
                    else if (findItems.Count != 0)
                    {
                        string ChachongQdbh = ToUpper(b.xmlx);
                        if (!string.IsNullOrEmpty(ChachongQdbh))
                        {
                            grid[n1, "qdbh"] = grid[n1, "qdbh"] + Environment.NewLine + ChachongQdbh + "查重:";
                        }
                    }

                    //【添加查找前景灰的清单】2019/04/01
                    List<CostRecord> tempitems = null;
                    // Files of type "0", "1" or "3" with no project data can still take a value
                    // from the document's selected item, when a selection is set.
                    if (GetGcExcelConvertHelper(b))
                    {
                        if (!string.IsNullOrEmpty(DocForm.m_strPpInfo_Cz))
                        {
                            tempitems = new List<CostRecord>();
                            //先找到前景工程量
                            ZaoJia_Property sel = b.ZaojiaProperty_List.FirstOrDefault(c =>
                                    GcFuctionHelper.GetParentAndItemName(c) == DocForm.m_strPpInfo_Cz);

                            // The chosen item's data is loaded on first use if it has not been
                            // read yet.
                            if (sel != null)
                            {
                                if (sel != null)
                                {
                                    sel.IsDwgcOpen = true;
                                    if (sel.dwgc_data == null)
                                        GcOpenSave.DeserializeDWGC(sel, true, false, true);
                                }

                                // Takes only the first record there that is the same bill item as
                                // this row.
                                var sel2 = sel.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => GcFuctionHelper.IsSameQd(h, canZhao));

                                if (sel2 != null)
                                {
                                    // A deep copy is used so zeroing its total does not change the
                                    // loaded item's own record.
                                    var item = sel2.DeepCopyObjectWithSerializable();
                                    if (item != null)
                                    {
                                        findItems.Add(item);
                                        tempitems.Add(item);
                                        // The copy's total counts as 0, and it is remembered in
                                        // `tempitems` so its total cells can be blanked later.
                                        item.Zhhj = 0;
                                    }

                                }

                            }
                        }
                    }

                    // No match means the file has no such item; one line is still written so its
                    // difference columns show the missing amount.
                    if (findItems.Count == 0)
                    {
                        //如果是项目层级，设计数量，单价和合价设置为0
                        if (b.xmcz)
                        {
                            // The reference file compared with itself shows zero everywhere.
                            grid[n1, "CL_Hj" + cycountIndex] = 0;
                            grid[n1, "Cl_Sl" + cycountIndex] = 0;
                            grid[n1, "CL_Dj" + cycountIndex] = 0;

                            grid[n1, "Pcl_Hj" + cycountIndex] = 0;
                            grid[n1, "Slc" + cycountIndex] = 0;
                            grid[n1, "Pcl_Sl" + cycountIndex] = 0;
                        }
                        else
                        {
                            // The reference values are read back from this line's reference
                            // columns. Empty cells count as 0.
                            decimal CzSL = 0, CzZH = 0, CzHJ = 0;
                            if (null != grid[n1, "ZHHJ" + tzfileIndexAdd])
                                CzHJ = grid[n1, "ZHHJ" + tzfileIndexAdd].ToString().StringToDecimal();
                            if (null != grid[n1, "YSSL" + tzfileIndexAdd])
                                CzSL = grid[n1, "YSSL" + tzfileIndexAdd].ToString().StringToDecimal();
                            if (null != grid[n1, "ZHDJ" + tzfileIndexAdd])
                                CzZH = grid[n1, "ZHDJ" + tzfileIndexAdd].ToString().StringToDecimal();

                            // The whole reference amount counts as removed; e.g. a reference total
                            // of 500 gives "CL_Hj" of -500.
                            grid[n1, "CL_Hj" + cycountIndex] = -CzHJ;
                            grid[n1, "Cl_Sl" + cycountIndex] = -CzSL;
                            grid[n1, "CL_Dj" + cycountIndex] = -CzZH;

                            //差量 等于 设计工程量-前景工程量
                            grid[n1, "Pcl_Hj" + cycountIndex] = -GetPclZero(CzHJ);
                            grid[n1, "Slc" + cycountIndex] = -GetPclZero(CzSL);
                            grid[n1, "Pcl_Sl" + cycountIndex] = -GetPclZero(CzZH);

                        }
                        SetStyleOneRowCol(n1, cycountIndex, increaseStyle, otherStyle, reduceStyle);
                        n1++;
                    }

                    // Each match writes its values and its differences against the reference
                    // columns of the same line.
                    foreach (var canZhaoChild in findItems)
                    {
                        if (n1 >= grid.Rows.Count)
                        {
                            grid.Rows.Add();
                        }
                        // A match whose quantity, unit price and total are all zero gets a further
                        // "查重:" note.
                        if (canZhaoChild.Yssl == 0 && canZhaoChild.Zhdj == 0 && canZhaoChild.Zhhj == 0)
                        {
                            //再加个验证
                            string ChachongQdbh = ToUpper(b.xmlx);
                            if (!string.IsNullOrEmpty(ChachongQdbh))
                            {
                                grid[n1, "qdbh"] = grid[n1, "qdbh"] + Environment.NewLine + ChachongQdbh + "查重:";
                            }
                        }

                        // For each of quantity, price and total, the difference is own value minus
                        // the reference cell of this line, or the own value when that cell is
                        // empty. The ratio is difference / reference rounded to 4 places, or
                        // `GetPclZero` of the difference when the reference is empty or 0. E.g.
                        // reference qty 100 and own 120 give "Cl_Sl" 20 and "Slc" 0.2.
                        grid[n1, "YSSL" + cycountIndex] = canZhaoChild.Yssl;
                        grid[n1, "ZHDJ" + cycountIndex] = canZhaoChild.Zhdj;
                        grid[n1, "ZHHJ" + cycountIndex] = canZhaoChild.Zhhj;

                        //差量：合价
                        if (grid[n1, "ZHHJ" + tzfileIndexAdd] == null)
                            grid[n1, "CL_Hj" + cycountIndex] = canZhaoChild.Zhhj;
                        else
                            grid[n1, "CL_Hj" + cycountIndex] = (decimal)grid[n1, "ZHHJ" + cycountIndex] - (decimal)grid[n1, "ZHHJ" + tzfileIndexAdd];
                        //差量：工程量
                        if (grid[n1, "YSSL" + tzfileIndexAdd] == null)
                            grid[n1, "Cl_Sl" + cycountIndex] = canZhaoChild.Yssl;
                        else
                            grid[n1, "Cl_Sl" + cycountIndex] = (decimal)grid[n1, "YSSL" + cycountIndex] - (decimal)grid[n1, "YSSL" + tzfileIndexAdd];
                        //差量：单价
                        if (grid[n1, "ZHDJ" + tzfileIndexAdd] == null)
                            grid[n1, "CL_Dj" + cycountIndex] = canZhaoChild.Zhdj;
                        else
                            grid[n1, "CL_Dj" + cycountIndex] = (decimal)grid[n1, "ZHDJ" + cycountIndex] - (decimal)grid[n1, "ZHDJ" + tzfileIndexAdd];
                        //差比：工程量
                        if (grid[n1, "YSSL" + tzfileIndexAdd] == null || (decimal)grid[n1, "YSSL" + tzfileIndexAdd] == 0)
                            grid[n1, "Slc" + cycountIndex] = GetPclZero((decimal)grid[n1, "Cl_Sl" + cycountIndex]);
                        else
                            grid[n1, "Slc" + cycountIndex] = Math.Round((decimal)grid[n1, "Cl_Sl" + cycountIndex] / (decimal)grid[n1, "YSSL" + tzfileIndexAdd], 4);
                        //差比：单价
                        if (grid[n1, "ZHDJ" + tzfileIndexAdd] == null || (decimal)grid[n1, "ZHDJ" + tzfileIndexAdd] == 0)
                            grid[n1, "Pcl_Sl" + cycountIndex] = GetPclZero((decimal)grid[n1, "CL_Dj" + cycountIndex]);
                        else
                            grid[n1, "Pcl_Sl" + cycountIndex] = Math.Round((decimal)grid[n1, "CL_Dj" + cycountIndex] / (decimal)grid[n1, "ZHDJ" + tzfileIndexAdd], 4);
                        //差比：合价
                        if (grid[n1, "ZHHJ" + tzfileIndexAdd] == null || (decimal)grid[n1, "ZHHJ" + tzfileIndexAdd] == 0)
                            grid[n1, "Pcl_Hj" + cycountIndex] = GetPclZero((decimal)grid[n1, "CL_Hj" + cycountIndex]);
                        else
                            grid[n1, "Pcl_Hj" + cycountIndex] = Math.Round((decimal)grid[n1, "CL_Hj" + cycountIndex] / (decimal)grid[n1, "ZHHJ" + tzfileIndexAdd], 4);

                        //【添加查找前景灰的清单】如果前景不存在，那么合价不计算
                        //2019/04/01
                        if (b.ZaojiaProperty == null && tempitems.Contains(canZhaoChild))
                        {
                            // A total taken from the selected item is not shown for a file without
                            // project data, so its total, total difference and total ratio are
                            // cleared.
                            grid[n1, "ZHHJ" + cycountIndex] = null;
                            grid[n1, "CL_Hj" + cycountIndex] = null;
                            grid[n1, "Pcl_Hj" + cycountIndex] = null;
                        }

                        // Styling runs after the totals may have been cleared.
                        SetStyleOneRowCol(n1, cycountIndex, increaseStyle, otherStyle, reduceStyle);

                        if (_showDinge)
                        {
                            // Child records of a match only show their raw values on their own
                            // lines, with no differences.
                            foreach (CostRecord canZhaoChild2 in canZhaoChild.Children)
                            {
                                if (canZhaoChild2.Bh == "" && canZhaoChild2.Zhmc == "")
                                {
                                    continue;
                                }
                                n1++;
                                if (n1 >= grid.Rows.Count)
                                {
                                    grid.Rows.Add();
                                }
                                grid[n1, "YSSL" + cycountIndex] = canZhaoChild2.Yssl;
                                grid[n1, "ZHDJ" + cycountIndex] = canZhaoChild2.Zhdj;
                                grid[n1, "ZHHJ" + cycountIndex] = canZhaoChild2.Zhhj;
                            }
                        }
                        // Moves past this match, so the next match or the next file's fill starts
                        // one line lower.
                        n1++;
                    }
                    // The next row starts below the lowest line any file used so far. When nothing
                    // moved past `beginRow`, it still moves on by one.
                    if (n1 > beginRow)
                        beginRow = n1;
                    else if (n1 == beginRow)
                        beginRow++;
                }
            }


            //未匹配的清单
            foreach (var b in tzfiles)
            {
                // Files without project data have no leftovers to show.
                if (b.ZaojiaProperty == null)
                {
                    continue;
                }
                //变更以后项目的概算量
                if (!b.xmcz)
                {
                    // Leftovers of the reference file are not listed.
                    int cycount = tzfiles.IndexOf(b) + 1;
                    string cycountIndex = cycount.ToString();

                    // Every file's leftovers start at the same row, so leftovers from different
                    // files share lines, each in its own columns.
                    int beginRow2 = beginRow;
                    foreach (CostRecord canZhao in b.Fbfx_List)
                    {
                        if (beginRow2 >= grid.Rows.Count)
                            grid.Rows.Count = beginRow2 + 1;
                        // With nothing to compare against, the difference equals the own value and
                        // the ratio is `GetPclZero` of it.
                        grid[beginRow2, "YSSL" + cycountIndex] = canZhao.Yssl;
                        grid[beginRow2, "ZHDJ" + cycountIndex] = canZhao.Zhdj;
                        grid[beginRow2, "ZHHJ" + cycountIndex] = canZhao.Zhhj;
                        grid[beginRow2, "Cl_Sl" + cycountIndex] = canZhao.Yssl;
                        grid[beginRow2, "CL_Dj" + cycountIndex] = canZhao.Zhdj;
                        grid[beginRow2, "CL_Hj" + cycountIndex] = canZhao.Zhhj;

                        grid[beginRow2, "Slc" + cycountIndex] = GetPclZero(canZhao.Yssl);
                        grid[beginRow2, "Pcl_Sl" + cycountIndex] = GetPclZero(canZhao.Zhdj);
                        grid[beginRow2, "Pcl_Hj" + cycountIndex] = GetPclZero(canZhao.Zhhj);

                        SetStyleOneRowCol(beginRow2, cycountIndex, increaseStyle, otherStyle, reduceStyle);

                        if (_showDinge)
                        {
                            foreach (CostRecord canZhaoChild2 in canZhao.Children)
                            {
                                if (canZhaoChild2.Bh == "" && canZhaoChild2.Zhmc == "")
                                {
                                    continue;
                                }
                                beginRow2++;
                                if (beginRow2 >= grid.Rows.Count)
                                {
                                    grid.Rows.Add();
                                }
                                grid[beginRow2, "YSSL" + cycountIndex] = canZhaoChild2.Yssl;
                                grid[beginRow2, "ZHDJ" + cycountIndex] = canZhaoChild2.Zhdj;
                                grid[beginRow2, "ZHHJ" + cycountIndex] = canZhaoChild2.Zhhj;
                            }
                        }
                        // `beginRow` is not moved, so the totals pass below covers these lines
                        // only through `grid.Rows.Count`.
                        beginRow2++;
                    }
                }
            }

            decimal sumcl = 0;
            decimal actual = 0;
            // In the header rows, a "×" in the three reference-value headers is rewritten with the
            // reference file's type code.
            for (int i = 1; i < rows; i++)
            {
                if (grid[i, "Bzbh"] != null)
                {
                    if (grid[i, "Bzbh"].ToString().Contains("×"))
                    {
                        grid[i, "Bzbh"] = OperateView.GetJdAutoRowsStr(file1.xmlx + grid[i, "Bzbh"]);
                    }
                }
                if (grid[i, "Bzbh1"] != null)
                {
                    if (grid[i, "Bzbh1"].ToString().Contains("×"))
                    {
                        grid[i, "Bzbh1"] = OperateView.GetJdAutoRowsStr(file1.xmlx + grid[i, "Bzbh1"]);
                    }
                }
                if (grid[i, "Bzbh2"] != null)
                {
                    if (grid[i, "Bzbh2"].ToString().Contains("×"))
                    {
                        grid[i, "Bzbh2"] = OperateView.GetJdAutoRowsStr(file1.xmlx + grid[i, "Bzbh2"]);
                    }
                }
            }
            // Each data line copies the reference quantity, price and total into "Bzbh", "Bzbh1"
            // and "Bzbh2".
            for (int i = rows; i < grid.Rows.Count; i++)
            {
                grid[i, "Bzbh"] = grid[i, "YSSL" + tzfileIndexAdd];
                grid[i, "Bzbh1"] = grid[i, "ZHDJ" + tzfileIndexAdd];
                grid[i, "Bzbh2"] = grid[i, "ZHHJ" + tzfileIndexAdd];

                if (grid[i, "qdbh"] != null)
                {
                    // Trimming removes the leading line break that notes add when the code cell
                    // was empty.
                    grid[i, "qdbh"] = grid[i, "qdbh"].ToString().Trim();
                }
            }

            //合计行
            int cyt1 = rows - 1;
            // Totals row (row 6). The sum of the reference totals is found first, because every
            // other file's total difference is measured against it.
            foreach (var b in tzfiles)
            {
                if (b.xmcz)
                {
                    grid[cyt1, 2] = "汇总";
                    // Despite its name, this adds up the total ("ZHHJ") column, not quantities;
                    // non-numeric text is converted by `StringToDecimal`.
                    decimal SumYSSL = 0;
                    for (int i = rows; i < grid.Rows.Count; i++)
                    {
                        if (grid[i, "ZHHJ" + tzfileIndexAdd] != null)
                            SumYSSL += grid[i, "ZHHJ" + tzfileIndexAdd].ToString().StringToDecimal();
                    }
                    // A file without project data of type "0", "1" or "3" whose sum is 0 shows
                    // blanks rather than 0.
                    if (GetGcExcelConvertHelper(b) && SumYSSL == 0)
                    {
                        grid[cyt1, "Bzbh2"] = null;
                        grid[cyt1, "CL_Hj" + tzfileIndexAdd] = null;
                        grid[cyt1, "Pcl_Hj" + tzfileIndexAdd] = null;
                        grid[cyt1, "ZHHJ" + tzfileIndexAdd] = null;
                    }
                    else
                    {
                        grid[cyt1, "Bzbh2"] = SumYSSL;
                        grid[cyt1, "CL_Hj" + tzfileIndexAdd] = 0;
                        grid[cyt1, "Pcl_Hj" + tzfileIndexAdd] = 0;

                        grid[cyt1, "ZHHJ" + tzfileIndexAdd] = SumYSSL;
                    }

                    // Kept as the base of every other file's total difference and ratio.
                    sumcl = SumYSSL;
                }
            }
            foreach (var b in tzfiles)
            {
                if (!b.xmcz)
                {
                    // `beginRow` is reused here only to hold the file's column suffix.
                    beginRow = tzfiles.IndexOf(b) + 1;
                    string cycountIndex = beginRow.ToString();
                    decimal SumYSSL = 0;
                    for (int i = rows; i < grid.Rows.Count; i++)
                    {
                        if (grid[i, "ZHHJ" + cycountIndex] != null)
                            SumYSSL += grid[i, "ZHHJ" + cycountIndex].ToString().StringToDecimal();
                    }
                    if (GetGcExcelConvertHelper(b) && SumYSSL == 0)
                    {
                        grid[cyt1, "ZHHJ" + cycountIndex] = null;
                        grid[cyt1, "CL_Hj" + cycountIndex] = null;
                        grid[cyt1, "Pcl_Hj" + cycountIndex] = null;
                    }
                    else
                    {
                        actual = SumYSSL;
                        grid[cyt1, "ZHHJ" + cycountIndex] = SumYSSL;
                        // E.g. a reference sum of 1000 and a file sum of 1100 give a difference of
                        // 100 and a ratio of 0.1. With a reference sum of 0 the ratio falls back
                        // to `GetPclZero`.
                        grid[cyt1, "CL_Hj" + cycountIndex] = actual - sumcl;
                        grid[cyt1, "Pcl_Hj" + cycountIndex] = sumcl != 0 ? Math.Round((actual - sumcl) / sumcl, 4) : GetPclZero(actual - sumcl);
                    }
                    SetStyleOneRowCol(cyt1, cycountIndex, increaseStyle, otherStyle, reduceStyle);
                }
            }

            //去掉统计为0的行
            for (int i = grid.Rows.Count - 1; i >= rows; i--)
            {
                // A row is removed only if every column from 1 to the last is null or empty text.
                // The first filled cell stops the check. Going from the bottom up keeps removals
                // from shifting rows not yet checked.
                for (int j = 1; j < grid.Cols.Count; j++)
                {
                    if (grid[i, j] == null || string.IsNullOrEmpty(grid[i, j].ToString()))
                    {
                        if (j == grid.Cols.Count - 1)
                            grid.Rows.Remove(i);
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // The totals row and column indexes are updated after the empty rows are gone, so they
            // see the final layout.
            grid.UpdateHjRow(rows - 1);

            grid.UpdateColsIndex();
            // Rows are sized from row 6, the totals row, down to the last row.
            grid.AutoSizeRows(grid.Rows.Frozen + 1, 1, grid.Rows.Count - 1, grid.Cols.Count - 1, AutoSizeFlags.IgnoreHidden, 5);
            OperateView.SetGridScrollProperty(grid, true, TreeStyleFlags.Complete, true);
            grid.Refresh();
            IsLoaded = true;
        }
        /// <summary>
        /// True for files of type "0", "1" or "3" that have no project data loaded.
        /// </summary>
        private bool GetGcExcelConvertHelper(fileinfo file) => file.ZaojiaProperty == null && (file.xmlx == "0" || file.xmlx == "1" || file.xmlx == "3");
        #region 筛选方法
        /// <summary>
        /// Shows or hides columns from the checked options; `GcFbfxDataTable` marks the reference
        /// columns.
        /// </summary>
        public void ApplyFilter(List<string> IsXs) => GcFuctionHelper.ApplyColumnVisibility(grid, xmmcstr, tzfiles, IsXs, GcFbfxDataTable);
        private decimal GetPclZero(decimal value) => OperateView.GetPclZero(value);
        private void SetStyleOneRowCol(int row, string colIndex, CellStyle increaseStyle, CellStyle otherStyle, CellStyle reduceStyle) => grid.SetStyleOneRowCol(row, colIndex, increaseStyle, otherStyle, reduceStyle);

        /// <summary>
        /// 根据筛选选项动态调整界面显示数据
        /// </summary>
        public void SeletFbfx(string sel, List<string> liststr)
        {
            // With no files there are no columns to filter, so the user is told and nothing
            // changes.
            if (tzfiles.Count < 1)
            {
                MessageBox.Show(this, "对比文件数量不可以为零", "两算对比", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // Any exception from here on is dropped by the empty catch, and the finally still
            // turns scrolling back on. For example, a query with fewer than five fields stops the
            // filter at that point.
            try
            {
                //之前闪屏
                OperateView.SetGridScrollProperty(grid, false, TreeStyleFlags.Complete, true);

                // White marks the unfiltered state, PaleGreen a filtered one.
                grid.BackColor = Color.White;
                //显示所有行   主要是为了下面的筛选
                for (int k = 0; k < grid.Rows.Count; k++)
                {
                    // All rows are shown again first, because the row filters only ever hide rows.
                    grid.Rows[k].Visible = true;
                }
                // An empty query only refreshes column visibility; the finally still runs after
                // this return.
                if (string.IsNullOrEmpty(sel))
                {
                    GcFuctionHelper.ApplyColumnVisibility(grid, xmmcstr, tzfiles, liststr, GcFbfxDataTable);
                    return;
                }
                //需要快速定位的    先中文说   增减类型 项目名称   费用文件   查找方式  查找对象   查找(小于等于)   与
                //对应的数据是      0         1          2        3       4       5         6              7 

                int cyt1 = 6;//筛选起始行
                // The query's first field names the file type. The first non-reference file of
                // that type decides which column set is filtered.
                string GcFbfxDataTableCol = "";
                //先是区分是哪个文件夹
                // frmDingZhiCK joins the query's fields with '.'.
                string[] seltj = sel.Split(new char[] { '.' });
                foreach (var b in tzfiles)
                {
                    if (!b.xmcz)
                    {
                        if (b.xmlx == seltj[0].Trim())
                        {
                            GcFbfxDataTableCol = (tzfiles.IndexOf(b) + 1).ToString();
                            break;
                        }
                    }

                }
                // With no matching non-reference file, the grid stays as it is.
                if (string.IsNullOrEmpty(GcFbfxDataTableCol)) return;
                //第一个筛选
                PcFindSxsh(seltj[1], seltj[2], seltj[3], cyt1, seltj[4].StringToDecimal() / 100, GcFbfxDataTableCol);
                // A second condition needs at least eight fields. It only hides more rows, so both
                // conditions must pass. Thresholds are percentages divided by 100, e.g. "10"
                // becomes 0.1.
                if (seltj.Length > 7)
                {
                    //第二个筛选
                    PcFindSxsh(seltj[1], seltj[5], seltj[6], cyt1, seltj[7].StringToDecimal() / 100, GcFbfxDataTableCol);
                }
                grid.BackColor = Color.PaleGreen;

                //隐藏页面右边之前显示过的文件

                List<string> tempsellastrs = new List<string>();
                tempsellastrs.AddRange(liststr);
                foreach (fileinfo selfile in tzfiles)
                {
                    // Every column option that mentions a file's type is replaced by one built
                    // from that file's type before visibility is applied.
                    tempsellastrs.RemoveAll(h => h.Contains(selfile.xmlx));
                    if (selfile.xmlx == seltj[0].Trim())
                        tempsellastrs.Add(OperateView.IsGetCheckBoxValue("", selfile.xmlx));
                    else
                        tempsellastrs.Add(OperateView.IsGetCheckBoxValue("", selfile.xmlx));
                }
                GcFuctionHelper.ApplyColumnVisibility(grid, xmmcstr, tzfiles, tempsellastrs, GcFbfxDataTable);
            }
            catch (Exception)
            {

            }
            finally
            {
                OperateView.SetGridScrollProperty(grid, true, TreeStyleFlags.Complete, true);
            }
        }
        /// <summary>
        /// Hides rows from `iRow` down by comparing one ratio column of file `fileindex` with
        /// `ilength`. It does nothing unless the method is "查找". Empty cells always hide their row,
        /// and an unknown comparison hides nothing.
        /// </summary>
        private void PcFindSxsh(string seltj1, string seltj2, string seltj3, int iRow, decimal ilength, string fileindex)
        {
            if (seltj1 == "查找")
            {
                if (seltj2.Trim() == "总设计工程量")
                {
                    // "总设计工程量" is tested on the "Pcl_Hj" column.
                    int j = grid.Cols["Pcl_Hj" + fileindex].Index;
                    switch (seltj3.Trim())
                    {
                        // Hides values at or below the threshold. With 0.1, a row at 0.1 is hidden
                        // and one at 0.15 stays.
                        case "小于等于":
                            for (int i = iRow; i < grid.Rows.Count; i++)
                            {
                                if (grid[i, j] == null)
                                {
                                    grid.Rows[i].Visible = false;
                                    continue;
                                }
                                if ((ilength > (decimal)grid[i, j]) || (ilength.Equals((decimal)grid[i, j])))
                                    grid.Rows[i].Visible = false;
                            }
                            break;
                        // Hides values at or above the negated threshold. With 0.1, only rows
                        // below -0.1 stay.
                        case "大于等于":
                            for (int i = iRow; i < grid.Rows.Count; i++)
                            {
                                if (grid[i, j] == null)
                                {
                                    grid.Rows[i].Visible = false;
                                    continue;
                                }
                                if ((-ilength < (decimal)grid[i, j]) || ((-ilength).Equals((decimal)grid[i, j])))
                                    grid.Rows[i].Visible = false;
                            }
                            break;
                        // Hides values from -threshold to +threshold inclusive, so only rows whose
                        // absolute value is above it stay.
                        case "绝对值小于等于":
                            for (int i = iRow; i < grid.Rows.Count; i++)
                            {
                                if (grid[i, j] == null)
                                {
                                    grid.Rows[i].Visible = false;
                                    continue;
                                }
                                if (((-ilength < (decimal)grid[i, j]) && (ilength > (decimal)grid[i, j])) || (ilength.Equals((decimal)grid[i, j])) || ((-ilength).Equals((decimal)grid[i, j])))
                                    grid.Rows[i].Visible = false;
                            }
                            break;
                        // Keeps only rows exactly equal to the threshold.
                        case "等于":
                            for (int i = iRow; i < grid.Rows.Count; i++)
                            {
                                if (grid[i, j] == null)
                                {
                                    grid.Rows[i].Visible = false;
                                    continue;
                                }
                                if (ilength != (decimal)grid[i, j])
                                    grid.Rows[i].Visible = false;
                            }

                            break;
                    }
                }
                else if (seltj2.Trim() == "工程量差绝对值")
                {
                    // "工程量差绝对值" is tested on the "Pcl_Sl" column. Rows already hidden are skipped
                    // here, which gives the same result because these comparisons only hide.
                    int j = grid.Cols["Pcl_Sl" + fileindex].Index;
                    switch (seltj3.Trim())
                    {
                        case "小于等于":
                            for (int i = iRow; i < grid.Rows.Count; i++)
                            {
                                if (grid.Rows[i].Visible == false)
                                    continue;
                                if (grid[i, j] == null)
                                {
                                    grid.Rows[i].Visible = false;
                                    continue;
                                }
                                if ((ilength > (decimal)grid[i, j]) || (ilength.Equals((decimal)grid[i, j])))
                                    grid.Rows[i].Visible = false;
                            }
                            break;
                        case "大于等于":
                            for (int i = iRow; i < grid.Rows.Count; i++)
                            {
                                if (grid.Rows[i].Visible == false)
                                    continue;
                                if (grid[i, j] == null)
                                {
                                    grid.Rows[i].Visible = false;
                                    continue;
                                }
                                if ((-ilength < (decimal)grid[i, j]) || ((-ilength).Equals((decimal)grid[i, j])))
                                    grid.Rows[i].Visible = false;
                            }
                            break;
                        case "绝对值小于等于":
                            for (int i = iRow; i < grid.Rows.Count; i++)
                            {
                                if (grid.Rows[i].Visible == false)
                                    continue;
                                if (grid[i, j] == null)
                                {
                                    grid.Rows[i].Visible = false;
                                    continue;
                                }
                                decimal dj = (decimal)grid[i, j];
                                if (((-ilength < dj) && (ilength > dj)) || (ilength.Equals(dj)) || ((-ilength).Equals(dj)))
                                    grid.Rows[i].Visible = false;
                            }
                            break;
                        case "等于":
                            for (int i = iRow; i < grid.Rows.Count; i++)
                            {
                                if (grid.Rows[i].Visible == false)
                                    continue;
                                if (grid[i, j] == null)
                                {
                                    grid.Rows[i].Visible = false;
                                    continue;
                                }
                                if (ilength != (decimal)grid[i, j])
                                    grid.Rows[i].Visible = false;
                            }

                            break;
                    }
                }
                else if (seltj2.Trim() == "工程量差")
                {
                    // "工程量差" is tested on the "Slc" column, with the same four comparisons as
                    // above.
                    int j = grid.Cols["Slc" + fileindex].Index;
                    switch (seltj3.Trim())
                    {
                        case "小于等于":
                            for (int i = iRow; i < grid.Rows.Count; i++)
                            {
                                if (grid[i, j] == null)
                                {
                                    grid.Rows[i].Visible = false;
                                    continue;
                                }
                                if ((ilength > (decimal)grid[i, j]) || (ilength.Equals((decimal)grid[i, j])))
                                    grid.Rows[i].Visible = false;
                            }
                            break;
                        case "大于等于":
                            for (int i = iRow; i < grid.Rows.Count; i++)
                            {
                                if (grid[i, j] == null)
                                {
                                    grid.Rows[i].Visible = false;
                                    continue;
                                }
                                if ((-ilength < (decimal)grid[i, j]) || ((-ilength).Equals((decimal)grid[i, j])))
                                    grid.Rows[i].Visible = false;
                            }
                            break;
                        case "绝对值小于等于":
                            for (int i = iRow; i < grid.Rows.Count; i++)
                            {
                                if (grid[i, j] == null)
                                {
                                    grid.Rows[i].Visible = false;
                                    continue;
                                }
                                decimal MyClR = (decimal)grid[i, j];
                                if (((-ilength < MyClR) && (ilength > MyClR)) || (ilength.Equals(MyClR)) || ((-ilength).Equals(MyClR)))
                                    grid.Rows[i].Visible = false;
                            }
                            break;
                        case "等于":
                            for (int i = iRow; i < grid.Rows.Count; i++)
                            {
                                if (grid[i, j] == null)
                                {
                                    grid.Rows[i].Visible = false;
                                    continue;
                                }
                                if (ilength != (decimal)grid[i, j])
                                    grid.Rows[i].Visible = false;
                            }

                            break;
                    }
                }
            }
        }
        #endregion

        #region SaveToExcel
        /// <summary>
        /// Exports the grid as it stands to the given file path.
        /// </summary>
        public bool SavetoExcel(string filepathname) => grid.SavetoExcel(filepathname);
        #endregion
    }
}
