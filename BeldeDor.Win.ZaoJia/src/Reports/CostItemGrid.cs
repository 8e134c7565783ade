/*
 * Builds a read-only grid that compares cost-item records (Fbcch 6 or 7) across a list of files.
 * receicefile stores the list and calls LoadGrid, which draws the header and merges every file's
 * records into one row order keyed by Bh, Mc and Dw. For each record it writes each file's code,
 * total, difference and ratio into columns suffixed with that file's list position plus one. The
 * first file with xmcz set is the reference: its suffix becomes startColIndex, and every other
 * file's difference and ratio are measured against its total in the same row. ApplyFilters and
 * SavetoExcel then work on the grid LoadGrid built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJia.OperateViews;
using C1.Win.C1FlexGrid;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ZaoJia.Reports
{
    public partial class CostItemGrid : UserControl
    {
        /// <summary>
        /// Zmlb value that marks the record after which unmatched Fbcch 7 records are inserted
        /// during the merge in LoadGrid.
        /// </summary>
        private const string SummaryCategory = "SUMMARY_CATEGORY";

        /// <summary>
        /// Supplies m_strPpInfo_Cz, the name used in LoadGrid to pick a sub-item out of a
        /// standalone file.
        /// </summary>
        private Frm2018Document m_frmDocument = null;
        /// <summary>
        /// File list whose order fixes the column suffixes: the file at index i fills the columns
        /// ending in i + 1.
        /// </summary>
        private List<fileinfo> listform = new List<fileinfo>();
        /// <summary>
        /// Becomes true only when LoadGrid runs to its end; it stays as it was when LoadGrid
        /// returns early for lack of an xmcz file.
        /// </summary>
        public bool IsLoaded = false;
        /// <summary>
        /// Column suffix of the reference file, set by LoadGrid; it stays 0 until then, so
        /// ApplyFilters before the first load passes 0.
        /// </summary>
        private int startColIndex = 0;
        private string ModeName = "MODE_NAME";

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_frmDocument"></param>
        public CostItemGrid(Frm2018Document _frmDocument)
        {
            // The designer call must come first because it creates flexGrid, which every following
            // line configures.
            InitializeComponent();
            this.m_frmDocument = _frmDocument;
            //写入控件点击最小尺寸
            this.flexGrid.SetGridDefault(SelectionModeEnum.Row);
            //控件字体
            OperateView.SetFormControlsFont(this);

            // Custom merging and disabled editing keep the grid as a report that only code can
            // change.
            this.flexGrid.AllowMerging = AllowMergingEnum.Custom;
            this.flexGrid.AllowEditing = false;
            // The first four rows stay fixed while scrolling; data rows start at row 5, the header
            // height LoadGrid resets to.
            this.flexGrid.Rows.Frozen = 4;

            // Owner drawing is switched on only so the handler below can correct column 0 each
            // time a cell is painted.
            this.flexGrid.DrawMode = DrawModeEnum.OwnerDraw;
            this.flexGrid.OwnerDrawCell += FlexGrid_OwnerDrawCell;
        }

        /// <summary>
        /// Keeps column 0 equal to the grid row index. Rows are inserted and removed while loading,
        /// so a stored number can go stale; it is rewritten on the next paint of that row.
        /// </summary>
        private void FlexGrid_OwnerDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            // Row 0 is the column caption row and keeps its text.
            if (e.Row == 0)return;
            var grid = sender as C1FlexGrid;
            if (grid.Rows[e.Row][0] == null || grid.Rows[e.Row][0].ToString().StringToInt() != e.Row)
            {
                grid.Rows[e.Row][0] = e.Row;
            }
        }

        #region 构造方法
        /// <summary>
        /// 显示列
        /// </summary>
        /// <param name="IsXs"></param>
        public void ApplyFilters(List<string> IsXs)
        {
            // Relies on startColIndex and listform from the last LoadGrid, so the column choice
            // matches the layout currently shown.
            GcFuctionHelper.ApplyColumnVisibility(this.flexGrid, this.ModeName, this.listform, IsXs,this.startColIndex);
        }

        /// <summary>
        /// 绘制列头Grid
        /// </summary>
        private void HuizhiGrid()
        {
            OperateView.HuizhiGridBt(this.flexGrid, listform, this.ModeName, "工程来源");
        }
        /// <summary>
        /// 接收文件列表
        /// </summary>
        /// <param name="filelist"></param>
        public void receicefile(List<fileinfo> filelist)
        {
            // Replaces the list rather than merging, so every call rebuilds the grid from this
            // list alone.
            this.listform = filelist;
            LoadGrid();
        }

        /// <summary>
        /// 返回增加删除
        /// </summary>
        /// <param name="flag"></param>
        /// <returns></returns>
        string getAddDeleteFlag(string flag) => OperateView.GetAddDeleteFlag(flag);

        /// <summary>
        /// 获取表格中数据
        /// </summary>
        /// <param name="csxmfileinfo"></param>
        /// <returns></returns>
        List<CostRecord> getListCanZhao(fileinfo csxmfileinfo)
        {
            // A file without its own ZaojiaProperty contributes no rows here; standalone files get
            // a single record later through m_strPpInfo_Cz.
            if (csxmfileinfo.ZaojiaProperty == null) return new List<CostRecord>();
            return csxmfileinfo.ZaojiaProperty.dwgc_data.gZhys.gDicZjCsxm.Where(h => h.Fbcch == 6 || h.Fbcch == 7).ToList();
        }

        /// <summary>
        /// 初始化总价措施项目
        /// </summary>
        public void LoadGrid()
        {
            //绘制列头GRID
            HuizhiGrid();

            #region 绘制GRID行头
            // Rows 0 to 4 belong to the header; hs is the next free data row and only moves down.
            int hang = 5;
            this.flexGrid.Rows.Count = hang;//行复位
            int hs = hang;//rows计数

            var dw = listform.FirstOrDefault(h => h.xmcz);
            // Without a reference file nothing can be compared, so the grid keeps only its header.
            if (dw == null) return;
            // The three styles are passed as the less, normal and greater arguments of
            // SetCellStyle: green for the first, black for the second, red for the third.
            CellStyle redstyle = this.flexGrid.Styles.Add("");
            redstyle.ForeColor = System.Drawing.Color.Green;
            CellStyle greaterzero = this.flexGrid.Styles.Add("");
            greaterzero.ForeColor = System.Drawing.Color.Red;
            CellStyle innormalstyle = this.flexGrid.Styles.Add("");
            innormalstyle.ForeColor = System.Drawing.Color.Black;

            List<CostRecord> ListFbfxAll = new List<CostRecord>();
            List<CostRecord> ListCoverTemp1 = new List<CostRecord>();
            List<CostRecord> ListNoCoverTemp1 = new List<CostRecord>();
            List<CostRecord> ListCoverTemp;

            //取得组织的数据准备
            var wl = listform.FirstOrDefault(h => h.xmlx == fileinfo.Const.CsType[1]);
            // The file whose xmlx equals CsType[1] supplies the base order: its records open
            // ListFbfxAll and ListNoCoverTemp1, so they come first in every group below.
            if(wl!=null)
            {
                ListCoverTemp1.AddRange(getListCanZhao(wl));
                ListFbfxAll.AddRange(ListCoverTemp1);//单位工程下的
                ListNoCoverTemp1.AddRange(ListCoverTemp1);//单位工程下的

                // Bzbh marks a record as coming from that file; the add/delete flags later branch
                // on this mark.
                ListCoverTemp1.ForEach(h => h.Bzbh = ZaojiaContainerName.Csxm.ToStr());
            }           
            //循环获得其余所有值
            foreach (var b in listform)
            {
                if(b.xmlx== fileinfo.Const.CsType[1])//是主体
                {
                    continue;
                }
                // The other files' records are appended after the base file's, so the grouping
                // below keeps the base file's copy wherever one exists.
                ListNoCoverTemp1.AddRange(getListCanZhao(b));
            }

            //先取得全部并合并子数据
            ListCoverTemp = ListNoCoverTemp1
                .GroupBy(h1 => new { h1.Bh, h1.Mc, h1.Dw })
                .Select(p => p)
                .Select(g => g.ElementAt(0)).ToList();

            //不重复的数据（比较前面资源库的）
            List<CostRecord> ListCoverTempNoRep = ListCoverTemp.Except(ListFbfxAll).ToList();
            // Records found only in other files lose the base-file mark, so the loop below flags
            // them as replacements instead of additions.
            ListCoverTempNoRep.ForEach((h) => { h.Bzbh = "";});
            // Unmatched Fbcch 6 records go to the end; the Fbcch 7 ones that remain are placed by
            // position below.
            ListFbfxAll.AddRange(ListCoverTempNoRep.Where(h => h.Fbcch == 6));

            //把定额删除               
            ListCoverTempNoRep.RemoveAll(h => h.Fbcch == 6);
            //不重复项目插入到对应位置
            foreach(var sd in ListCoverTempNoRep)
            {
                // Each Fbcch 7 record goes just before the first Fbcch 6 record after the summary
                // record. For example, [A(6, summary), B(7), C(6)] gains X as [A, B, X, C], and a
                // later Y lands between X and C.
                var firstDx = ListFbfxAll.FirstOrDefault(h => h.Zmlb == SummaryCategory);
                if (firstDx != null)
                {
                    var nextDx = ListFbfxAll.FirstOrDefault(h => ListFbfxAll.IndexOf(h) > ListFbfxAll.IndexOf(firstDx) && h.Fbcch == 6);
                    if (nextDx != null)
                    {
                        ListFbfxAll.Insert(ListFbfxAll.IndexOf(nextDx), sd);
                    }
                    else
                    {
                        ListFbfxAll.Add(sd);
                    }
                }
                else ListFbfxAll.Add(sd);
            }
            //合并数据完成
            List<CostRecord> listcanzhao = new List<CostRecord>();
            // listcanzhao is the same list object as ListFbfxAll, not a copy.
            listcanzhao = ListFbfxAll;

            foreach (var b in listform)
            {
                // Each file gets a fresh working list; matched records are removed from it, so
                // whatever is left later is unmatched.
                b.Csxm_List = getListCanZhao(b);
            }

            // The reference file's column suffix, for example 2 when it sits second in listform.
            int indexDw = this.listform.IndexOf(listform.FirstOrDefault(h => h.xmcz)) + 1;//单位工程位置

            this.startColIndex = indexDw;//开始列秀

            // The reference file is processed first in each row, so its total is already in the
            // grid when the other files compute their differences.
            List<fileinfo> listforms = new List<fileinfo>();
            listforms.Add(dw);
            listforms.AddRange(listform.Where(h => !h.xmcz).ToList());

            int seq = 0;
            foreach (var jsjcDateRow in listcanzhao)
            {
                var canZhao = jsjcDateRow;
                // The test reads Zhmc while matching uses Mc; a record with empty Bh and Zhmc gets
                // no row and stays in the files' working lists.
                if (canZhao.Bh == "" && canZhao.Zhmc == "") continue;

                // Each file writes its matches downward from this row, so several matches for one
                // key stack in consecutive rows.
                int zhh = hs;//控制器,表格中合并区域的开始行
                this.flexGrid.Rows.Count = hs + 1;
                seq++;
                // seq is only provisional, because NumberRows rewrites 序号 after the loop.
                this.flexGrid[hs, "序号"] = seq.ToString();
                this.flexGrid[hs, "编码"] = canZhao.Bh;
                this.flexGrid[hs, "名称"] = canZhao.Mc;
                this.flexGrid[hs, "单位"] = canZhao.Dw;
                // The record object itself is stored in the row column, which is what NumberRows
                // later reads.
                this.flexGrid[hs, "row"] = jsjcDateRow;
                foreach (var fileinfo in listforms)
                {

                    var indx = listform.IndexOf(fileinfo) + 1;
                    var stri = indx.ToString();
                    var newHs = zhh;

                    var listfFind = fileinfo.Csxm_List.Where(h => h.Bh == canZhao.Bh && h.Mc == canZhao.Mc && h.Dw == canZhao.Dw).ToList();
                    // Consumed matches leave the working list, so the same record cannot fill a
                    // second row and the leftovers section sees only unmatched items.
                    fileinfo.Csxm_List.RemoveAll(h => listfFind.Contains(h));

                    //采集单位的措施项目
                    #region 补齐采集数据缺失的值
                    if (canZhao.Bzbh == ZaojiaContainerName.Csxm.ToStr())
                    {
                        // A base-file record this file lacks is flagged as an addition for the
                        // file's type.
                        if (listfFind.Count == 0)
                        {
                            #region 增加删除标记
                            string plag = getAddDeleteFlag(fileinfo.xmlx);
                            if (!string.IsNullOrEmpty(plag))
                            {
                                this.flexGrid[newHs, "添加删除"] = this.flexGrid[newHs, "添加删除"] + "_#增加#" + plag + "#";
                            }
                            #endregion
                        }
                    }
                    else
                    {
                        // A record the base file lacks but this file has is flagged as a
                        // replacement.
                        if (listfFind.Count != 0)
                        {
                            #region 增加删除标记
                            string plag = getAddDeleteFlag(fileinfo.xmlx);
                            if (!string.IsNullOrEmpty(plag))
                            {
                                this.flexGrid[newHs, "添加删除"] = this.flexGrid[newHs, "添加删除"] + "_#替换#" + plag + "#";
                            }
                            #endregion
                        }
                    }
                    #endregion

                    List<CostRecord> listNofind = null;
                    // A standalone file has no data of its own, so it borrows the matching record
                    // from the sub-item named by m_strPpInfo_Cz.
                    if (IsStandaloneFile(fileinfo) && !string.IsNullOrEmpty(m_frmDocument.m_strPpInfo_Cz))
                    {
                        listNofind = new List<CostRecord>();
                        var dx1 = fileinfo.ZaojiaProperty_List.FirstOrDefault(h => GcFuctionHelper.GetParentAndItemName(h) == m_frmDocument.m_strPpInfo_Cz);
                        if (dx1 != null)
                        {
                            if (dx1 != null)
                            {
                                dx1.IsDwgcOpen = true;
                                if (dx1.dwgc_data == null)
                                {
                                    // The sub-item's data is loaded on demand the first time it is
                                    // needed.
                                    GcOpenSave.DeserializeDWGC(dx1, true, false, true);
                                }
                            }
                            var dwgc_gchz = dx1.dwgc_data.gZhys.gDicZjCsxm.FirstOrDefault(h => h.Bh == canZhao.Bh && h.Mc == canZhao.Mc && h.Dw == canZhao.Dw);
                            if (dwgc_gchz != null)
                            {
                                // A deep copy is used so that zeroing the total below leaves the
                                // sub-item's own record untouched.
                                var dwgc_gchz1 = EntityHelper.DeepCopyObjectWithSerializable<CostRecord>(dwgc_gchz);

                                if (dwgc_gchz1 != null)
                                {
                                    listfFind.Add(dwgc_gchz1);
                                    listNofind.Add(dwgc_gchz1);

                                    //将设计金额计为零
                                    dwgc_gchz1.Zhhj = 0;
                                }

                            }
                        }
                    }
                    // With no match, the file's difference is minus the reference total. For
                    // example, a reference of 300 gives a difference of -300 and a ratio of minus
                    // GetPclZero(300).
                    if (listfFind.Count == 0)
                    {
                        if (fileinfo.xmcz)
                        {
                            this.flexGrid[newHs, "总价_cztz" + stri] = 0;
                            this.flexGrid[newHs, "总价_bdbl" + stri] = 0;
                        }
                        else
                        {
                            //总价的汇总金额格式为负数,总价设计
                            decimal zj_hj=0;
                            if (this.flexGrid[newHs, "总价" + this.startColIndex] != null)
                            {
                                zj_hj = this.flexGrid[newHs, "总价" + this.startColIndex].ToString().StringToDecimal();

                            }
                            this.flexGrid[newHs, "总价_cztz" + stri] = -zj_hj;
                            this.flexGrid[newHs, "总价_bdbl" + stri] = -GetPclZero(zj_hj);
                        }
                        SetCellStyle(newHs, stri, redstyle, innormalstyle, greaterzero);
                        newHs++;
                    }

                    foreach (var k in listfFind)
                    {
                        if (!(newHs < this.flexGrid.Rows.Count))
                            this.flexGrid.Rows.Add();
                        // An empty Jsjc is written as it is; otherwise the code reads "[Jsjc]Fl|".
                        this.flexGrid[newHs, "代号" + stri] = string.IsNullOrEmpty(k.Jsjc) ? k.Jsjc : "[" + k.Jsjc + "]" + k.Fl +"|";
                        this.flexGrid[newHs, "总价" + stri] = k.Zhhj;
                        // Difference = this file's total − reference total; for the reference
                        // itself it is 0.
                        if (this.flexGrid[newHs, "总价" + this.startColIndex] == null)
                            this.flexGrid[newHs, "总价_cztz" + stri] = k.Zhhj;
                        else
                            this.flexGrid[newHs, "总价_cztz" + stri] = (decimal)this.flexGrid[newHs, "总价" + stri] - (decimal)this.flexGrid[newHs, "总价" + this.startColIndex];
                        // Ratio = difference / reference rounded to 4 places, for example 250
                        // against 200 gives 50 and 0.25. A missing or zero reference uses
                        // GetPclZero instead to avoid dividing by zero.
                        if (this.flexGrid[newHs, "总价" + this.startColIndex] == null || (decimal)this.flexGrid[newHs, "总价" + this.startColIndex] == 0)
                            this.flexGrid[newHs, "总价_bdbl" + stri] = GetPclZero((decimal)this.flexGrid[newHs, "总价_cztz" + stri]);
                        else this.flexGrid[newHs, "总价_bdbl" + stri] = Math.Round(((decimal)this.flexGrid[newHs, "总价_cztz" + stri] / (decimal)this.flexGrid[newHs, "总价" + this.startColIndex]), 4);


                        //采集工程独立用到的提取不带出数据前的措施项目加的
                        if (fileinfo.ZaojiaProperty == null && listNofind.Contains(k))
                        {
                            // For a file with no own data, only the borrowed record's code column
                            // stays visible; its figures are blanked.
                            this.flexGrid[newHs, "总价" + stri] = null;
                            this.flexGrid[newHs, "总价_cztz" + stri] = null;
                            this.flexGrid[newHs, "总价_bdbl" + stri] = null;
                        }

                        SetCellStyle(newHs, stri, redstyle, innormalstyle, greaterzero);
                        newHs++;

                    }
                    // hs moves to the deepest row any file reached. A block ending exactly at hs
                    // still pushes hs one further, and rows left fully empty are removed after
                    // filling.
                    if (newHs > hs) hs = newHs;
                    else if (newHs == hs) hs++;
                }

            }
            #endregion

            #region 补齐类型ZaoJiaFbcch.Csxm的子级数据,单位工程独有的补齐
            // Records no merged row consumed are listed below the last data row. Every file starts
            // at the same hs, so these rows line up by position, not by key.
            foreach (fileinfo fileinfo in listform)
            {
                // The reference file and files without their own data are skipped here.
                if (fileinfo.ZaojiaProperty == null) continue;
                if (fileinfo.xmcz) continue;
                var indx = listform.IndexOf(fileinfo) + 1;
                var stri = indx.ToString();
                var newHs = hs;
                foreach (var k in fileinfo.Csxm_List)
                {
                    if (!(newHs < this.flexGrid.Rows.Count))
                        this.flexGrid.Rows.Count = newHs + 1;
                    this.flexGrid[newHs, "代号" + stri] = string.IsNullOrEmpty(k.Jsjc) ? k.Jsjc : "[" + k.Jsjc + "]" + k.Fl + "|";
                    this.flexGrid[newHs, "总价" + stri] = k.Zhhj;
                    // With no reference value, the difference equals the file's own total.
                    this.flexGrid[newHs, "总价_cztz" + stri] = k.Zhhj;

                    this.flexGrid[newHs, "总价_bdbl" + stri] = GetPclZero(k.Zhhj);
                    SetCellStyle(newHs, stri, redstyle, innormalstyle, greaterzero);
                    newHs++;
                }
            }
            #endregion

            //总价合计，主体特有
            #region 总价合计值,
            decimal bc, dg;
            bc = 0; dg = 0;        
            // Only header rows 1 to 4 are visited; cells holding # get the reference file's xmlx
            // prefixed before conversion.
            for (int i1 = 1; i1 < hang; i1++)
            {
                if (this.flexGrid[i1, "row"] != null)
                {
                    if (this.flexGrid[i1, "row"].ToString().Contains("#"))
                    {
                        this.flexGrid[i1, "row"] = OperateView.GetJdAutoRowsStr(dw.xmlx + this.flexGrid[i1, "row"]);
                    }
                }
                if (this.flexGrid[i1, "work"] != null)
                {
                    if (this.flexGrid[i1, "work"].ToString().Contains("#"))
                    {
                        this.flexGrid[i1, "work"] = OperateView.GetJdAutoRowsStr(dw.xmlx + this.flexGrid[i1, "work"]);
                    }
                }
            }
            // Must run before the next loop, which overwrites the CostRecord in the row column
            // that NumberRows reads.
            NumberRows(hang);
            for (int i2 = hang; i2 < this.flexGrid.Rows.Count; i2++)
            {
                // From here on, row and work hold the reference file's code and total instead of
                // the record.
                this.flexGrid[i2, "row"] = this.flexGrid[i2, "代号" + this.startColIndex];
                this.flexGrid[i2, "work"] = this.flexGrid[i2, "总价" + this.startColIndex];

                if (this.flexGrid[i2, "添加删除"] != null)
                {
                    this.flexGrid[i2, "添加删除"] = this.flexGrid[i2, "添加删除"].ToString().Trim();
                }
            }

            // The total row is appended last, so rc is always the final row.
            this.flexGrid.Rows.Add();
            int rc = this.flexGrid.Rows.Count - 1;
            foreach (var j in listform)
            {
                if (j.xmcz)
                {
                    this.flexGrid[rc, "名称"] = "合计";
                    var listhj = getListCanZhao(j);
                    // Only Fbcch 6 records are summed, the ones NumberRows treats as first level.
                    var hj = listhj.Where(h => h.Fbcch == 6)
                        .Sum(h => h.Zhhj);
                    // A standalone reference with a zero sum shows blanks instead of 0.
                    if (IsStandaloneFile(j) && hj == 0)
                    {
                        this.flexGrid[rc, "work"] = null;
                        this.flexGrid[rc, "总价_cztz" + this.startColIndex] = null;
                        this.flexGrid[rc, "总价_bdbl" + this.startColIndex] = null;
                        this.flexGrid[rc, "总价" + this.startColIndex] = null;
                    }
                    else
                    {
                        this.flexGrid[rc, "work"] = hj;
                        this.flexGrid[rc, "总价_cztz" + this.startColIndex] = 0;
                        this.flexGrid[rc, "总价_bdbl" + this.startColIndex] = 0;
                        this.flexGrid[rc, "总价" + this.startColIndex] = hj;
                    }
                    // bc holds the reference sum; if several files had xmcz set, the last one
                    // wins.
                    bc = hj;
                }                
            }
            foreach (var j in listform)
            {
                if (!j.xmcz)
                {
                    var indx = listform.IndexOf(j) + 1;
                    var stri = indx.ToString();
                    decimal hj = 0;
                    hj = getListCanZhao(j).Where(h => h.Fbcch == 6).Sum(h => h.Zhhj);
                    if (IsStandaloneFile(j) && hj == 0)
                    {
                        this.flexGrid[rc, "总价" + stri] = null;
                        this.flexGrid[rc, "总价_cztz" + stri] = null;
                        this.flexGrid[rc, "总价_bdbl" + stri] = null;
                    }
                    else
                    {
                        dg = hj;
                        this.flexGrid[rc, "总价" + stri] = hj;
                        this.flexGrid[rc, "总价_cztz" + stri] = (dg - bc);
                        // Same rule as the data rows, for example 1100 against 1000 gives 100 and
                        // 0.1.
                        this.flexGrid[rc, "总价_bdbl" + stri] = bc != 0 ? Math.Round((dg - bc) / bc, 4) : GetPclZero(dg - bc);
                    }
                    SetCellStyle(rc, stri, redstyle, innormalstyle, greaterzero);
                }
            }
            #endregion

            // Walks upward so removing a row does not shift rows not yet checked. A row is removed
            // only when every column from 1 onward is empty.
            for (int i = this.flexGrid.Rows.Count - 1; i >= hang; i--)
            {
                for (int j = 1; j < this.flexGrid.Cols.Count; j++)
                {
                    if (this.flexGrid[i, j] == null || string.IsNullOrEmpty(this.flexGrid[i, j].ToString()))
                    {
                        if (j == this.flexGrid.Cols.Count - 1) this.flexGrid.Rows.Remove(i);
                    }
                    else { break; }
                }
            }

            //确保数据绑定后再刷新合计列
            OperateView.UpdateHjRow(flexGrid, this.flexGrid.Rows.Count-1);

            OperateView.UpdateColsIndex(flexGrid);

            //自动调整行高
            this.flexGrid.AutoSizeRows(   //自动行高必须放这，才能将值刷上去
               this.flexGrid.Rows.Frozen + 1,
               1,
               this.flexGrid.Rows.Count - 1,
               this.flexGrid.Cols.Count - 1,
               AutoSizeFlags.IgnoreHidden, 5);
            // The grid is repainted only after all rows are final; IsLoaded is set last to mark a
            // complete load.
            flexGrid.Refresh();
            IsLoaded = true;
        }

        /// <summary>
        /// 是独立表文件
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        private bool IsStandaloneFile(fileinfo file) => file.ZaojiaProperty == null && (file.xmlx == fileinfo.Const.szJType || 
                                      file.xmlx == fileinfo.Const.szZjType || 
                                      file.xmlx == fileinfo.Const.CsType[1]);

        /// <summary>
        /// Numbers rows hierarchically: Fbcch 7 is level 2 and any other Fbcch is level 1. Levels
        /// 1, 2, 2, 1, 2 give 1, 1.1, 1.2, 2, 2.1.
        /// </summary>
        private void NumberRows(int startRow)
        {
            var listRow = new List<Row>();
            for (int i = startRow; i < this.flexGrid.Rows.Count; i++)
            {
                // Every row is cleared first, so rows without a record, such as the total row, end
                // with an empty 序号.
                this.flexGrid.Rows[i]["序号"] = "";
                if (this.flexGrid.Rows[i]["row"] is CostRecord jsjcDateRow)
                {
                    listRow.Add(this.flexGrid.Rows[i]);
                }
            }
            
            // index[0] is a fixed 0 placeholder that the Where filter hides when joining.
            var index = new List<int>() { 0};
            int lastCe = 0;
            try
            {
                foreach (var row in listRow)
                {
                    var jsjcDateRow =row["row"] as CostRecord;
                    int cen = 1;
                    if (jsjcDateRow.Fbcch == 7)
                    {
                        cen = 2;
                    }
                    if (cen > lastCe)
                    {
                        // Going deeper always opens the new level at 1.
                        index.Add(1);
                    }
                    else if (cen < lastCe)
                    {
                        // Going shallower drops the deeper counters, then advances the counter at
                        // this level.
                        index = index.Take(cen + 1).ToList();
                        index[cen]++;
                    }
                    else
                    {
                        index[cen]++;
                    }
                    lastCe = cen;
                    row["序号"] = string.Join(".", index.Where(h => h != 0));
                }
            }
            catch
            {
                // An index outside the list throws, for example two level-2 rows before any
                // level-1 row. In that case every collected row is numbered 1, 2, 3 and so on
                // instead.
                int index1 = 0;
                foreach (var row in listRow)
                {
                    index1++;
                    row["序号"] = index1;
                }
            }           
        }

        /// <summary>
        /// Supplies the ratio used wherever the base value is zero or missing.
        /// </summary>
        private decimal GetPclZero(decimal value) => OperateView.GetPclZero(value);
        

        /// <summary>
        /// Styles one file's cells in the given row, picking among the less, normal and greater
        /// styles.
        /// </summary>
        private void SetCellStyle(int row,string colIndex,CellStyle lessStyle,CellStyle normalStyle,CellStyle greaterStyle)
        {
            OperateView.SetStyleOneRowCol(this.flexGrid, row, colIndex, lessStyle, normalStyle, greaterStyle);
        }
        #endregion

        #region 数据保存，打印输出
        /// <summary>
        /// 保存表格
        /// </summary>
        /// <param name="filepathname"></param>
        /// <returns></returns>
        public bool SavetoExcel(string filepathname)
        {
            // Exports the grid as it is currently displayed, hidden columns and trimmed rows
            // included as they stand.
            return OperateView.SavetoExcel(this.flexGrid, filepathname);
        }
        #endregion        
    }
}
