/*
 * Builds and drives a tree grid that compares cost items across several loaded files, with the
 * first file flagged xmcz as the reference. receicefile stores the file list and calls inithgcz,
 * which does several things in turn: it merges the baseline "name" file's items with items found
 * only in other files, and places each new item under a linked baseline item or after its section.
 * It then writes per-file value, difference and rate columns, rolls up split groups and section
 * totals, and numbers the rows. Each file's columns are suffixed with its 1-based position in the
 * file list, and the reference file is processed first so its value is in place before other files
 * compare against it. Context-menu items and F1–F5 / Alt+0–3 keys jump the main document to a row
 * or file, link or unlink selected rows, rebuild, and expand tree levels; a rebuild reapplies the
 * column visibility last passed to PdXs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJiaDb.Models;
namespace BeldeDor.Win.ZaoJia.Reports
{
    public class UnitProjectDetailView : UserControl
    {
        #region 变量
        //文件
        private List<fileinfo> FbfxdFilesJiaZaiCz;
        //父窗体
        private Frm2018Document m_frmdocument = null;
        /// <summary>
        /// Last column-visibility list passed to PdXs, kept so RefreshXmbjdwgcInfo can reapply it
        /// after rebuilding the grid.
        /// </summary>
        private List<string> ListisPpshow = new List<string>();
        /// <summary>
        /// 当前显示层所有记录
        /// </summary>
        public List<ZaoJia_Property> ListDwgcShowAll
        {
            get; set;
        }
        /// <summary>
        /// Marker written into column 0 of the row holding the document's selected unit project;
        /// fg_OnDrawCell leaves such cells alone and toolLocationChayx_Click searches for it.
        /// </summary>
        readonly string ssgcdbgGUID;
        /// <summary>
        /// 是否绑定完成
        /// </summary>
        public bool dwgcdbg = false;
        /// <summary>
        /// 1-based position of the reference file, recorded by inithgcz and handed to the
        /// visibility helper; it stays 0 until the first build.
        /// </summary>
        int iTIndexFirstCz = 0;
        /// <summary>
        /// Fixed flag passed to both the header builder and the visibility helper so both see the
        /// same value.
        /// </summary>
        readonly string ssAccumulatTotalFlag;
        /// <summary>
        /// Row item that matched the document's selected unit project in the last build, or null.
        /// </summary>
        public ZaoJia_Property m_firstdwgcShow_Cz = null;

        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1FlexGrid.C1FlexGrid fg;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem menuLocateDwgc;
        private System.Windows.Forms.ToolStripSeparator separator1;
        private System.Windows.Forms.ToolStripMenuItem menuLocateXm;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.ToolStripSeparator separator2;
        private System.Windows.Forms.ToolStripMenuItem menuSelectCompare;
        private System.Windows.Forms.ToolStripMenuItem menuClearCompare;
        private System.Windows.Forms.ToolStripMenuItem menuRefresh;
        private System.Windows.Forms.ToolStripSeparator separator3;
        private System.Windows.Forms.ToolStripSeparator separator4;
        private System.Windows.Forms.ToolStripMenuItem menuSeeXmInfo;
        private System.Windows.Forms.ToolStripMenuItem menuExpand;
        private System.Windows.Forms.ToolStripMenuItem menuExpandDwgcbj;
        private System.Windows.Forms.ToolStripMenuItem menuExpandDwgc;
        private System.Windows.Forms.ToolStripMenuItem menuExpandZm;
        private System.Windows.Forms.ToolStripMenuItem menuExpandAll;
        private System.Windows.Forms.ToolStripSeparator separator5;
        private System.Windows.Forms.ToolStripMenuItem menuLocateChayx;
        #endregion
        #region 初始化
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_frmDocument">父窗体</param>
        public UnitProjectDetailView(Frm2018Document _frmDocument)
        {
            // Must come first: fg and the menus are created here, and the statements below
            // configure fg.
            InitializeComponent();
            FbfxdFilesJiaZaiCz = new List<fileinfo>();
            m_frmdocument = null;
            ListisPpshow = new List<string>();
            ssgcdbgGUID = "6ce67111-f452-4220-bb9d-cf5dbc6a78d8";
            dwgcdbg = false;
            iTIndexFirstCz = 0;
            m_firstdwgcShow_Cz = null;
            ssAccumulatTotalFlag = "-";
            m_frmdocument = _frmDocument;

            // SetGridDefault is a project extension; ListBox mode allows several rows to be
            // selected, which AddCzDwgcBase relies on to link every selected row at once.
            fg.SetGridDefault(C1.Win.C1FlexGrid.SelectionModeEnum.ListBox);
            fg.AllowMerging = C1.Win.C1FlexGrid.AllowMergingEnum.Custom;
            fg.AllowEditing = false;
            // Data rows begin at Frozen + 1, which must stay equal to the five rows (iCount) that
            // inithgcz reserves for the header; the resize handler and ExpandTreeLevel also start
            // at Frozen + 1.
            fg.Rows.Frozen = 4;//0行，1，3合计行,4表头
            // Owner drawing is what raises OwnerDrawCell, so fg_OnDrawCell only runs while this
            // mode is on.
            fg.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            fg.OwnerDrawCell += fg_OnDrawCell;//自定义绘制事件
            this.Resize += UnitProjectDetailView_Resize;//窗体大小变化事件

        }
        /// <summary>
        /// 窗体大小变化事件
        /// </summary>
        private void UnitProjectDetailView_Resize(object sender, EventArgs e)
        {
            // Refits row heights from the first data row to the last, over every column after
            // column 0, skipping hidden rows; inithgcz ends with the same call.
            FlexGridExtension.AutoSizeRows(fg, fg.Rows.Frozen + 1, 1, fg.Rows.Count - 1, fg.Cols.Count - 1, C1.Win.C1FlexGrid.AutoSizeFlags.IgnoreHidden, 5);
        }
        /// <summary>
        /// 自定义绘制事件
        /// </summary>
        private void fg_OnDrawCell(object sender, C1.Win.C1FlexGrid.OwnerDrawCellEventArgs e)
        {
            // Row 0 is skipped, so its column 0 keeps whatever the header builder wrote there.
            if (e.Row == 0)
                return;
            // Nothing is drawn here; the handler only keeps column 0 in step with the row's
            // current position, which shifts after inithgcz removes blank rows.
            C1.Win.C1FlexGrid.C1FlexGrid fg = sender as C1.Win.C1FlexGrid.C1FlexGrid;
            // A row carrying the selected-project marker keeps it, so the marker is never replaced
            // by a row number.
            if (fg.Rows[e.Row][0] != null && fg.Rows[e.Row][0].ToString() == ssgcdbgGUID)
            {
            }
            else
            {
                // Rewrites only when the cell is empty or holds another number; for example, after
                // a removal moves a row from 12 to 9, its cell changes to 9 on the next paint.
                if (fg.Rows[e.Row][0] == null || fg.Rows[e.Row][0].ToString().StringToInt() != e.Row)
                {
                    fg.Rows[e.Row][0] = e.Row;
                }
                else
                    return;
            }
        }
        #endregion
        #region 方法
        /// <summary>
        /// 刷新比较
        /// </summary>
        public void PdXs(List<string> IsXs)
        {
            // Stores the list before applying it so RefreshXmbjdwgcInfo can reuse it;
            // iTIndexFirstCz must already hold the reference file's position from inithgcz.
            ListisPpshow = IsXs;
            GcFuctionHelper.ApplyColumnVisibility(fg, ssAccumulatTotalFlag, FbfxdFilesJiaZaiCz, IsXs, iTIndexFirstCz);
        }
        /// <summary>
        /// 绑定第一行
        /// </summary>
        private void BInitOneRow()
        {
            // The header is laid out by OperateView from the current file list, so it has to be
            // rebuilt before rows are filled.
            OperateView.HuizhiGridBt(fg, FbfxdFilesJiaZaiCz, ssAccumulatTotalFlag, "项目名称");
        }
        /// <summary>
        /// 作用:接受做法书文件到窗体(保障至少有一套做法书)
        /// </summary>
        /// <param name="filelist">文件列表</param>
        public void receicefile(List<fileinfo> filelist)
        {
            // The list object is kept and read by every later build, and the locate commands index
            // into it by column suffix.
            this.FbfxdFilesJiaZaiCz = filelist;
            // Rebuilds at once; unlike RefreshXmbjdwgcInfo, this does not reapply the column
            // visibility.
            inithgcz();
        }
        #endregion
        #region 为对比SVG显示专门的代码
        /// <summary>
        /// 作用:得到XMLX文件的增量提取文件名
        /// </summary>
        /// <param name="xmlx"></param>
        /// <returns></returns>
        private string GetAddDeleteFlag(string xmlx)
        {
            // Gives the text appended in brackets to a row's flag cell for a file; an empty result
            // adds nothing.
            return OperateView.GetAddDeleteFlag(xmlx);
        }

        private List<ZaoJia_Property> GetGcList(fileinfo filein)
        {
            // ToList returns a fresh list on each call, so later RemoveAll calls on Dwgc_List
            // leave the project's own item list intact.
            return filein.xmproda.gGcList.ToList();
        }
        /// <summary>
        /// 项目名称
        /// </summary>
        private string GetXmMc(ZaoJia_Property item)
        {
            // Only level-3 items get a parent name; levels 1 and 2 get an empty string. Grouping
            // and matching on (parent name, name, level) therefore keep same-named level-3 items
            // under different parents apart.
            if (item.Lb == 3 && item.Parent != null)
            {
                return item.Parent.Mc;
            }
            return "";
        }
        /// <summary>
        /// 增量过程数据,已经生成的项目
        /// </summary>
        public void inithgcz()
        {

            // Every write below addresses columns by name (mc, flag, hzzz, indexNum, zzjN, _zzjN,
            // _bhN), so the header built here has to provide them.
            BInitOneRow();
            // Cutting the grid back to five rows drops every data row from a previous build; data
            // rows start at index 5.
            int iCount = 5;  //初始化行数

            fg.Rows.Count = iCount;

            #region 合计行是否有跨公式界面数据合计
            int iIndex = iCount;
            m_firstdwgcShow_Cz = null;

            // The reference is the first file flagged xmcz; without one the method stops, leaving
            // only the header rows and dwgcdbg unchanged.
            fileinfo filefirsty = FbfxdFilesJiaZaiCz.FirstOrDefault(p => p.xmcz);
            if (filefirsty == null)
                return;

            // Three styles are added on each build (green, red and black foreground) and handed to
            // the per-cell styling helper.
            C1.Win.C1FlexGrid.CellStyle BLACK_ITALIC = fg.Styles.Add("");
            BLACK_ITALIC.ForeColor = System.Drawing.Color.Green;

            C1.Win.C1FlexGrid.CellStyle BLACK_RED = fg.Styles.Add("");
            BLACK_RED.ForeColor = System.Drawing.Color.Red;
            C1.Win.C1FlexGrid.CellStyle NORMAL = fg.Styles.Add("");
            NORMAL.ForeColor = System.Drawing.Color.Black;
            #endregion
            List<ZaoJia_Property> ListFbfxAll;

            ListFbfxAll = new List<ZaoJia_Property>();
            List<ZaoJia_Property> ListDifferenceFbfx = new List<ZaoJia_Property>();

            List<ZaoJia_Property> ListXmWdwgc = new List<ZaoJia_Property>();
            // The file whose xmlx is "name" is the baseline. Its items seed the merged list in
            // their own order and are tagged "不存在", so later steps can tell baseline rows from
            // items that appear only in other files.
            fileinfo fileold = FbfxdFilesJiaZaiCz.FirstOrDefault(p => p.xmlx == "name");

            if (fileold != null)
            {
                ListDifferenceFbfx.AddRange(GetGcList(fileold));
                ListFbfxAll.AddRange(ListDifferenceFbfx);

                ListXmWdwgc.AddRange(ListDifferenceFbfx);
                ListDifferenceFbfx.ForEach(p => p.BzTemp = "不存在");
            }


            // Every file's items get Xmlx set to that file's xmlx, but only non-baseline files add
            // to the pool; the baseline items already lead it.
            foreach (var file in FbfxdFilesJiaZaiCz)
            {
                #region 把项目文件添加到GJSXFbfx
                var list1 = GetGcList(file).ToList();
                list1.ForEach(h => h.Xmlx = file.xmlx);
                if (file.xmlx == "name")
                    continue;
                ListXmWdwgc.AddRange(list1);
                #endregion

            }

            //去重,
            var wgcMergedlistshow = (from p in ListXmWdwgc
                                     let modelToGroupBy = new
                                     {
                                         Mc1 = GetXmMc(p),
                                         p.Mc,
                                         p.Lb
                                     }
                                     group p by modelToGroupBy into g
                                     select g.ElementAt(0)).ToList();


            // The grouping above keeps the first item per (parent name, name, level). Because
            // baseline items lead the pool, any key the baseline has resolves to a baseline item,
            // and Except drops those. Example: the baseline has A and B, file 2 has A, B and C,
            // and file 3 has C and D; the survivors are file 2's C and file 3's D.
            var listAllwdwc = wgcMergedlistshow.Except(ListFbfxAll).ToList();

            // New level-1 and level-2 items are appended to the end of the merged list; only new
            // level-3 items go on to be placed.
            listAllwdwc.ForEach(p => p.BzTemp = "");
            ListFbfxAll.AddRange(listAllwdwc.Where(h => h.Lb != 3));
            listAllwdwc.RemoveAll(p => p.Lb != 3);
            // Link, split and indent markers are reset on every pooled item before placement sets
            // them again.
            ListXmWdwgc.ForEach(h => h.PpInfo = "");
            ListXmWdwgc.ForEach(h => h.SpitFlag = "");
            ListXmWdwgc.ForEach(h => h.LevelShow = "");

            //遍历新增加的工程子目,寻找插入点
            foreach (var item in listAllwdwc)
            {
                // The link is read from the item's user data, where AddCzDwgcBase stores a
                // target's parent-and-item name.
                item.PpInfo = item.GetValue(GuidList.UserData_PpXX, GuidList.UserData_PpXXtype);

                if (!string.IsNullOrEmpty(item.PpInfo))
                {
                    // LastOrDefault matters here. Once one linked item is inserted it carries the
                    // same PpInfo, so the next item with that link matches it and lands after it,
                    // keeping linked items in pool order beneath the target.
                    var zjc_item1 = ListFbfxAll.LastOrDefault(h =>
                    (h.Lb == 3) &&
                    (GcFuctionHelper.GetParentAndItemName(h) == item.PpInfo || h.PpInfo == item.PpInfo));

                    if (zjc_item1 != null)
                    {
                        // A baseline item that receives linked items becomes a split row, with
                        // SpitFlag "#002" and LevelShow "2".
                        if (zjc_item1.BzTemp == "不存在")
                        {
                            zjc_item1.SpitFlag = "#002";
                            zjc_item1.LevelShow = "2";
                        }
                        // LevelShow marks a child of a split row; such rows go one tree level
                        // deeper and are numbered beneath the split.
                        item.LevelShow = "2";
                        ListFbfxAll.Insert(ListFbfxAll.IndexOf(zjc_item1) + 1, item);//定额所在行的下一行
                        continue;
                    }
                }
                // Clearing PpInfo keeps later items from matching this unplaced item by link.
                item.PpInfo = "";//表示未找到；
                //插不到工程对比根据对应规则插入到对应分部名称之后
                ZaoJia_Property firstDx = ListFbfxAll.FirstOrDefault(h => h.Lb == 2 && h.Mc == GetXmMc(item));
                if (firstDx != null)
                {
                    ZaoJia_Property endOneDx = ListFbfxAll.FirstOrDefault(h => ListFbfxAll.IndexOf(h) > ListFbfxAll.IndexOf(firstDx) && h.Lb <= 2);
                    if (endOneDx != null)
                    {
                        ListFbfxAll.Insert(ListFbfxAll.IndexOf(endOneDx), item);
                    }
                    else
                    {
                        ListFbfxAll.Add(item);
                    }
                }
                else
                    ListFbfxAll.Add(item);

            }
            //查找单位工程对比单位工程
            ZaoJia_Property gcClassdwgcSelected = null;

            // The selected unit project is matched either by Equals or by the document's
            // CheckDwgcPp; the first level-3 hit gets the marker and highlight during the fill.
            if (this.m_frmdocument.m_dwgcCz != null)
            {
                gcClassdwgcSelected = ListFbfxAll.FirstOrDefault(h =>
                    h.Lb == 3 && ((this.m_frmdocument.m_dwgcCz).Equals(h) || this.m_frmdocument.CheckDwgcPp(h, this.m_frmdocument.m_dwgcCz)));

                m_firstdwgcShow_Cz = gcClassdwgcSelected;
            }
            //寻找符合条件的数据
            this.ListDwgcShowAll = ListFbfxAll.ToList();

            // Each split row gets a new level-3 row inserted before it, which takes over the flag
            // and shares its DicProperty. The original loses SpitFlag, so afterwards only these
            // summary rows carry it. Example: [S, X(split), c1, c2] becomes [S, sum, X, c1, c2].
            var allgcshowdx1 = ListFbfxAll.Where(p => p.Lb == 3 && !string.IsNullOrEmpty(p.SpitFlag)).ToList();
            //拆分行前插入合计行
            foreach (ZaoJia_Property item in allgcshowdx1)
            {
                ZaoJia_Property item2 = new ZaoJia_Property();
                item2.Lb = 3;
                item2.DicProperty = item.DicProperty;
                item2.SpitFlag = item.SpitFlag;
                item.SpitFlag = "";
                ListFbfxAll.Insert(ListFbfxAll.IndexOf(item), item2);
            }

            #region  刷新所有文件的数据
            // ListTemp is the same list object as ListFbfxAll, not a copy.
            var ListTemp = new List<ZaoJia_Property>();
            ListTemp = ListFbfxAll;
            // Each file gets a fresh working copy of its items. Matches are removed from it while
            // rows are filled, and whatever remains is listed afterwards as unmatched.
            foreach (fileinfo item in FbfxdFilesJiaZaiCz)
            {
                item.Dwgc_List = GetGcList(item);
            }

            #endregion


            // This is the reference file's column suffix; its zzj column is the base for every
            // difference and rate.
            var tIndex = FbfxdFilesJiaZaiCz.IndexOf(FbfxdFilesJiaZaiCz.FirstOrDefault(p => p.xmcz)) + 1;
            iTIndexFirstCz = tIndex;//传入FbfxShow ，进行插入行计数
            // The reference file comes first, then every file not flagged xmcz, so reference
            // values are in a row before other files read them.
            var filedatas = new List<fileinfo>();
            filedatas.Add(filefirsty);
            filedatas.AddRange(FbfxdFilesJiaZaiCz.Where(p => p.xmcz == false).ToList());

            int tIndex2 = 0;

            fg.Tree.Indent = 13;//缩进数值为层级数值*Indent+一个Indent

            // Tree lines and indentation are drawn in the mc column.
            fg.Tree.Column = fg.Cols["mc"].Index;


            foreach (ZaoJia_Property canZhao in ListTemp)
            {

                // Items with an empty name get no row.
                if (canZhao.Mc == "")
                    continue;
                #region 建立清单树:大项行
                // Each display item starts at iIndex, which always points at the next free row
                // during the fill.
                int rindex = iIndex;
                fg.Rows.Count = iIndex + 1;
                tIndex2++;
                // This sequence number is provisional; the reverse pass clears it and FdMethod
                // writes the hierarchical number.
                fg[rindex, "indexNum"] = tIndex2.ToString();//序号
                fg[rindex, "mc"] = canZhao.Mc;//名称
                // hidProperty holds the item object. Later passes tell item rows from extra value
                // rows by whether this cell is null.
                fg[rindex, "hidProperty"] = canZhao;

                fg.Rows[iIndex].IsNode = true;
                // Tree level is Lb - 1 (1 → 0, 2 → 1, 3 → 2), and 3 for any row with LevelShow.
                fg.Rows[iIndex].Node.Level = canZhao.Lb - 1;
                if (!string.IsNullOrEmpty(canZhao.LevelShow))
                {
                    fg.Rows[rindex].Node.Level = 3;
                }
                if (canZhao.Lb == 1)
                {
                    fg.Rows[rindex].StyleNew.BackColor =
                        GlobalZaoJia.gSet.UserDef.Colors.ColorXm;
                }
                if (canZhao.Lb == 2)
                {
                    fg.Rows[rindex].StyleNew.BackColor =
                        GlobalZaoJia.gSet.UserDef.Colors.ColorDx;
                }
                // Row of the selected unit project: it gets the marker in column 0 and the ColorL3
                // background.
                if (gcClassdwgcSelected != null && gcClassdwgcSelected.Equals(canZhao))
                {
                    fg[rindex, 0] = ssgcdbgGUID;
                    fg.Rows[rindex].StyleNew.BackColor = GlobalZaoJia.gSet.UserDef.Colors.ColorL3;
                }
                // Summary rows get only the flag here; their per-file values are summed from the
                // rows below them in the reverse pass.
                if (!string.IsNullOrEmpty(canZhao.SpitFlag))
                {
                    fg[rindex, "flag"] = "#002";
                    iIndex = iIndex + 1;
                    continue;//下一个清单项
                }
                #endregion
                #region 对应每个子目
                foreach (fileinfo fileinfo in filedatas)
                {

                    var tindex = FbfxdFilesJiaZaiCz.IndexOf(fileinfo) + 1;
                    string str_tindex = tindex.ToString();

                    // Matching uses the same (parent name, name, level) key as the merge. Removing
                    // matches from Dwgc_List means a file item is used by its first matching
                    // display row and is not listed again as unmatched.
                    var listfFind = fileinfo.Dwgc_List.Where(p => GetXmMc(p) == GetXmMc(canZhao) && p.Mc == canZhao.Mc && p.Lb == canZhao.Lb).ToList();
                    fileinfo.Dwgc_List.RemoveAll(p => listfFind.Contains(p));
                    int irow = rindex;

                    // Flag rule: a baseline row records each file that lacks it, and a
                    // non-baseline row records each file that has it, each as the bracketed text
                    // from GetAddDeleteFlag.
                    if (canZhao.BzTemp == "不存在")
                    {
                        if (listfFind.Count == 0)
                        {
                            var addordelete = GetAddDeleteFlag(fileinfo.xmlx);
                            if (!string.IsNullOrEmpty(addordelete))
                            {
                                fg[irow, "flag"] += "[" + addordelete + "]";
                            }
                        }
                    }
                    else
                    {
                        if (listfFind.Count > 0)
                        {
                            var addordelete = GetAddDeleteFlag(fileinfo.xmlx);
                            if (!string.IsNullOrEmpty(addordelete))
                            {
                                fg[irow, "flag"] += "[" + addordelete + "]";
                            }
                        }
                    }

                    // With no match in this file, the reference shows zero change, and any other
                    // file shows the whole reference value as removed; for example, a reference of
                    // 300 gives _zzj -300.
                    if (listfFind.Count == 0)//如果找不到定额数据
                    {
                        if (fileinfo.xmcz)
                        {
                            fg[irow, "_zzj" + str_tindex] = 0;
                            fg[irow, "_bh" + str_tindex] = 0;
                        }
                        else
                        {
                            decimal oldValue = 0M;
                            if (fg[irow, "zzj" + tIndex] != null)
                                oldValue = fg[irow, "zzj" + tIndex].ToString().StringToDecimal();
                            fg[irow, "_zzj" + str_tindex] = -oldValue;
                            fg[irow, "_bh" + str_tindex] = -NQS(oldValue);
                        }
                        SetStyleOneRowCol(irow, str_tindex, BLACK_ITALIC, NORMAL, BLACK_RED);

                        // The empty slot still advances one row, so it counts toward the rows used
                        // by this item.
                        irow += 1;//跳到下一行
                    }

                    // Each match takes one row, starting at the item row. A second match of the
                    // same key spills onto following rows, which have no hidProperty and are made
                    // tree nodes at the match's level.
                    foreach (ZaoJia_Property item2 in listfFind)
                    {
                        if (irow >= fg.Rows.Count)
                            fg.Rows.Add();
                        ZaoJia_Property model = fg[irow, "hidProperty"] as ZaoJia_Property;
                        if (model == null)
                        {
                            fg.Rows[irow].IsNode = true;
                            fg.Rows[irow].Node.Level = item2.Lb - 1;
                        }

                        fg[irow, "zzj" + str_tindex] = item2.Zzj;

                        // The difference is taken against the reference column in the same row;
                        // with no reference value it is the file's own value. Example: reference
                        // 200 and this file 250 give _zzj 50 and _bh Math.Round(50 / 200, 4) =
                        // 0.25. For the reference file itself the difference is 0.
                        if (fg[irow, "zzj" + tIndex] == null)
                            fg[irow, "_zzj" + str_tindex] = item2.Zzj;//偏差值
                        else
                            fg[irow, "_zzj" + str_tindex] = (decimal)fg[irow, "zzj" + str_tindex] - (decimal)fg[irow, "zzj" + tIndex];//偏差值

                        // A missing or zero base skips the division, and the rate comes from NQS
                        // applied to the difference.
                        if (fg[irow, "zzj" + tIndex] == null || (decimal)fg[irow, "zzj" + tIndex] == 0)
                        {
                            fg[irow, "_bh" + str_tindex] = NQS((decimal)fg[irow, "_zzj" + str_tindex]);
                        }
                        else
                        {
                            fg[irow, "_bh" + str_tindex] = Math.Round(((decimal)fg[irow, "_zzj" + str_tindex] / (decimal)fg[irow, "zzj" + tIndex]), 4);
                        }

                        SetStyleOneRowCol(irow, str_tindex, BLACK_ITALIC, NORMAL, BLACK_RED);
                        irow++;
                    }
                    // iIndex moves past the deepest row any file used for this item, and by at
                    // least one row. When a later file ends exactly on iIndex, one more row is
                    // reserved; for example, two files with one match each leave iIndex at rindex
                    // + 2.
                    if (irow > iIndex)
                    {
                        iIndex = irow;

                    }
                    else if (irow == iIndex)
                    {
                        iIndex = iIndex + 1;
                    }

                }

                #endregion
            }
            // Unmatched leftovers of each non-reference file are written from the first free row,
            // with every file starting at the same row so their columns run side by side. These
            // rows have no item, and _zzj equals the value itself.
            foreach (fileinfo item in FbfxdFilesJiaZaiCz)
            {
                if (!item.xmcz)
                {
                    var tindex = FbfxdFilesJiaZaiCz.IndexOf(item) + 1;
                    string str_tindex = tindex.ToString();
                    int rIndex = iIndex;
                    foreach (ZaoJia_Property item2 in item.Dwgc_List)
                    {
                        if (rIndex >= fg.Rows.Count)
                            fg.Rows.Count = rIndex + 1;
                        fg[rIndex, "zzj" + str_tindex] = item2.Zzj;
                        fg[rIndex, "_zzj" + str_tindex] = item2.Zzj; //偏差值
                        fg[rIndex, "_bh" + str_tindex] = NQS(item2.Zzj);//变化率 
                        SetStyleOneRowCol(rIndex, str_tindex, BLACK_ITALIC, NORMAL, BLACK_RED);
                        rIndex++;
                    }
                }

            }
            // Header rows 1–4 whose hzzz text contains "|" are rewritten by OperateView, with the
            // reference file's xmlx prefixed.
            for (int i = 1; i < iCount; i++)
            {
                if (fg[i, "hzzz"] != null)
                {
                    if (fg[i, "hzzz"].ToString().Contains("|"))
                    {
                        fg[i, "hzzz"] = OperateView.GetJdAutoRowsStr(filefirsty.xmlx + fg[i, "hzzz"]);
                    }
                }
            }
            //汇总列取参照文件的数值
            for (int r = iCount; r < fg.Rows.Count; r++)
            {
                // The total column mirrors the reference value on every data row; later passes
                // compare the other files against hzzz.
                fg[r, "hzzz"] = fg[r, "zzj" + tIndex];
                if (fg[r, "flag"] != null)//如果是文本，去除空白符号 
                    fg[r, "flag"] = fg[r, "flag"].ToString().Trim();
            }


            #region 反向统计
            // The reverse pass fills the split summary rows from the rows below them, and collects
            // every item row above level 1 for numbering.
            int fsdRowIndex = 0;
            List<C1.Win.C1FlexGrid.Row> TempRow = new List<C1.Win.C1FlexGrid.Row>();
            for (int i = iCount; i < fg.Rows.Count; i++)
            {
                ZaoJia_Property model = fg.Rows[i]["hidProperty"] as ZaoJia_Property;//大项或者定额行
                // Fill-time numbers are cleared; only rows later passed to FdMethod get a new one.
                fg.Rows[i]["indexNum"] = "";
                // At this point only summary rows still carry SpitFlag.
                if (model != null && model.Lb == 3 && !string.IsNullOrEmpty(model.SpitFlag))
                {
                    fsdRowIndex = i;
                    //加载每个文件
                    foreach (fileinfo item4 in filedatas)
                    {

                        var tindex = FbfxdFilesJiaZaiCz.IndexOf(item4) + 1;
                        string str_tindex = tindex.ToString();

                        decimal sum = 0;

                        // Sums this file's zzj over the LevelShow rows directly below; for
                        // example, 100 and 50 give 150.
                        sum = Calculators_Files(i, str_tindex);

                        if (item4.xmcz)
                        {
                            // The reference value and hzzz are written only when there is
                            // something to show (an existing cell or a non-zero sum), so empty
                            // summary cells stay empty.
                            if (fg[fsdRowIndex, "zzj" + str_tindex] != null || sum != 0)
                            {
                                fg[fsdRowIndex, "zzj" + str_tindex] = sum;
                                fg[fsdRowIndex, "hzzz"] = sum;
                            }
                            fg[fsdRowIndex, "_zzj" + str_tindex] = 0;
                            fg[fsdRowIndex, "_bh" + str_tindex] = 0;
                        }
                        else
                        {
                            // Other files compare with hzzz, which holds the reference sum at this
                            // point; for example, a reference of 150 and this file's 180 give _zzj
                            // 30 and _bh 0.2.
                            if (fg[fsdRowIndex, "zzj" + str_tindex] != null || sum != 0)
                                fg[fsdRowIndex, "zzj" + str_tindex] = sum;

                            decimal allold = 0M;
                            decimal cz = 0M;
                            if (fg[fsdRowIndex, "hzzz"] != null)
                            {
                                allold = fg[fsdRowIndex, "hzzz"].ToString().StringToDecimal();
                            }
                            cz = sum;
                            fg[fsdRowIndex, "_zzj" + str_tindex] = (cz - allold);
                            fg[fsdRowIndex, "_bh" + str_tindex] = allold != 0 ? Math.Round((cz - allold) / allold, 4) : NQS(cz - allold);
                        }
                        SetStyleOneRowCol(fsdRowIndex, str_tindex, BLACK_ITALIC, NORMAL, BLACK_RED);

                    }
                }


                // Only rows with an item above level 1 are numbered; level-1 rows and rows without
                // an item stay blank.
                if (model != null && model.Lb > 1)
                {
                    TempRow.Add(fg.Rows[i]);
                }

            }
            // FdMethod walks these rows in grid order, so the order of collection matters.
            FdMethod(TempRow);
            #endregion
            #region 正向统计
            // The forward pass makes every level-1 and level-2 row total the rows beneath it, file
            // by file, after the summary rows were filled above.
            for (int i = iCount; i < fg.Rows.Count; i++)
            {
                ZaoJia_Property model = fg.Rows[i]["hidProperty"] as ZaoJia_Property;
                if (model != null && model.Lb != 3)
                {
                    fsdRowIndex = i;
                    //加载每个文件
                    foreach (fileinfo item4 in filedatas)
                    {
                        var tindex = FbfxdFilesJiaZaiCz.IndexOf(item4) + 1;
                        string str_tindex = tindex.ToString();

                        // Calculators counts summary rows and plain level-3 rows but skips
                        // LevelShow rows, so a split group is counted once through its summary
                        // rather than again through its members.
                        decimal retSum = Calculators(model, i, str_tindex);

                        if (item4.xmcz)
                        {
                            // The reference runs first and stores its total in hzzz, which the
                            // other files in the same row read as their base.
                            fg[fsdRowIndex, "zzj" + str_tindex] = retSum;
                            fg[fsdRowIndex, "_zzj" + str_tindex] = 0;
                            fg[fsdRowIndex, "_bh" + str_tindex] = 0;
                            fg[fsdRowIndex, "hzzz"] = retSum;
                        }
                        else
                        {
                            // The cast expects hzzz to hold the decimal the reference file just
                            // wrote. Example: a section reference total of 1000 and this file's
                            // 1100 give _zzj 100 and _bh 0.1.
                            decimal addedOne = (decimal)fg[fsdRowIndex, "hzzz"];
                            decimal addedTwo = retSum;
                            fg[fsdRowIndex, "zzj" + str_tindex] = retSum; fg[fsdRowIndex, "_zzj" + str_tindex] = addedTwo - addedOne;
                            fg[fsdRowIndex, "_bh" + str_tindex] = addedOne != 0 ? Math.Round((addedTwo - addedOne) / addedOne, 4) : NQS(addedTwo - addedOne);
                        }
                        SetStyleOneRowCol(fsdRowIndex, str_tindex, BLACK_ITALIC, NORMAL, BLACK_RED);
                    }
                }

            }
            #endregion

            #region 合计行分摊下来的空白项
            // Members of split groups show blanks instead of zero differences or rates.
            for (int i = iCount; i < fg.Rows.Count; i++)
            {
                ZaoJia_Property model = fg.Rows[i]["hidProperty"] as ZaoJia_Property;
                if (model != null && model.Lb == 3 && !string.IsNullOrEmpty(model.LevelShow))
                {
                    fsdRowIndex = i;
                    //加载每个文件
                    foreach (fileinfo item4 in filedatas)
                    {
                        var tindex = FbfxdFilesJiaZaiCz.IndexOf(item4) + 1;
                        string str_tindex = tindex.ToString();

                        if (fg[fsdRowIndex, "_zzj" + str_tindex] == null || fg[fsdRowIndex, "_zzj" + str_tindex].ToString().StringToDecimal() == 0)
                        {
                            fg[fsdRowIndex, "_zzj" + str_tindex] = "";
                        }
                        if (fg[fsdRowIndex, "_bh" + str_tindex] == null || fg[fsdRowIndex, "_bh" + str_tindex].ToString().StringToDecimal() == 0)//变化率为0的时候
                        {
                            fg[fsdRowIndex, "_bh" + str_tindex] = "";
                        }
                    }
                }

            }
            #endregion

            // From the bottom up, any row whose columns 1 onward are all null or empty is removed;
            // walking upward keeps the indexes of rows still to be checked valid. This drops spare
            // rows reserved during the fill.
            for (int i = fg.Rows.Count - 1; i >= iCount; i--)
            {
                // The scan stops at the first non-empty cell; a row is removed only when the last
                // column is reached with every cell still empty.
                for (int j = 1; j < fg.Cols.Count; j++)
                {
                    if (fg[i, j] == null || string.IsNullOrEmpty(fg[i, j].ToString()))
                    {
                        if (j == fg.Cols.Count - 1)//最后一个
                            fg.Rows.Remove(i);//去除不需要的行
                    }
                    else
                    {
                        break;
                    }
                }
            }
            //清单索引更新
            OperateView.UpdateColsIndex(fg);
            // Row heights are refitted as in the resize handler, then the repaint lets
            // fg_OnDrawCell renumber column 0.
            FlexGridExtension.AutoSizeRows(fg, fg.Rows.Frozen + 1, 1, fg.Rows.Count - 1, fg.Cols.Count - 1, C1.Win.C1FlexGrid.AutoSizeFlags.IgnoreHidden, 5);
            fg.Refresh();
            // Reached only after a full build.
            dwgcdbg = true;

        }
        /// <summary>
        /// 作用:统计文件每行合计值
        /// </summary>
        /// <param name="i"></param>
        /// <param name="str_tindex"></param>
        /// <returns></returns>
        private decimal Calculators_Files(int i, string str_tindex)
        {
            // Scans down from summary row i. It stops at the first item row that is not level 3 or
            // has no LevelShow, skips rows with no item, and adds this file's zzj from each
            // LevelShow row. The former split row itself has LevelShow "2", so it is summed
            // together with its linked items.
            decimal sum = 0M;
            for (int j = i + 1; j < fg.Rows.Count; j++)
            {
                ZaoJia_Property model6 = fg.Rows[j]["hidProperty"] as ZaoJia_Property;
                if (model6 != null && model6.Lb != 3) break;
                if (model6 != null && string.IsNullOrEmpty(model6.LevelShow)) break;
                if (model6 != null && fg[j, "zzj" + str_tindex] != null && model6.Lb == 3)
                    sum += (decimal)fg[j, "zzj" + str_tindex];
            }
            return sum;
        }
        /// <summary>
        /// 作用:统计每行合计值
        /// </summary>
        /// <param name="model"></param>
        /// <param name="i"></param>
        /// <param name="str_tindex"></param>
        /// <returns></returns>
        private decimal Calculators(ZaoJia_Property model, int i, string str_tindex)
        {
            // Scans down from header row i until an item row at the same or a higher level (Lb <=
            // model.Lb). It adds zzj from rows without an item, including leftover rows inside the
            // range, and from level-3 rows without LevelShow. Level-2 rows inside a level-1 range
            // add nothing themselves, since their level-3 rows are already counted.
            decimal retSum = 0M;
            for (int j = i + 1; j < fg.Rows.Count; j++)
            {
                ZaoJia_Property model1 = fg.Rows[j]["hidProperty"] as ZaoJia_Property;
                if (model1 != null && model1.Lb <= model.Lb)
                {
                    break;
                }
                if (model1 == null && fg[j, "zzj" + str_tindex] != null)
                {
                    retSum += (decimal)fg[j, "zzj" + str_tindex];
                }
                if (model1 != null && fg[j, "zzj" + str_tindex] != null && model1.Lb == 3 && string.IsNullOrEmpty(model1.LevelShow))
                    retSum += (decimal)fg[j, "zzj" + str_tindex];
            }
            return retSum;
        }

        /// <summary>
        /// 作用:生成各行序号
        /// </summary>
        /// <param name="data"></param>
        private void FdMethod(List<C1.Win.C1FlexGrid.Row> data)
        {
            // indexList holds a running counter per tree level; index 0 stays 0 and is filtered
            // out with any other zeros. Worked: a level-2 row gives [0,1] "1", a level-3 row
            // [0,1,1] "1.1", another "1.2", a LevelShow row "1.2.1", and the next level-2 row is
            // trimmed to [0,1] and bumped to "2".
            List<int> indexList = new List<int>() { 0 };
            int beforelb = 0;
            try
            {
                foreach (C1.Win.C1FlexGrid.Row from in data)

                {
                    var fbf = (from["hidProperty"] as ZaoJia_Property);

                    int indexlb = fbf.Lb - 1;
                    if (!string.IsNullOrEmpty(fbf.LevelShow))
                    {
                        indexlb = 3;
                    }
                    // A step deeper adds only one counter. After a jump of two levels the list is
                    // one entry short, so the next increment at that level throws and every row is
                    // renumbered in the catch.
                    if (indexlb > beforelb)
                    {
                        indexList.Add(1);
                    }
                    else if (indexlb < beforelb)
                    {
                        indexList = indexList.Take(indexlb + 1).ToList();
                        indexList[indexlb] += 1;
                    }
                    else
                    {
                        indexList[indexlb] += 1;
                    }
                    beforelb = indexlb;
                    from["indexNum"] = String.Join(".", indexList.Where(p => p != 0));
                }
            }
            catch
            {
                // Fallback numbering over all rows: plain level-3 rows count 1, 2, 3; LevelShow
                // rows count within the last of them as 2.1, 2.2; other rows get no number.
                int indexbig = 0;
                int indexsm = 0;
                foreach (C1.Win.C1FlexGrid.Row r in data)
                {
                    ZaoJia_Property model = r["hidProperty"] as ZaoJia_Property;
                    if (model.Lb == 3)
                    {
                        if (!string.IsNullOrEmpty(model.LevelShow))
                        {
                            indexsm++;
                            r["indexNum"] = indexbig + "." + indexsm;
                            continue;
                        }
                        else
                        {
                            indexsm = 0;
                            indexbig++;
                            r["indexNum"] = indexbig;
                        }

                    }
                    else
                    {
                        r["indexNum"] = "";
                    }
                }
            }

        }
        /// <summary>
        ///  变化率数值处理
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        private decimal NQS(decimal d)
        {
            // Used wherever a rate has no usable base; the value comes from
            // OperateView.GetPclZero.
            return OperateView.GetPclZero(d);
        }
        /// <summary>
        /// 作用:绑定单元格样式
        /// </summary>
        /// <param name="irow"></param>
        /// <param name="tindex_str"></param>
        /// <param name="_black_italic"></param>
        /// <param name="_normal"></param>
        /// <param name="_black_red"></param>
        private void SetStyleOneRowCol(int irow, string tindex_str, C1.Win.C1FlexGrid.CellStyle _black_italic, C1.Win.C1FlexGrid.CellStyle _normal, C1.Win.C1FlexGrid.CellStyle _black_red)
        {
            // Styles this file's cells in row irow from the three styles; the choice among them is
            // made in OperateView.
            OperateView.SetStyleOneRowCol(fg, irow, tindex_str, _black_italic, _normal, _black_red);
            return;
        }
        /// <summary>
        /// 保存EXCEL
        /// </summary>
        /// <param name="filepathname">文件全路径名</param>
        /// <returns></returns>
        public bool SavetoExcel(string filepathname)
        {
            // Exports the grid as currently shown and returns OperateView's result.
            return OperateView.SavetoExcel(fg, filepathname);
        }
        #endregion
        /// <summary>
        /// 作用:快捷键处理
        /// </summary>
        private void fg_KeyDown(object sender, KeyEventArgs e)
        {
            // F1–F5 run the same commands as the context menu; Alt with 0–3 expands tree levels
            // and marks the key handled.
            Keys key = e.KeyCode;
            if (key == Keys.F1)
            {
                LocateDwgc();
            }
            if (key == Keys.F2)
            {
                LocateXmFile();
            }
            if (key == Keys.F3)
            {
                SelectCompareDwgc();
            }
            if (key == Keys.F4)
            {
                ClearCompareDwgc();
            }
            if (key == Keys.F5)
            {
                RefreshXmbjdwgcInfo();
            }
            if (e.Alt)
            {
                switch (e.KeyCode)
                {
                    case Keys.D0:
                        ExpandTreeLevel(0);
                        e.Handled = true;
                        break;
                    case Keys.D1:
                        ExpandTreeLevel(1);
                        e.Handled = true;
                        break;
                    case Keys.D2:
                        ExpandTreeLevel(2);
                        e.Handled = true;
                        break;
                    case Keys.D3:
                        ExpandTreeLevel(3);
                        e.Handled = true;
                        break;
                }
            }
        }
        /// <summary>
        /// 切换主界面定位单位工程
        /// </summary>
        private void LocateDwgc()
        {


            // Row 0 is the top header row; there is nothing to locate there.
            if (fg.Row < 1)
                return;
            ZaoJia_Property dwgc = fg.Rows[fg.Row]["hidProperty"] as ZaoJia_Property;
            // Only level-3 item rows can be located; rows without an item are refused too.
            if (dwgc == null || dwgc.Lb != 3)
            {
                MessageBox.Show(this, "请选择单位工程行", "友情提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // After a build, summary rows are the only rows still carrying SpitFlag.
            if (!string.IsNullOrEmpty(dwgc.SpitFlag))
            {
                MessageBox.Show(this, "拆分键行定位定额界面!", "友情提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (MessageBox.Show("定位主界面工程：" + dwgc.Mc + "？", "友情提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                return;
            // The document performs the switch; this control is not rebuilt.
            m_frmdocument.QieHuanCzDwgc(dwgc);

        }
        /// <summary>
        /// 切换主界面定位项目和做法书
        /// </summary>
        private void LocateXmFile()
        {

            if (fg.Col < 1)
                return;
            // The file is taken from the current column's name: its last character, read as a
            // number, is the file's 1-based position, so zzj3 and _zzj3 both select the third
            // file.
            string ptMCddss = fg.Cols[fg.Col].Name;
            if (ptMCddss.EndsWith("_bh"))
            {
                MessageBox.Show(this, "不支持变化率列!", "友情提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            int tdindex = ptMCddss.Right(1).StringToInt();
            if (tdindex > 0)
            {
                if (tdindex > FbfxdFilesJiaZaiCz.Count)
                    return;
                fileinfo fileinfo = FbfxdFilesJiaZaiCz[tdindex - 1];
                if (MessageBox.Show("定位到单位工程界面项目：" + fileinfo.xmlx + "？", "友情提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;
                // The chosen file's project becomes the only one flagged, and then the document
                // refreshes.
                FbfxdFilesJiaZaiCz.ForEach(p => p.xmproda.xmcz = false);
                fileinfo.xmproda.xmcz = true;
                m_frmdocument.RefreshXmInfo();
            }
        }
        /// <summary>
        /// 菜单:切换主界面定位单位工程
        /// </summary>
        private void toolmoveToDwgc_Click(object sender, EventArgs e)
        {
            LocateDwgc();
        }
        /// <summary>
        /// 菜单:切换主界面定位项目和做法书
        /// </summary>
        private void toolmoveToDefin_Click(object sender, EventArgs e)
        {
            LocateXmFile();
        }
        /// <summary>
        /// 右键选中鼠标所在单元格
        /// </summary>
        public void fg_MouseUp(object sender, MouseEventArgs e)
        {
            // A right-click moves the cursor to the clicked cell so context-menu commands act on
            // it. A multi-row selection is left intact, so AddCzDwgcBase can still apply to all
            // selected rows.
            if (e.Button == MouseButtons.Right)
            {
                C1.Win.C1FlexGrid.C1FlexGrid grid = sender as C1.Win.C1FlexGrid.C1FlexGrid;
                if (grid.MouseRow < 1)
                    return;
                if (grid.MouseRow > 0 && grid.Rows.Selected.Count <= 1)
                {
                    grid.Row = grid.MouseRow;
                    grid.Col = grid.MouseCol;
                }
            }
        }
        /// <summary>
        /// 菜单:选择工程对比
        /// </summary>
        private void toolAddXmdwgcSgbz_Click(object sender, EventArgs e)
        {
            SelectCompareDwgc();
        }
        /// <summary>
        /// 选择工程对比
        /// </summary>
        private void SelectCompareDwgc()
        {
            // The picker lists the baseline file's items.
            fileinfo fileinfo = FbfxdFilesJiaZaiCz.FirstOrDefault(p => p.xmlx == "name");

            if (fileinfo != null)
            {

                ZaoJia_Property dwgc = null;
                using (GcSelectForm frmxzdwgc = new GcSelectForm(fileinfo.xmproda, 1))
                {
                    frmxzdwgc.Owner = this.m_frmdocument.main;
                    frmxzdwgc.ShowDialog();
                    // Cancelling leaves strGcGuid empty.
                    if (string.IsNullOrEmpty(frmxzdwgc.strGcGuid))
                        return;

                    dwgc = fileinfo.xmproda.gGcList.FirstOrDefault(h => h.GcGuid == frmxzdwgc.strGcGuid);
                    if (dwgc == null)
                        return;

                    // Links every selected row to the picked item; the grid changes only after a
                    // rebuild, either here or by a later refresh.
                    AddCzDwgcBase(dwgc, 1);
                    if (frmxzdwgc.chkRefreshReport.Checked)
                    {
                        RefreshXmbjdwgcInfo();
                    }
                }
            }
        }


        /// <summary>
        /// 添加单位工程
        /// </summary>
        /// <param name="dwgc">单位工程</param>
        /// <param name="alltype">1 设置对比 2清除对比</param>
        private void AddCzDwgcBase(ZaoJia_Property dwgc = null, int alltype = 1)
        {
            // Works on the items of the selected rows, keeping only level-3 ones.
            List<ZaoJia_Property> canzhaolist = GetSelectDxRowProperty().Cast<ZaoJia_Property>().Where(p => p != null && p.Lb == 3).ToList();

            foreach (ZaoJia_Property canZhao in canzhaolist)
            {
                //清单指定的行不更改
                if (!string.IsNullOrEmpty(canZhao.SpitFlag))
                {
                    continue;
                }
                // Baseline rows are never linked, but clearing (type 2) still applies to them.
                if (alltype == 1 && canZhao.BzTemp == "不存在")
                {
                    continue;
                }
                // The link is stored in user data as the target's parent-and-item name; inithgcz
                // reads it back to place the item under its target.
                canZhao.SetValue(GuidList.UserData_PpXX, GuidList.UserData_PpXXtype, alltype == 1 ? GcFuctionHelper.GetParentAndItemName(dwgc) : "");
            }
        }

        private List<ZaoJia_Property> GetSelectDxRowProperty()
        {

            List<ZaoJia_Property> rets = new List<ZaoJia_Property>();
            // Row 0 is skipped; rows without an item add null, which the caller filters out.
            for (int i = 0; i < fg.Rows.Selected.Count; i++)
            {
                if (fg.Rows.Selected[i].Index == 0)
                    continue;
                rets.Add((fg.Rows[fg.Rows.Selected[i].Index]["hidProperty"] as ZaoJia_Property));
            }
            return rets;
        }
        /// <summary>
        /// 菜单:清除对比单位工程
        /// </summary>
        private void toolClearCompare_Click(object sender, EventArgs e)
        {
            ClearCompareDwgc();
        }
        /// <summary>
        /// 清除对比单位工程
        /// </summary>
        private void ClearCompareDwgc()
        {
            // After confirmation, the links of all selected level-3 rows are cleared and the grid
            // is rebuilt.
            if (MessageBox.Show("将对比数据重新对比？", "友情提示", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }
            AddCzDwgcBase(null, 2);
            RefreshXmbjdwgcInfo();
        }
        /// <summary>
        /// 刷新工程项目
        /// </summary>
        private void RefreshXmbjdwgcInfo()
        {
            // Rebuild first so iTIndexFirstCz holds the current reference position, then reapply
            // the stored visibility list.
            inithgcz();
            PdXs(ListisPpshow);
        }
        /// <summary>
        /// 菜单:刷新
        /// </summary>
        private void toolRefresh_Click(object sender, EventArgs e)
        {
            RefreshXmbjdwgcInfo();
        }
        #region 展开统一处理代码
        /// <summary>
        /// 统一展开导航树函数处理
        /// </summary>
        /// <param name="izkflag"></param>
        private void ExpandTreeLevel(int izkflag)
        {
            // Level 0 expands and shows every item row from the first data row on. Any other level
            // expands rows with Lb below it and collapses rows with exactly that Lb, leaving
            // deeper rows as they are. Example: 2 expands level-1 rows and collapses level-2 rows.
            if (izkflag == 0)
            {
                for (int i = fg.Rows.Frozen + 1; i < fg.Rows.Count; i++)
                {
                    ZaoJia_Property canzhao = fg.Rows[i]["hidProperty"] as ZaoJia_Property;
                    if (canzhao != null)
                    {
                        fg.Rows[i].Node.Expanded = true;
                        fg.Rows[i].Visible = true;
                    }
                }
            }
            else
            {
                for (int i = fg.Rows.Frozen + 1; i < fg.Rows.Count; i++)
                {
                    ZaoJia_Property canzhao = fg.Rows[i]["hidProperty"] as ZaoJia_Property;
                    if (canzhao != null)
                    {

                        if (canzhao.Lb < izkflag)
                        {
                            fg.Rows[i].Node.Expanded = true;//层级小于指定层级的都展开
                        }

                        if (canzhao.Lb == izkflag)
                        {
                            fg.Rows[i].Node.Expanded = false;//指定层级收起
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 展开单位工程比较
        /// </summary>
        private void toolShowDwgcbj_Click(object sender, EventArgs e)
        {
            ExpandTreeLevel(1);
        }
        /// <summary>
        /// 展开单位工程
        /// </summary>
        private void toolExpXm_Click(object sender, EventArgs e)
        {
            ExpandTreeLevel(2);
        }
        /// <summary>
        /// 展开子目
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolExpand3_Click(object sender, EventArgs e)
        {
            ExpandTreeLevel(3);
        }
        #endregion
        /// <summary>
        /// 作用:查看工程显示
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolSeeXmInfo_Click(object sender, EventArgs e)
        {
            ShowXmInfo();
        }
        /// <summary>
        /// 作用:查看工程显示
        /// </summary>
        private void ShowXmInfo()
        {
            // Opens a non-modal window on the document's project data, owned by the main form.
            frmSeeXmInfo frm2018XmInfo = new frmSeeXmInfo(m_frmdocument.xmProject_Data);

            frm2018XmInfo.Owner = this.m_frmdocument.main;
            frm2018XmInfo.Show();
        }
        /// <summary>
        /// 展开层次级别
        /// </summary>
        private void toolConCiJiBie_Click(object sender, EventArgs e)
        {
            ExpandTreeLevel(0);
        }
        /// <summary>
        /// 定位差异行
        /// </summary>
        private void toolLocationChayx_Click(object sender, EventArgs e)
        {
            // Every marked row is visited, and the cursor and top row follow each one, so the last
            // marked row ends up current.
            for (int i = fg.Rows.Frozen + 1; i < fg.Rows.Count; i++)
            {
                if (fg.Rows[i][0] != null && fg.Rows[i][0].ToString() == ssgcdbgGUID)
                {
                    fg.Row = i;
                    fg.TopRow = i;
                }
            }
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
        /// Creates fg and the context menu, and wires each menu item, plus the grid's KeyDown and
        /// MouseUp events, to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.fg = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuLocateDwgc = new System.Windows.Forms.ToolStripMenuItem();
            this.separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuLocateXm = new System.Windows.Forms.ToolStripMenuItem();
            this.separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuSelectCompare = new System.Windows.Forms.ToolStripMenuItem();
            this.menuClearCompare = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuExpand = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExpandDwgcbj = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExpandDwgc = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExpandZm = new System.Windows.Forms.ToolStripMenuItem();
            this.menuExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuSeeXmInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.separator5 = new System.Windows.Forms.ToolStripSeparator();
            this.menuLocateChayx = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.fg)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // fg
            // 
            this.fg.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.fg.AutoResize = true;
            this.fg.ContextMenuStrip = this.contextMenuStrip;
            this.fg.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.fg.ImeMode = System.Windows.Forms.ImeMode.Off;
            this.fg.Location = new System.Drawing.Point(0, 0);
            this.fg.Name = "fg";
            this.fg.Rows.DefaultSize = 20;
            this.fg.Size = new System.Drawing.Size(1123, 759);
            this.fg.TabIndex = 0;
            this.fg.KeyDown += new System.Windows.Forms.KeyEventHandler(this.fg_KeyDown);
            this.fg.MouseUp += new System.Windows.Forms.MouseEventHandler(this.fg_MouseUp);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuLocateDwgc,
            this.separator1,
            this.menuLocateXm,
            this.separator2,
            this.menuSelectCompare,
            this.menuClearCompare,
            this.menuRefresh,
            this.separator3,
            this.menuExpand,
            this.separator4,
            this.menuSeeXmInfo,
            this.separator5,
            this.menuLocateChayx});
            this.contextMenuStrip.Name = "contextMenuStrip";
            this.contextMenuStrip.Size = new System.Drawing.Size(242, 264);
            // 
            // menuLocateDwgc
            // 
            this.menuLocateDwgc.Name = "menuLocateDwgc";
            this.menuLocateDwgc.Size = new System.Drawing.Size(241, 26);
            this.menuLocateDwgc.Text = "切换主界面定位单位工程";
            this.menuLocateDwgc.Click += new System.EventHandler(this.toolmoveToDwgc_Click);
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(238, 6);
            // 
            // menuLocateXm
            // 
            this.menuLocateXm.Name = "menuLocateXm";
            this.menuLocateXm.Size = new System.Drawing.Size(241, 26);
            this.menuLocateXm.Text = "切换主界面定位项目和做法书";
            this.menuLocateXm.Click += new System.EventHandler(this.toolmoveToDefin_Click);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            this.separator2.Size = new System.Drawing.Size(238, 6);
            // 
            // menuSelectCompare
            // 
            this.menuSelectCompare.Name = "menuSelectCompare";
            this.menuSelectCompare.Size = new System.Drawing.Size(241, 26);
            this.menuSelectCompare.Text = "选择工程对比";
            this.menuSelectCompare.Click += new System.EventHandler(this.toolAddXmdwgcSgbz_Click);
            // 
            // menuClearCompare
            // 
            this.menuClearCompare.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.ClearCompareImage;
            this.menuClearCompare.Name = "menuClearCompare";
            this.menuClearCompare.Size = new System.Drawing.Size(241, 26);
            this.menuClearCompare.Text = "清除对比单位工程";
            this.menuClearCompare.Click += new System.EventHandler(this.toolClearCompare_Click);
            // 
            // menuRefresh
            // 
            this.menuRefresh.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.RefreshImage;
            this.menuRefresh.Name = "menuRefresh";
            this.menuRefresh.Size = new System.Drawing.Size(241, 26);
            this.menuRefresh.Text = "刷新工程项目";
            this.menuRefresh.Click += new System.EventHandler(this.toolRefresh_Click);
            // 
            // separator3
            // 
            this.separator3.Name = "separator3";
            this.separator3.Size = new System.Drawing.Size(238, 6);
            // 
            // menuExpand
            // 
            this.menuExpand.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuExpandDwgcbj,
            this.menuExpandDwgc,
            this.menuExpandZm,
            this.menuExpandAll});
            this.menuExpand.Name = "menuExpand";
            this.menuExpand.Size = new System.Drawing.Size(241, 26);
            this.menuExpand.Text = "展开";
            // 
            // menuExpandDwgcbj
            // 
            this.menuExpandDwgcbj.Name = "menuExpandDwgcbj";
            this.menuExpandDwgcbj.Size = new System.Drawing.Size(231, 22);
            this.menuExpandDwgcbj.Text = "展开单位工程比较";
            this.menuExpandDwgcbj.Click += new System.EventHandler(this.toolShowDwgcbj_Click);
            // 
            // menuExpandDwgc
            // 
            this.menuExpandDwgc.Name = "menuExpandDwgc";
            this.menuExpandDwgc.Size = new System.Drawing.Size(231, 22);
            this.menuExpandDwgc.Text = "展开单位工程";
            this.menuExpandDwgc.Click += new System.EventHandler(this.toolExpXm_Click);
            // 
            // menuExpandZm
            // 
            this.menuExpandZm.Name = "menuExpandZm";
            this.menuExpandZm.Size = new System.Drawing.Size(231, 22);
            this.menuExpandZm.Text = "展开子目";
            this.menuExpandZm.Click += new System.EventHandler(this.toolExpand3_Click);
            // 
            // menuExpandAll
            // 
            this.menuExpandAll.Name = "menuExpandAll";
            this.menuExpandAll.Size = new System.Drawing.Size(231, 22);
            this.menuExpandAll.Text = "展开层次级别";
            this.menuExpandAll.Click += new System.EventHandler(this.toolConCiJiBie_Click);
            // 
            // separator4
            // 
            this.separator4.Name = "separator4";
            this.separator4.Size = new System.Drawing.Size(238, 6);
            // 
            // menuSeeXmInfo
            // 
            this.menuSeeXmInfo.Name = "menuSeeXmInfo";
            this.menuSeeXmInfo.Size = new System.Drawing.Size(241, 26);
            this.menuSeeXmInfo.Text = "查看工程显示";
            this.menuSeeXmInfo.Click += new System.EventHandler(this.toolSeeXmInfo_Click);
            // 
            // separator5
            // 
            this.separator5.Name = "separator5";
            this.separator5.Size = new System.Drawing.Size(238, 6);
            // 
            // menuLocateChayx
            // 
            this.menuLocateChayx.Name = "menuLocateChayx";
            this.menuLocateChayx.Size = new System.Drawing.Size(241, 26);
            this.menuLocateChayx.Text = "定位差异行";
            this.menuLocateChayx.Click += new System.EventHandler(this.toolLocationChayx_Click);
            // 
            // UnitProjectDetailView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.fg);
            this.Name = "UnitProjectDetailView";
            this.Size = new System.Drawing.Size(1123, 759);
            ((System.ComponentModel.ISupportInitialize)(this.fg)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
