/*
 * Hosts a C1FlexGrid that lines up cost summary items from several files against a base file, row
 * by row, and shows each file's amount, its difference from the base and that difference as a
 * ratio. receicefile stores the file list and calls InitGrid, which picks the base (first file
 * with xmcz set), builds a merged item order from the main file's items plus items found only in
 * other files, and matches items across files by GetItemKey. Each file's GcDwhz_List is refilled
 * and then consumed as matches are placed, so unmatched items are written afterwards. For the
 * "gczj" table a totals row and hierarchical row numbers are added. ApplyFilter depends on the
 * baseFileIndex that InitGrid sets.
 */
using C1.Win.C1FlexGrid;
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

namespace BeldeDor.Win.ZaoJia.Reports
{
    public class CostGridControl : UserControl
    {
        /// <summary>
        /// 父窗体
        /// </summary>
        private Frm2018Document frmDocument = null;
        /// <summary>
        /// Replaced as a whole by receicefile; the column suffix for a file is its position in this
        /// list plus one.
        /// </summary>
        private List<fileinfo> fileList = new List<fileinfo>();//文件组集合
        /// <summary>
        /// Becomes true only when InitGrid runs to its end; the early return when no file has xmcz
        /// set leaves it false.
        /// </summary>
        public bool IsLoaded = false;
        /// <summary>
        /// One-based column suffix of the base file, 0 until InitGrid runs; passed to ApplyFilter.
        /// </summary>
        private int baseFileIndex = 0;
        /// <summary>
        /// Overwritten in the constructor with the lower-cased control name, so it decides between
        /// the "gczj" and "xmzj" branches everywhere below.
        /// </summary>
        private string tableName = "xmzj";
        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1FlexGrid.C1FlexGrid flexGrid;

        /// <summary>
        /// With the default name the table becomes "gczj". Passing null keeps the designer name
        /// "CostGridControl", giving "costgridcontrol", which matches no table name, so
        /// GetFileItems then returns nothing.
        /// </summary>
        public CostGridControl(Frm2018Document _frmDocument, string name = "Gczj")
            :base()
        {
            InitializeComponent();
            frmDocument = _frmDocument;
            if (name != null)
            {
                Name = name;
            }
            this.flexGrid.SetGridDefault(SelectionModeEnum.Row);
            Win.ZaoJia.OperateViews.OperateView.SetFormControlsFont(this);
            tableName = Name.ToLower();
            flexGrid.AllowMerging = AllowMergingEnum.Custom;
            flexGrid.AllowEditing = false;
            flexGrid.Rows.Frozen = 4;
            flexGrid.DrawMode = DrawModeEnum.OwnerDraw;
            // The handler keeps column 0 in step with the row index on every draw.
            flexGrid.OwnerDrawCell += C1FlexGrid_OwnerDrawCell;
        }

        private void C1FlexGrid_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row == 0) { return; }
            var grid = sender as C1.Win.C1FlexGrid.C1FlexGrid;
            // Rewrites only when the stored number differs, e.g. after rows are removed and the
            // rest move up; row 0 is never touched.
            if (grid.Rows[e.Row][0] == null || grid.Rows[e.Row][0].ToString().StringToInt() != e.Row)
            {
                grid.Rows[e.Row][0] = e.Row;
            }
        }

        /// <summary>
        /// Column visibility is worked out by the helper from the file list and the base file's
        /// index, so this has effect only after InitGrid has set baseFileIndex.
        /// </summary>
        public void ApplyFilter(List<string> IsXs)
        {
            GcFuctionHelper.ApplyColumnVisibility(flexGrid, tableName, fileList, IsXs, baseFileIndex);
        }


        /// <summary>
        /// 添加选择列
        /// </summary>
        private void AddHeaderColumns()
        {

            // The caption for the name column is "工程" for the gczj table and "项目" for any other.
            string xmmcorgccaption = "";
            if (tableName == EnumZjTableName.gczj.ToString())
            {
                xmmcorgccaption = "工程";
            }
            else
            {
                xmmcorgccaption = "项目";
            }
            OperateView.HuizhiGridBt(flexGrid, fileList, tableName, xmmcorgccaption);
        }

        /// <summary>
        /// The list is kept by reference, not copied, and InitGrid later overwrites each entry's
        /// GcDwhz_List.
        /// </summary>
        public void receicefile(List<fileinfo> filelist)
        {
            fileList = filelist;
            InitGrid();
        }

        private string GetAddDeleteFlag(string b)
        {
            return OperateView.GetAddDeleteFlag(b);
        }

        #region 处理带ID的人材机

        /// <summary>
        /// Returns a new list each call. Files without ZaojiaProperty, water-conservancy projects
        /// in the gczj table, and unknown table names all give an empty list.
        /// </summary>
        private List<ZaoJia_GC_Dwhz> GetFileItems(fileinfo b)
        {
            if (b.ZaojiaProperty == null)
                return new List<ZaoJia_GC_Dwhz>();
            if (tableName == EnumZjTableName.xmzj.ToString())
            {
                // For xmzj only the seven summary kinds listed here are kept; any other Xmlb is
                // dropped.
                return b.ZaojiaProperty.dwgc_data.gGchz.gDicDwhz.Where(w =>
                    w.Xmlb == EnumDwtlevel.dj.ToString() || w.Xmlb == EnumDwtlevel.jj.ToString()
                                                         || w.Xmlb == EnumDwtlevel.rgf.ToString() ||
                                                         w.Xmlb == EnumDwtlevel.clf.ToString() ||
                                                         w.Xmlb == EnumDwtlevel.jxf.ToString() ||
                                                         w.Xmlb == EnumDwtlevel.zcf.ToString() ||
                                                         w.Xmlb == EnumDwtlevel.fbhj.ToString())
                    .ToList();
            }
            else if (tableName == EnumZjTableName.gczj.ToString())
            {
                if (GcFuctionHelper.IsShuiliFile(frmDocument.xmProject_Data))
                {
                    return new List<ZaoJia_GC_Dwhz>();
                }
                else
                {
                    // For gczj any Xmlb that starts with the clf name is kept, so variants with a
                    // suffix pass too, but jxf must match exactly.
                    return b.ZaojiaProperty.dwgc_data.gGchz.gDicDwhz.Where(w => w.Xmlb.StartsWith(EnumDwtlevel.clf.ToString())
                                                                                || w.Xmlb == EnumDwtlevel.jxf.ToString()
                    ).ToList();
                }
            }
            else
                return new List<ZaoJia_GC_Dwhz>();
        }

        #endregion

        #region 特殊取值项目处理回复

        /// <summary>
        /// Builds the key used to match items between files.
        /// </summary>
        private string GetItemKey(ZaoJia_GC_Dwhz b)
        {
            switch (b.Xmlb)
            {
                case "dj":
                case "jj":
                case "rgf":
                case "clf":
                case "jxf":
                case "zcf":
                case "gchj":
                case "fbjgs":
                case "xzd":
                    // These summary kinds match by kind alone, so two "clf" rows in different
                    // files pair up even if their FyMc differ; every other item pairs by fee name.
                    return "单位工程" + b.Xmlb;
            }

            return b.FyMc;
        }

        #endregion

        /// <summary>
        /// 初始化对比表
        /// </summary>
        public void InitGrid()
        {
            // Rows 0 to 4 are header rows; data starts at index 5, and num tracks the next free
            // data row.
            AddHeaderColumns();
            int rowcount = 5;
            flexGrid.Rows.Count = rowcount;
            int num = rowcount;
            
            fileinfo firstGcFile = fileList.FirstOrDefault(w => w.xmcz);
            // Without a base file only the headers are built and IsLoaded stays false.
            if (firstGcFile == null) return;
            // Three new styles (green, red, black text) handed to SetCellStyle for every value
            // cell written below.
            CellStyle RColorstyle = flexGrid.Styles.Add("");
            RColorstyle.ForeColor = Color.Green;
            CellStyle GColorstyle = flexGrid.Styles.Add("");
            GColorstyle.ForeColor = Color.Red;
            CellStyle BlackColorstyle = flexGrid.Styles.Add("");
            BlackColorstyle.ForeColor = Color.Black;
            List<ZaoJia_GC_Dwhz> ListFbfxAll = new List<ZaoJia_GC_Dwhz>(); //获取total行以上的，后续有插入内容使用
            List<ZaoJia_GC_Dwhz> listnGchz = new List<ZaoJia_GC_Dwhz>();
            List<ZaoJia_GC_Dwhz> listAllDwhz = new List<ZaoJia_GC_Dwhz>();
            // Items of the main file come first in both lists and are tagged fbjgs, marking them
            // as present in the main file.
            fileinfo ZsFileinfo = fileList.FirstOrDefault(x => x.xmlx == EnumWbqdlx.zs.ToString()); //主体工程文件
            if (ZsFileinfo != null)
            {
                listnGchz.AddRange(GetFileItems(ZsFileinfo));
                ListFbfxAll.AddRange(listnGchz);
                listAllDwhz.AddRange(listnGchz);
                listnGchz.ForEach(h => h.BzTemp = EnumXmtlevel.fbjgs.ToString()); //临时存储
            }
            foreach (var v in fileList)
            {
                if (v.xmlx == EnumWbqdlx.zs.ToString()) continue;
                listAllDwhz.AddRange(GetFileItems(v));
            }
            // Keeps the first item per key; since main-file items were added first, a key found
            // there is represented by a main-file item.
            List<ZaoJia_GC_Dwhz> ListAllDwhz_distinctXmlb =
                listAllDwhz.GroupBy(x => new {Name = GetItemKey(x)}).Select(k => k.ElementAt(0)).ToList();
            // Except uses the type's default equality, leaving the items whose key first appears
            // in another file; their tag is cleared.
            List<ZaoJia_GC_Dwhz> ListAllDwhz_exceptXmlb =
                ListAllDwhz_distinctXmlb.Except(ListFbfxAll).ToList();
            ListAllDwhz_exceptXmlb.ForEach(h => h.BzTemp = ""); //临时存储
            //处理非报价类文件的未插入的报价行，在1指令中首先找到已经插入的，未插入的追加后边
            ZaoJia_GC_Dwhz bjhz = ListFbfxAll.FirstOrDefault(g => g.Xmlb == EnumDwtlevel.zcf.ToString());
            // When the main file has a zcf row, every extra item goes just before the first one.
            if (bjhz != null)
            {
                ListFbfxAll.InsertRange(ListFbfxAll.IndexOf(bjhz), ListAllDwhz_exceptXmlb);
            }
            else
            {
                // Without a zcf row, extras not starting with "fb" go to the end, and only the
                // "fb" ones stay for the placement loop.
                ListFbfxAll.AddRange(ListAllDwhz_exceptXmlb.Where(h =>
                    !h.Xmlb.StartsWith("fb")
                ));
                ListAllDwhz_exceptXmlb.RemoveAll(x =>
                    !x.Xmlb.StartsWith("fb"));
                foreach (var s in ListAllDwhz_exceptXmlb)
                {
                    ZaoJia_GC_Dwhz nZaoJia_GC_Dwhz = null;
                    // Each "fb" extra is inserted before the first item after the first clf row
                    // whose Xmlb has no comma, or appended if there is no such item or no clf row.
                    ZaoJia_GC_Dwhz firstDx = ListFbfxAll.FirstOrDefault(x => x.Xmlb == EnumDwtlevel.clf.ToString());
                    if (firstDx != null)
                    {
                        nZaoJia_GC_Dwhz = ListFbfxAll.FirstOrDefault(h =>
                            ListFbfxAll.IndexOf(h) > ListFbfxAll.IndexOf(firstDx) && !h.Xmlb.Contains(",")); //第二部分的取前边
                        if (nZaoJia_GC_Dwhz != null)
                        {
                            ListFbfxAll.Insert(ListFbfxAll.IndexOf(nZaoJia_GC_Dwhz), s);
                        }
                        else
                        {
                            ListFbfxAll.Add(s);
                        }
                    }
                    else
                        ListFbfxAll.Add(s);
                }
            }

            List<ZaoJia_GC_Dwhz> ListFbfx = new List<ZaoJia_GC_Dwhz>();
            // Both names refer to the same list.
            ListFbfx = ListFbfxAll;
            foreach (var item in fileList)
            {
                // Fresh lists per file; the matching loop removes items from them, so what is left
                // afterwards are items with no counterpart.
                item.GcDwhz_List = GetFileItems(item);
            }

            // Same file as firstGcFile, so fileindex is its one-based column suffix.
            int fileindex = fileList.IndexOf(fileList.FirstOrDefault(fl => fl.xmcz)) + 1;
            baseFileIndex = fileindex;
            List<fileinfo> allfiles = new List<fileinfo>();
            allfiles.Add(firstGcFile); //先添加工程的文件信息
            // The base file is processed first so its "je" cell on a row is filled before other
            // files compare against it; further files with xmcz set are left out.
            allfiles.AddRange(fileList.Where(w => !w.xmcz).ToList());
            int rowId = 0;
            foreach (ZaoJia_GC_Dwhz canZhao in ListFbfx)
            {
                // Items with an empty fee name get no row.
                if (canZhao.FyMc == "")
                {
                    continue; //过滤 类似人工费中的成本类项目
                }
                // bb is the first row of this item; each file writes its matches downward from it.
                int bb = num; //循环包的rows 下标

                flexGrid.Rows.Count = num + 1;
                rowId++;

                // RowId holds a running number here; AddRowNumbers replaces it for gczj.
                flexGrid[num, "RowId"] = rowId.ToString(); //为每行记录添加唯一id
                flexGrid[num, "fymc"] = canZhao.FyMc;
                if (tableName == EnumZjTableName.gczj.ToString())
                    flexGrid[num, "entity"] = canZhao;
                foreach (fileinfo fd in allfiles)
                {
                    int newrow = bb;
                    int fdsx = fileList.IndexOf(fd) + 1;
                    string fileindexs = fdsx.ToString();
                    List<ZaoJia_GC_Dwhz> listfFind = fd.GcDwhz_List
                        .Where(gw => GetItemKey(gw) == GetItemKey(canZhao)).ToList();
                    // Matched items are removed so they are not written again in the leftovers
                    // pass.
                    fd.GcDwhz_List.RemoveAll(h => listfFind.Contains(h)); //得到剩余的

                    // For an item from the main file, a file lacking it gets the add or delete
                    // note for its xmlx appended to the item's "cy" cell.
                    if (canZhao.BzTemp == EnumXmtlevel.fbjgs.ToString())
                    {
                        if (listfFind.Count == 0)
                        {
                            string xmsfxssm = GetAddDeleteFlag(fd.xmlx);
                            if (!string.IsNullOrEmpty(xmsfxssm))
                            {
                                flexGrid[newrow, "cy"] +=
                                    "    (基于该文件" + xmsfxssm + ")";
                            }
                        }
                    }
                    else
                    {
                        // For an item found only in other files, the note is added for files that
                        // do have it.
                        if (listfFind.Count == 0)
                        {
                            //其他项目中无此项不提示
                        }
                        else
                        {
                            string xmsfxssm = GetAddDeleteFlag(fd.xmlx);
                            if (!string.IsNullOrEmpty(xmsfxssm))
                            {
                                flexGrid[newrow, "cy"] += "(" + xmsfxssm + ")";
                            }
                        }
                    }
                    //如果所有的都遍历完了并且此时没有相同的
                    if (listfFind.Count == 0)
                    {
                        //在判断该项是否基于我这个文件进行的新 开拓，如果是则显示0
                        if (fd.xmcz)
                        {
                            flexGrid[newrow, "hql" + fileindexs] = 0;
                            flexGrid[newrow, "hqb" + fileindexs] = 0;
                        }
                        else
                        {
                            // A non-base file missing the item shows the negated base amount, e.g.
                            // base 300 gives a difference of -300.
                            decimal beijs = 0;
                            if (flexGrid[newrow, "je" + fileindex] != null)
                            {
                                beijs = flexGrid[newrow, "je" + fileindex].ToString().StringToDecimal();
                            }

                            flexGrid[newrow, "hql" + fileindexs] = -beijs;
                            flexGrid[newrow, "hqb" + fileindexs] = -GetPercentZero(beijs);
                        }

                        SetCellStyle(newrow, fileindexs, RColorstyle, BlackColorstyle, GColorstyle);

                        newrow++;
                    }

                    // Several matches in one file fill consecutive rows from bb, each compared
                    // with the base amount on the same row.
                    foreach (ZaoJia_GC_Dwhz zaoJia_GC_Dwhz in listfFind)
                    {
                        if (newrow >= flexGrid.Rows.Count)
                            flexGrid.Rows.Add();
                        if (tableName == EnumZjTableName.gczj.ToString())
                            flexGrid[newrow, "fllist" + fileindexs] = zaoJia_GC_Dwhz.Fl;
                        flexGrid[newrow, "je" + fileindexs] = zaoJia_GC_Dwhz.Je;
                        //拓展计算
                        if (flexGrid[newrow, "je" + fileindex] == null)
                            flexGrid[newrow, "hql" + fileindexs] = zaoJia_GC_Dwhz.Je;
                        else
                            flexGrid[newrow, "hql" + fileindexs] =
                                (decimal) flexGrid[newrow, "je" + fileindexs] - (decimal) flexGrid[newrow, "je" + fileindex];
                        // Base 200 and file 250 give a difference of 50 and ratio 0.25 rounded to
                        // 4 places; with no or zero base amount the ratio comes from
                        // GetPercentZero.
                        if (flexGrid[newrow, "je" + fileindex] == null || (decimal) flexGrid[newrow, "je" + fileindex] == 0)
                            flexGrid[newrow, "hqb" + fileindexs] =GetPercentZero( (decimal)flexGrid[newrow, "hql" + fileindexs]);
                        else
                            flexGrid[newrow, "hqb" + fileindexs] = Math.Round(
                                (decimal) flexGrid[newrow, "hql" + fileindexs] /
                                (decimal) flexGrid[newrow, "je" + fileindex],4);
                        SetCellStyle(newrow, fileindexs, RColorstyle, BlackColorstyle, GColorstyle);
                        newrow++;
                    }


                    // num grows to newrow when this file filled past it; when it landed exactly on
                    // num, num still moves one row further.
                    if (newrow > num)
                    {
                        num = newrow;
                    }
                    else if (newrow == num) //当此时没有增加
                    {
                        num++;
                    }
                }
            }

            // Each non-base file writes its unmatched items from the same row num, so leftovers of
            // different files sit side by side; num is not advanced afterwards.
            foreach (fileinfo fl in fileList)
            {
                if (fl.ZaojiaProperty == null) continue;
                if (!fl.xmcz)
                {
                    int fdsx = fileList.IndexOf(fl) + 1;
                    string fileindexs = fdsx.ToString();

                    int bb = num;
                    foreach (ZaoJia_GC_Dwhz nZaoJia_GC_Dwhz in fl.GcDwhz_List)
                    {
                        if (bb >= flexGrid.Rows.Count) flexGrid.Rows.Count = bb + 1;
                        if (tableName == EnumZjTableName.gczj.ToString())
                            flexGrid[bb, "fllist" + fileindexs] = nZaoJia_GC_Dwhz.Fl;
                        flexGrid[bb, "je" + fileindexs] = nZaoJia_GC_Dwhz.Je;
                        // With no base counterpart the whole amount is the difference.
                        flexGrid[bb, "hql" + fileindexs] = nZaoJia_GC_Dwhz.Je;
                        flexGrid[bb, "hqb" + fileindexs] = GetPercentZero(nZaoJia_GC_Dwhz.Je);
                        SetCellStyle(bb, fileindexs, RColorstyle, BlackColorstyle, GColorstyle);
                        bb++;
                    }
                }
            }

            // Header cells in "id" or "entity2" holding the "<xm_jdgbfxdw" marker are rewritten
            // through GetJdAutoRowsStr with the base file's xmlx in front.
            for (int m = 1; m < rowcount; m++)
            {
                if (tableName == EnumZjTableName.gczj.ToString())
                {
                    if (flexGrid[m, "id"] != null)
                    {
                        if (flexGrid[m, "id"].ToString().Contains("<xm_jdgbfxdw"))
                        {
                            flexGrid[m, "id"] =
                                OperateView.GetJdAutoRowsStr(firstGcFile.xmlx + flexGrid[m, "id"]);
                        }
                    }
                }

                if (flexGrid[m, "entity2"] != null)
                {
                    if (flexGrid[m, "entity2"].ToString().Contains("<xm_jdgbfxdw"))
                    {
                        flexGrid[m, "entity2"] =
                            OperateView.GetJdAutoRowsStr(firstGcFile.xmlx + flexGrid[m, "entity2"]);
                    }
                }
            }

            //加载数据
            for (int m = rowcount; m < flexGrid.Rows.Count; m++)
            {
                // Each data row's "entity2" copies the base amount, and for gczj "id" copies the
                // base rate.
                if (tableName == EnumZjTableName.gczj.ToString())
                    flexGrid[m, "id"] = flexGrid[m, "fllist" + fileindex];
                flexGrid[m, "entity2"] = flexGrid[m, "je" + fileindex]; //对比the value
                if (flexGrid[m, "cy"] != null)
                {
                    // Trimming removes the leading spaces of a note that was the first text in the
                    // cell.
                    flexGrid[m, "cy"] = flexGrid[m, "cy"].ToString().Trim();
                }
            }

            //添加合计
            if (tableName == EnumZjTableName.gczj.ToString())
            {
                // Numbering runs before the totals row is added, so that row gets no number.
                AddRowNumbers(rowcount);
                decimal gcze = 0;

                decimal gczeT = 0;
                flexGrid.Rows.Add();
                // The totals row is always the last row here; the cleanup below keeps it because
                // "fymc" is set.
                int newheji = flexGrid.Rows.Count - 1;
                foreach (fileinfo fl in fileList)
                {
                    if (fl.xmcz)
                    {
                        flexGrid[newheji, "fymc"] = OperateView.LIANG_GONG_CHENG;
                        // The total sums only Xmlb exactly clf or jxf, written into the base
                        // columns.
                        decimal hj = GetFileItems(fl).Where(w => w.Xmlb == EnumDwtlevel.clf.ToString() || w.Xmlb == EnumDwtlevel.jxf.ToString()).Sum(w => w.Je);
                        flexGrid[newheji, "je" + fileindex] = hj;
                        flexGrid[newheji, "hql" + fileindex] = 0;
                        flexGrid[newheji, "hqb" + fileindex] = 0;
                        flexGrid[newheji, "entity2"] = hj;
                        gcze = hj;
                    }
                }

                foreach (fileinfo fl in fileList)
                {
                    if (!fl.xmcz)
                    {
                        int fdsx = fileList.IndexOf(fl) + 1;
                        string fileindexs = fdsx.ToString();

                        decimal szze = GetFileItems(fl).Where(gfl => gfl.Xmlb == EnumDwtlevel.clf.ToString() || gfl.Xmlb == EnumDwtlevel.jxf.ToString()).Sum(w => w.Je);

                        decimal hetong = szze;
                        gczeT = hetong;
                        flexGrid[newheji, "je" + fileindexs] = szze;
                        flexGrid[newheji, "hql" + fileindexs] = szze - gcze;
                        // Base total 1000 and file total 1100 give a difference of 100 and ratio
                        // 0.1; a zero base uses GetPercentZero instead.
                        flexGrid[newheji, "hqb" + fileindexs] = (gcze != 0)
                            ? Math.Round((szze - gcze) / gcze, 4)
                            : GetPercentZero(szze - gcze);
                        SetCellStyle(newheji, fileindexs, RColorstyle, BlackColorstyle, GColorstyle);
                    }
                }
            }

            // Runs bottom-up so removing a row does not shift rows still to be checked; column 0
            // is skipped because it only holds the drawn row number.
            for (int k = flexGrid.Rows.Count - 1; k >= rowcount; k--)
            {
                for (int j = 1; j < flexGrid.Cols.Count; j++)
                {
                    if (flexGrid[k, j] != null && !string.IsNullOrEmpty(flexGrid[k, j].ToString()))
                    {
                        break;
                    }
                    else
                    {
                        if (j == flexGrid.Cols.Count - 1)
                            flexGrid.Rows.Remove(k);
                    }
                }
            }

            // UpdateHjRow gets the last row, which is the totals row added above.
            if (tableName == EnumZjTableName.gczj.ToString())
                OperateView.UpdateHjRow(flexGrid,flexGrid.Rows.Count - 1);
            OperateView.UpdateColsIndex(flexGrid);
            // Sizes the data rows below the frozen area to one height with 5 extra, then marks the
            // grid loaded.
            flexGrid.AutoSizeRows(flexGrid.Rows.Frozen + 1, 1, flexGrid.Rows.Count - 1, flexGrid.Cols.Count - 1,
                AutoSizeFlags.SameSize, 5);
            flexGrid.Refresh();
            IsLoaded = true;
        }

        /// <summary>
        /// Only rows whose "entity" cell holds an item, the first row of each gczj item, get a
        /// number; all others have RowId cleared.
        /// </summary>
        private void AddRowNumbers(int gczjStartIndex)
        {
            //添加序号
            List<C1.Win.C1FlexGrid.Row> canZhaoDwhzDataReportRows = new List<C1.Win.C1FlexGrid.Row>();
            for (int i = gczjStartIndex; i < flexGrid.Rows.Count; i++)
            {
                flexGrid.Rows[i]["RowId"] = "";
                var entity = flexGrid.Rows[i]["entity"] as ZaoJia_GC_Dwhz;
                if (entity != null)
                {
                    canZhaoDwhzDataReportRows.Add(flexGrid.Rows[i]);
                }
            }

            //推送ID
            List<int> ids = new List<int>() { 0 };
            // ids holds one counter per level after a leading 0; level 1 is an Xmlb without a
            // comma, level 2 one with a comma.
            int lastId = 0;
            try
            {
                foreach (var rpt in canZhaoDwhzDataReportRows)
                {
                    ZaoJia_GC_Dwhz entity = rpt["entity"] as ZaoJia_GC_Dwhz;
                    int thisId = 1;
                    if (entity.Xmlb.Contains(","))
                    {
                        thisId = 2;
                    }

                    // Trace: level 1 gives [0,1] "1"; level 2 gives [0,1,1] "1,1"; another level 2
                    // gives [0,1,2] "1,2"; back to level 1 trims to [0,1] and counts up to [0,2]
                    // "2".
                    if (thisId > lastId)
                    {
                        ids.Add(1);
                    }
                    else if (thisId < lastId)
                    {
                        ids = ids.Take(thisId + 1).ToList();
                        ids[thisId] += 1;
                    }
                    else
                    {
                        ids[thisId] += 1;
                    }

                    lastId = thisId;
                    // Zero counters are dropped from the label.
                    rpt["RowId"] = string.Join(",", ids.Where(w => w != 0));
                }
            }
            catch
            {
                // An index past the end of ids, e.g. a first row at level 2 followed by another
                // level 2 touching ids[2], lands here and every row is renumbered 1, 2, 3 in
                // order.
                int i = 0;
                foreach (var rpt in canZhaoDwhzDataReportRows)
                {
                    i++;
                    rpt["RowId"] = i;
                }
                return;
            }
        }

        /// <summary>
        /// Delegates the ratio used when there is no nonzero base amount.
        /// </summary>
        private decimal GetPercentZero(decimal b)
        {
            return OperateView.GetPclZero(b);
        }

        /// <summary>
        /// Applies the three styles to row b in the columns of file suffix c.
        /// </summary>
        private void SetCellStyle(int b, string c, CellStyle d, CellStyle e, CellStyle g)
        {
            OperateView.SetStyleOneRowCol(flexGrid,b,c, d,e,g);
        }

        /// <summary>
        /// Returns the helper's result for the export of the whole grid.
        /// </summary>
        public bool SavetoExcel(string filepathname)
        {
            return Win.ZaoJia.OperateViews.OperateView.SavetoExcel(flexGrid, filepathname);
        }

        /// <summary>
        /// Holds a base value and three compared values with their differences.
        /// </summary>
        [Serializable]
        public class GczjItem
        {
            public decimal Quantity { get; set; }
            public string Label { get; set; }
            public decimal Amount { get; set; }
            public decimal BaseValue { get; set; }
            public string Label1 { get; set; }
            public decimal Amount1 { get; set; }
            public decimal BaseValue1 { get; set; }

            public decimal lastDifference1;

            public decimal Difference1
            {
                // Each read recomputes BaseValue1 minus BaseValue and stores it, e.g. 120 and 100
                // give 20, so a value written through the setter is replaced on the next read.
                get { return lastDifference1 = BaseValue1 - BaseValue; }
                set { lastDifference1 = value; }
            }

            public string Label2 { get; set; }
            public decimal Amount2 { get; set; }
            public decimal BaseValue2 { get; set; }

            public decimal lastDifference2;

            public decimal Difference2
            {
                get { return lastDifference2 = BaseValue2 - BaseValue; }
                set { lastDifference2 = value; }
            }

            public string Label3 { get; set; }
            public decimal Amount3 { get; set; }
            public decimal BaseValue3 { get; set; }

            public decimal lastDifference3;

            public decimal Difference3
            {
                get { return lastDifference3 = BaseValue3 - BaseValue; }
                set { lastDifference3 = value; }
            }
        }

        #region 释放资源

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        /// <summary>
        /// The column layout is loaded from a resource string; the grid fills the control and is
        /// anchored to all four edges.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CostGridControl));
            this.flexGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            ((System.ComponentModel.ISupportInitialize)(this.flexGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // flexGrid
            // 
            this.flexGrid.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.flexGrid.AutoResize = true;
            this.flexGrid.ColumnInfo = resources.GetString("flexGrid.ColumnInfo");
            this.flexGrid.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.flexGrid.Location = new System.Drawing.Point(0, 0);
            this.flexGrid.Name = "flexGrid";
            this.flexGrid.Rows.DefaultSize = 20;
            this.flexGrid.Size = new System.Drawing.Size(1123, 759);
            this.flexGrid.TabIndex = 0;
            // 
            // CostGridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flexGrid);
            this.Name = "CostGridControl";
            this.Size = new System.Drawing.Size(1123, 759);
            ((System.ComponentModel.ISupportInitialize)(this.flexGrid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
