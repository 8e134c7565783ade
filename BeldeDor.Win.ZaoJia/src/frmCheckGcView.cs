/*
 * Finds cost items whose combined unit price differs between items that match on the comparison
 * fields the user ticks, within one project chosen from a comparison set, and shows them in two
 * grids. On Load, CreateParmList builds the filter options; LoadCompareData then copies the
 * level-5 entries of every Lb == 3 sub-project of the current project into YsData, and ReloadData
 * regroups them. The summary grid gvzb shows a tree of project header, category header and items;
 * qdgv lists the same records as a flat detail table. Ticking a checkbox regroups the YsData
 * already loaded, while choosing another project in the combo reloads YsData from that project.
 * Because _parmList is still null while the constructor runs, its first RefreshFilter only builds
 * QdData, and rows appear only after Load.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Common.CalExpression;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJia.OperateViews;
using C1.Win.C1Ribbon;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 一个单位工程审核查看窗口
    /// </summary>
    public partial class frmCheckGcView : C1RibbonForm
    {

        #region 全局变量

        /// <summary>
        /// Current project; ChangeProject replaces it with the entry of ListXmpro whose combo label
        /// matches the selection.
        /// </summary>
        XmProject_Data xm;//工程项目(原始的)
        private XmProject_Data_Compare _xmproCompare;//工程项目（对比工程）

        /// <summary>
        /// 0-合并   1-原始   2-对比
        /// </summary>
        int lx = 2;
        /// <summary>
        /// Set to true here and not changed by any code in this class.
        /// </summary>
        public bool m_BolAllOk = true;//本次操作是否成功

        /// <summary>
        /// Flat copies of every level-5 entry of the current project's sub-projects; ReCalcYsData
        /// reorders this list and SetQdData updates fields on its records.
        /// </summary>
        List<CostRecord> YsData = new List<CostRecord>();
        /// <summary>
        /// One GridItem per record with a differing price, rebuilt by RefreshThisGridViewData each
        /// time the data is regrouped.
        /// </summary>
        List<GridItem> _cxmList_All = new List<GridItem>();
        /// <summary>
        /// Subset of _cxmList_All picked by the current StatusOption, then grouped into
        /// _gridviewRows.
        /// </summary>
        List<GridItem> _cxmList = new List<GridItem>();
        /// <summary>
        /// 窗体GridView的参数列表
        /// </summary>
        List<GridItem> _gridviewRows = new List<GridItem>();

        /// <summary>
        /// 过滤出的对象
        /// </summary>
        List<StatusOption> _parmList = null;
        /// <summary>
        /// 当前选中的过滤选项
        /// </summary>
        StatusOption _curParm;

        /// <summary>
        /// 是否提示
        /// </summary>
        bool _HaveWarning = false;

        /// <summary>
        /// 计算器
        /// </summary>
        Calcengine mEngine = new Calcengine();

        /// <summary>
        /// 切分标记列表
        /// </summary>
        List<bool> _cflist = new List<bool>();

        /// <summary>
        /// 新项目的工程预算数据,如果重新设定数据了,则添加到这里.
        /// </summary>
        Dictionary<string, object> _dicXmDats = new Dictionary<string, object>();

        /// <summary>
        /// 清单表格的数据
        /// </summary>
        List<CostRecord> QdData { get; set; }
        
        #endregion 构造

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="_XmproCompare">对比工程</param>
        /// <param name="_intlx">0-合并   1-原始   2-对比</param>
        /// <param name="_bolTiShi">是否提示</param>
        public frmCheckGcView(XmProject_Data_Compare _XmproCompare, int _intlx,bool _bolTiShi=true)
        {
            InitializeComponent();
            _xmproCompare = _XmproCompare;
            // Starts on the first project; in Load, combo index 0 produces the same label, so the
            // initial selection does not reload anything.
            xm = _xmproCompare.ListXmpro[0];
            lx = _intlx;
            _HaveWarning = _bolTiShi;
            OperateView.SetFormIco(this);
            //设置控件风格
            OperateView.SetFormControlsStyle(this);
            ClsQiTa.SetGridDefault(gvzb, SelectionModeEnum.Row);
            gvzb.AllowEditing = false;
            // Keeps only the header row; data rows are added when the grids are filled.
            gvzb.Rows.Count = 1;
            // Free merging works together with the per-row AllowMerging set after each fill, so
            // header rows whose text repeats across columns merge into one band.
            gvzb.AllowMerging =  AllowMergingEnum.Free;
            ClsQiTa.SetGridDefault(qdgv, SelectionModeEnum.Row);
            qdgv.AllowEditing = false;
            qdgv.Rows.Count = 1;
            _cxmList = new List<GridItem>();
            _cxmList_All = new List<GridItem>();
            YsData = new List<CostRecord>();
            _gridviewRows = new List<GridItem>();
            // Wired to Click, so only user clicks regroup; a WinForms CheckBox toggles Checked
            // before it raises Click, so the handler sees the new state.
            cbFbfx2.Click += new EventHandler(cb_CheckedChanged);
            cbGgxh.Click += new EventHandler(cb_CheckedChanged);
            cbdw.Click += new EventHandler(cb_CheckedChanged);
            cbName.Click += new EventHandler(cb_CheckedChanged);
            cbQdgznr.Click += new EventHandler(cb_CheckedChanged);
            //读取过滤条件并刷新
            RefreshFilter();

            // By now RefreshFilter has run with an empty YsData, so no rows exist yet; StarWidth
            // lets RightZB take the remaining width.
            gvzb.Cols[gvEnumgriDb.NameZB.ToString()].MinWidth = 60;
            gvzb.Cols[gvEnumgriDb.RightZB.ToString()].MinWidth = 60;
            gvzb.Cols[gvEnumgriDb.RightZB.ToString()].StarWidth = "100";

            qdgv.Cols[gvEnumgriDb.NameZB.ToString()].MinWidth = 60;
            qdgv.Cols[gvEnumgriDb.RightZB.ToString()].MinWidth = 60;
            qdgv.Cols[gvEnumgriDb.RightZB.ToString()].StarWidth = "100";
        }

        /// <summary>
        /// 窗体大小改变
        /// </summary>
        void frmCheckGcView_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// 窗体加载
        /// </summary>        
        private void frmCheckGcView_Load(object sender, EventArgs e)
        {
            frmCheckGcView_Resize(null, null);

            // _parmList must exist before LoadCompareData, because SetDataForGridViewZB returns
            // early while it is null and the grids would stay empty.
            InitCbbFilt();

            //找出所有对和错的工程预算
            LoadCompareData();

            cbbGc.Items.Clear();
            foreach (var item in _xmproCompare.ListXmpro)
            {
                // The label is "【xmlx】" plus the first gGcList entry's name; ChangeProject builds
                // the same string to find the project again.
                cbbGc.Items.Add("【" + item.xmlx + "】" + item.gGcList[0].Mc);
            }
            // Setting the index raises SelectedIndexChanged, which ends early in ChangeProject
            // because xm already matches.
            cbbGc.SelectedIndex = 0;//默认选中第一个(总工程)
        }

      

        /// <summary>
        /// 窗体关闭时释放
        /// </summary>
        private void frmCheckGcView_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Drops the references to loaded data when the form closes.
            if (YsData != null)
                YsData = null;

            if (_cxmList_All != null)
                _cxmList_All = null;

            if (_cxmList != null)
                _cxmList = null;

            if (_gridviewRows != null)
                _gridviewRows = null;

            if (_parmList != null)
                _parmList = null;
        }

        /// <summary>
        /// 重新加载当前工程项目的数据
        /// </summary>
        void LoadCompareData()
        {
            // Clears the previous project's records so they do not mix with the new load; when lx
            // is 1 nothing is loaded and ReloadData is not called, so the grids keep their
            // previous rows.
            _cxmList_All.Clear();
            _cxmList.Clear();
            YsData.Clear();
            if (lx != 1)
            {
                DeserializeYs(xm);
            }
        }

        /// <summary>
        /// 加载工程预算数据
        /// </summary>
        void DeserializeYs(XmProject_Data xmData)
        {
            // Each Lb == 3 sub-project appends to YsData, and one ReloadData runs after all of
            // them.
            this.Cursor = Cursors.WaitCursor;
            foreach (ZaoJia_Property prop in xmData.gGcList.Where(h => h.Lb == 3))
            {
                DeserilizeYs(prop);
            }
            ReloadData();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 重新加载数据
        /// </summary>
        void ReloadData()
        {
            this.Cursor = Cursors.WaitCursor;
            // Must run first: it fills _cxmList_All and QdData, which SetDataForGridViewZB reads.
            RefreshThisGridViewData();
            SetDataForGridViewZB();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// 计算字段长度
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        int CalStrLen(string value)
        {
            // Counts characters after every "<=" is removed, e.g. "a<=b" gives 2.
            value = value.Replace("<=", "").Replace("<=", "").Replace("<=", "");
            return value.Length;
        }

        /// <summary>
        /// 加载工程预算体数据
        /// </summary>
        void DeserilizeYs(ZaoJia_Property gc)
        {
            // Loads sub-project data on demand; if that fails, a message is shown and this
            // sub-project is skipped while the others still load.
            if (gc.dwgc_data == null)
            {
                //先打开该工程预算
                if (!GcOpenSave.DeserializeDWGC(gc, false, false, true))
                {
                    MessageBox.Show("工程预算数据加载失败！", "错误", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
            }

            //找出所有对和错的工程预算,把子目数据保存起来
            foreach (var d in gc.dwgc_data.gZhys.gDicFbfx.Union(gc.dwgc_data.gZhys.gDicDjCsxm).Where(h => h.Fbcch == 5))
            {
                // Takes only level-5 entries (Fbcch == 5) from both dictionaries; Union also drops
                // entries that its default comparer treats as equal.
                CostRecord ys = new CostRecord();
                ys.Ysid = d.Ysid;//预算ID
                ys.Bh = d.Bh;//编号
                ys.Xh = d.Xh;//序号
                ys.Mc = d.Mc;//名称
                ys.Zhmc = d.Zhmc;//组合名称
                ys.Dw = d.Dw;//单位
                ys.Qdtz = d.Qdtz;//清单特征及工程内容
                ys.Zhdj = d.Zhdj;//组合单价
                ys.Zhhj = d.Zhhj;//组合合价
                ys.Yssl = d.Yssl;//预算数量
                ys.KzjDj = d.KzjDj;//单价
                ys.Qdlb = d.Qdlb;//清单类别
                ys.Fbcch = d.Fbcch;//层次

                /*以下2个字段用于多项目比较查看*/
                ys.Jsjc = gc.GcGuid;
                // Jsjc carries the sub-project guid and Bz its name; RefreshThisGridViewData
                // copies them into SetGuid and GroupName, which group the summary rows by project.
                ys.Bz = gc.Mc;
                ys.Bzbh = gc.Mc;

                YsData.Add(ys);//临时数据部分，用来操作

            }

            //为尚未标记工程的对象补充工程标识和名称
            _cxmList_All.Where(o => string.IsNullOrEmpty(o.GetGuid()))
             .ForEach(o =>
             {
                 // Touches only items that have no guid yet; items that already carry one keep it.
                 o.SetGuid(gc.GcGuid);//以Guid来区分不同工程
                 o.GroupName = gc.Mc;//工程名称
             });

            //释放临时分配的系统数据
            if (gc.IsDwgcOpen == false)
            {
                // Data opened only for this scan is disposed; the CostRecord copies keep the
                // values they need.
                gc.dwgc_data.Dispose();
                gc.dwgc_data = null;
            }
        }

        /// <summary>
        /// 重新刷新这个视图中的数据
        /// </summary>
        void RefreshThisGridViewData()
        {
            _cxmList_All.Clear();
            // Only records in groups with differing prices come back, so _cxmList_All and QdData
            // hold just those.
            List<CostRecord> Ysdatas = ReCalcYsData();

            foreach (CostRecord ysData in Ysdatas)
            {
                if (ysData.Qdlb == 0)
                {
                    // Qdlb 0 goes under "差异取费费率" with its unit, and any other Qdlb goes under
                    // "差异材料机械" with an empty unit; every item gets level 2 and the same Key
                    // "F差异定额子目".
                    GridItem zhxm = new GridItem(ysData.Xh, ysData.Bh, ysData.Mc, "F差异定额子目", "差异取费费率", ysData, ysData.Yssl, ysData.Zhdj, ysData.Dw, 2);
                    zhxm.GroupName = ysData.Bz;
                    zhxm.SetGuid(ysData.Jsjc);
                    _cxmList_All.Add(zhxm);
                }
                else
                {
                    GridItem zhxm = new GridItem(ysData.Xh, ysData.Bh, ysData.Mc, "F差异定额子目", "差异材料机械", ysData, ysData.Yssl, ysData.Zhdj, "", 2);
                    zhxm.GroupName = ysData.Bz;
                    zhxm.SetGuid(ysData.Jsjc);
                    _cxmList_All.Add(zhxm);
                }
            }
            SetQdData(Ysdatas);
        }

        /// <summary>
        /// 按选中的比较条件分组,找出单价不一致的数据
        /// </summary>
        List<CostRecord> ReCalcYsData()
        {
            List<CostRecord> list = new List<CostRecord>();

            // OrderBy is stable, so records keep their load order within each Qdlb, and groups
            // appear in order of their first record.
            YsData = YsData.OrderBy(h => h.Qdlb).ToList();

            // An unticked field adds "" to the key, so it does not split groups. If only "前9位编码"
            // is ticked, codes "010101001001" and "010101001002" share the key "010101001"; codes
            // shorter than 9 characters are used whole, and a null code stays null. With every box
            // unticked, all records form one group.
            var indexChecks = YsData
                .GroupBy(h => new
                {
                    Bh = IsChecked(cbFbfx2) ? (h.Bh?.Length >= 9 ? h.Bh.Substring(0, 9) : h.Bh) : "",
                    Mc = IsChecked(cbName) ? GcFuctionHelper.GetChuliStr(h.Mc) : "",
                    Qdtz = IsChecked(cbQdgznr) ? GcFuctionHelper.GetChuliStr(h.Qdtz) : "",
                    QdGznr = IsChecked(cbGgxh) ? GcFuctionHelper.GetChuliStr(h.QdGznr) : "",
                    Dw = IsChecked(cbdw) ? GcFuctionHelper.GetChuliStr(h.Dw) : ""
                })
                .Select(g => new
                {
                    g,
                    bool1 = g.Any(h => h.Zhdj != g.ToList()[0].Zhdj)
                })
                .ToList();

            // A group is kept when any Zhdj differs from its first record's, e.g. 10, 10, 12 keeps
            // all three; a single-record group is never kept.
            foreach (var v in indexChecks.Where(o => o.bool1))
            {
                list.AddRange(v.g);
            }

            return list;
        }

        /// <summary>
        /// 显示数据
        /// </summary>
        void SetDataForGridViewZB()
        {
            // Still null during construction, because CreateParmList runs only in Load.
            if (_parmList == null) return;
            // Always uses the first option, level 1 with Key "F差异定额子目".
            _curParm = _parmList[0];
            _cxmList.Clear();
            if (_curParm.GetLevel() == 1)
            {
                // Level 1 filters by Key; since every item gets that Key, all of _cxmList_All is
                // shown.
                _cxmList_All.Where(h => h.Key == _curParm.Key).ForEach(o => _cxmList.Add(o));
            }
            if (_curParm.GetLevel() == 2)
            {
                // Level 2 filters by category, matched against the option's Title.
                _cxmList_All.Where(h => h.GetCategory() == _curParm.Title).ForEach(o => _cxmList.Add(o));
            }
            // Project names in order of first appearance; each becomes a level-0 header followed
            // by its category headers and items.
            var sleepmarks = _cxmList.Select(o => o.GroupName).Distinct();
            _gridviewRows.Clear();
            foreach (string str in sleepmarks)
            {
                List<GridItem> cList = _cxmList.Where(h => h.GroupName == str).ToList();
                int count = cList.Count;
                if (count > 0)
                {
                    // Example: project A with two 取费 items and one 材料 item gives the rows
                    // "A【3条汇总记录】", "差异取费费率【2条汇总记录】", the two items, "差异材料机械【1条汇总记录】", then the
                    // last item: six rows in all.
                    GridItem z = cList[0];
                    z.SetLabel(z.GroupName + "【" + count + "条汇总记录】");
                    // Header rows pass "" as their source, so SetDataForGridViewInfo does not
                    // treat them as CostRecord rows.
                    _gridviewRows.Add(new GridItem("", z.GetLabel(), z.GetLabel(), "", "", "", z.GetLabel().StringToDecimal(),z.GetLabel().StringToDecimal(),z.GetLabel(), 0));
                }
                var sleepmarks_Lb = cList.Select(o => o.GetCategory()).Distinct();
                foreach (string str2 in sleepmarks_Lb)
                {
                    List<GridItem> cList2 = cList.Where(h => h.GetCategory() == str2).ToList();
                    int count2 = cList2.Count;
                    if (count2 > 0)
                    {
                        GridItem z = cList2[0];
                        z.SetTag(z.GetCategory() + "【" + count2 + "条汇总记录】");
                        _gridviewRows.Add(new GridItem("", z.GetTag(), z.GetTag(), "", "", "", z.GetTag().StringToDecimal(), z.GetTag().StringToDecimal(), z.GetTag(), 1));
                    }
                    _gridviewRows.AddRange(cList2);
                }
            }

            gvzb.Cols[gvEnumgriDb.YSSL.ToString()].Visible = true;
            gvzb.Cols[gvEnumgriDb.ZHDJ.ToString()].Visible = true;
            gvzb.Cols[gvEnumgriDb.ZHHJ.ToString()].Visible = true;

            SetDataForGridViewInfo();
            SetDataForGridViewQd();
        }

        /// <summary>
        /// 初始化combobox的值
        /// </summary>
        void InitCbbFilt()
        {
            CreateParmList();
        }

        /// <summary>
        /// 重新生成combobox的值
        /// </summary>
        private void CreateParmList()
        {
            _parmList = new List<StatusOption>();
            _parmList.Add(new StatusOption("差异定额子目", 1, "F差异定额子目"));
            _parmList.Add(new StatusOption("差异取费费率", 2, ""));
            _parmList.Add(new StatusOption("差异材料机械", 2, ""));

            foreach (var item in _parmList)
            {
                item.SetSelected(false);
            }
        }

        /// <summary>
        /// 另一种显示方式
        /// </summary>
        void  SetDataForGridViewInfo()
        {
            // Scroll and tree settings are switched off for the fill and restored once it is done.
            OperateView.SetGridScrollProperty(gvzb, false, TreeStyleFlags.Simple, true);
            int rowsCount = _gridviewRows.Count;
            // Shrinking to the header row first clears old data rows before the new count is set.
            gvzb.Rows.Count = 1;
            gvzb.Rows.Count = rowsCount + 1;
            for (int index = 1; index <= rowsCount; index++)
            {
                gvzb.SetData(index, gvEnumgriDb.GCZBIndex.ToString(), _gridviewRows[index - 1].Code);
                gvzb.SetData(index, gvEnumgriDb.NameZB.ToString(), _gridviewRows[index - 1].Name);
                gvzb.SetData(index, gvEnumgriDb.RightZB.ToString(), _gridviewRows[index - 1].Name);

                gvzb.SetData(index, gvEnumgriDb.MarkZB.ToString(), _gridviewRows[index - 1].Name);
                // Only item rows have a CostRecord source; header rows repeat their label in every
                // text column, which lets free merging join them.
                if (_gridviewRows[index - 1].GetSource() is CostRecord)
                {
                    var dj = _gridviewRows[index - 1].GetSource() as CostRecord;
                    gvzb.SetData(index, gvEnumgriDb.RightZB.ToString(), _gridviewRows[index - 1].GetLevel() == 2 ? dj.Qdtz : _gridviewRows[index - 1].Name);
                    gvzb.SetData(index, gvEnumgriDb.MarkZB.ToString(), _gridviewRows[index - 1].GetLevel() == 2 ? dj.QdGznr : _gridviewRows[index - 1].Name);
                }
                // Item rows show Quantity and UnitPrice in the "【共 … 条】" format, and header rows
                // repeat their label.
                gvzb.SetData(index, gvEnumgriDb.YSSL.ToString(), _gridviewRows[index - 1].GetLevel() == 2 ? $"【共 {_gridviewRows[index - 1].Quantity} 条】" : _gridviewRows[index - 1].Name);
                gvzb.SetData(index, gvEnumgriDb.ZHDJ.ToString(), _gridviewRows[index - 1].GetLevel() == 2 ? $"【共 {_gridviewRows[index - 1].UnitPrice} 条】" : _gridviewRows[index - 1].Name);
                // Headers hold their label in Unit, so it also fills this column for them.
                gvzb.SetData(index, gvEnumgriDb.ZHHJ.ToString(), _gridviewRows[index - 1].Unit);
                gvzb.Rows[index].IsNode = true;
                // Tree depth: 0 for project, 1 for category, 2 for item.
                gvzb.Rows[index].Node.Level = _gridviewRows[index - 1].GetLevel();
                gvzb.Rows[index].Node.Expanded = true;
                gvzb.Rows[index].Visible = true;
            }
            // Passes levels 2 and 1 to CollapeByFbcch.
            GcFuctionHelper.CollapeByFbcch(gvzb, 2, 1);//根据差异单生成类型自动折叠
            gvzb.AutoSizeRows(1, 2, rowsCount, 3, C1.Win.C1FlexGrid.AutoSizeFlags.IgnoreMerged, 5);
            OperateView.SetGridScrollProperty(gvzb, true, TreeStyleFlags.Simple, true);
            // Row merging is enabled only after the fill, on every data row.
            for (int index = 1; index < gvzb.Rows.Count; index++)
                gvzb.Rows[index].AllowMerging = true;
        }

        /// <summary>
        /// 比较两个字符串是否相等,相同返回true,不同返回false,
        /// </summary>
        /// <param name="str1">字符串1</param>
        /// <param name="str2">字符串2</param>
        /// <returns></returns>
        bool ZBsleepmarkSame(string str1, string str2)
        {
           
            // Delegates to GcFuctionHelper.compareTwoStr and returns its result.
            return GcFuctionHelper.compareTwoStr(str1, str2);
        }

        /// <summary>
        /// 在首列显示行号
        /// </summary>
        private void gvzb_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            // Writes the row number into column 0 while drawing; it writes only when the stored
            // value differs, so repeated draws do not write again.
            if (e.Row == 0) return;
            if (gvzb.Rows[e.Row][0] != null && gvzb.Rows[e.Row][0].ToString().StringToInt() == e.Row) return;
            gvzb.Rows[e.Row][0] = e.Row;
        }

        /// <summary>
        /// 关闭
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 重新查找差异数据
        /// </summary>
        private void btnReLoadData_Click(object sender, EventArgs e)
        {
            LoadCompareData();
        }

        /// <summary>
        /// 导出
        /// </summary>
        private void btnExportClick_Click(object sender, EventArgs e)
        {
            try
            {
                //生成到Excel
                ExcelHelper excelHelper = new ExcelHelper();
                // Exports the summary grid only; the file name comes from the first gGcList entry
                // of the current project.
                excelHelper.Save(gvzb, (xm.gGcList[0].Mc + "综合说明" + ".xls").GetInvalidPath(), "综合说明");
                excelHelper = null;
            }
            catch (Exception ex)
            {
                // Any failure is reported to the user and logged with the exception message.
                MessageBox.Show("导出Excel出错", "导出Excel", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                GlobalZaoJia.WriteLog("导出Excel出错 " + ex.Message);
            }
        }

        /// <summary>
        /// 项目改变了
        /// </summary>
        private void cbbGc_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Guards against a selection change before a project is set.
            if (xm == null) return;
            string selectTxt = cbbGc.Text;
            ChangeProject(selectTxt);
        }

        /// <summary>
        /// 选择的工程改变了
        /// </summary>
        void ChangeProject(string selectTxt)
        {
            // Nothing reloads when the selection is the current project. With duplicate labels the
            // first match wins; if nothing matches, xm is unchanged and the current project
            // reloads.
            if ("【" + xm.xmlx + "】" + xm.gGcList[0].Mc == selectTxt) return;
            foreach (var item in _xmproCompare.ListXmpro)
            {
                if ("【" + item.xmlx + "】" + item.gGcList[0].Mc == selectTxt)
                {
                    xm = item;
                    break;
                }
            }
            LoadCompareData();
        }

        /// <summary>
        /// 读取过滤条件并重新加载
        /// </summary>
        void RefreshFilter()
        {
            // Records the checkbox states in the order code, name, 特征, 工作内容, unit.
            _cflist.Clear();
            _cflist.Add(IsChecked(cbFbfx2));
            _cflist.Add(IsChecked(cbName));
            _cflist.Add(IsChecked(cbQdgznr));
            _cflist.Add(IsChecked(cbGgxh));
            _cflist.Add(IsChecked(cbdw));

            // Regroups the YsData already loaded without reading the project again.
            ReloadData();
        }

        /// <summary>
        /// 是否选中了某个项
        /// </summary>
        bool IsChecked(CheckBox cb)
        {
            return cb.Checked;
        }

        /// <summary>
        /// 处理相同定额条目
        /// </summary>
        void SetQdData(List<CostRecord> sameqdlist)
        {
            List<CostRecord> newdata = sameqdlist;
            // Sorts by code, then name, then Qdtz for the detail grid; the records are the same
            // objects held in YsData.
            newdata = newdata.OrderBy(o => o.Bh).ThenBy(o => o.Mc).ThenBy(o => o.Qdtz).ToList();
            // Only level-5 records get Zhhj_Before = KzjDj × Yssl rounded to 2 places, but Jsjs is
            // set on every record. Example: KzjDj 12.5, Yssl 3, Zhhj 36 gives Zhhj_Before 37.5 and
            // Jsjs 1.5.
            newdata.ForEach(o => { if (o.Fbcch == 5) o.Zhhj_Before = (o.KzjDj * o.Yssl).Round(2); o.Jsjs = o.Zhhj_Before - o.Zhhj; });//如果是差异工程预算项，则重新计算合计
            QdData = newdata;
        }

        /// <summary>
        /// 生成表格
        /// </summary>
        void SetDataForGridViewQd()
        {
            OperateView.SetGridScrollProperty(qdgv, false, TreeStyleFlags.Simple, true);
            int countInt = QdData.Count;
            qdgv.Rows.Count = 1;
            // Resets to the header row, then sizes for one row per QdData record.
            qdgv.Rows.Count = countInt + 1;
            for (int index = 1; index <= countInt; index++)
            {
                GcFuctionHelper.XianshiOneRow(qdgv, qdgv.Rows[index], QdData[index - 1]);
                qdgv.Rows[index].IsNode = true;
                // Fbcch becomes the tree level; levels 3, 2 and 1 get the user's configured
                // colours, and other levels keep the default style.
                qdgv.Rows[index].Node.Level = QdData[index - 1].Fbcch;
                if (QdData[index - 1].Fbcch == 3) qdgv.Rows[index].StyleNew.BackColor = GlobalZaoJia.gSet.UserDef.Colors.ColorDw;
                else if (QdData[index - 1].Fbcch == 2) qdgv.Rows[index].StyleNew.BackColor = GlobalZaoJia.gSet.UserDef.Colors.ColorDx;
                else if (QdData[index - 1].Fbcch == 1) qdgv.Rows[index].StyleNew.BackColor = GlobalZaoJia.gSet.UserDef.Colors.ColorXm;
            }
            qdgv.AutoSizeRows(1, 4, countInt, 5, C1.Win.C1FlexGrid.AutoSizeFlags.IgnoreMerged, 5);
            OperateView.SetGridScrollProperty(qdgv, true, TreeStyleFlags.Simple, true);
        }

        /// <summary>
        /// 比较条件变化时调用此函数
        /// </summary>
        private void cb_CheckedChanged(object sender, EventArgs e)
        {
            // Regroups with the current checkbox states.
            RefreshFilter();
        }

        #region 内部类

        /// <summary>
        /// One summary-grid row: either an item wrapping a CostRecord (level 2) or a project or
        /// category header (level 0 or 1) built from a label.
        /// </summary>
        class GridItem
        {
            string _category;
            string _guid;
            object _source;
            string _label;
            string _tag;
            int _level;

            public string Code { get; set; }//清单编号

            public string GetCategory() => _category;

            protected void SetCategory(string value) => _category = value;

            public string GetGuid() => _guid;//工程标识

            public void SetGuid(string value) => _guid = value;


            public string GroupName { get; set; }//工程预算名称


            /// <summary>
            /// Matched against a level-1 StatusOption's Key in SetDataForGridViewZB.
            /// </summary>
            public string Key { get; protected set; }//数据类型

            public decimal Quantity { get; set; }//数量
            public decimal UnitPrice { get; set; }//单价

            public string Name { get; set; }

            public string Unit { get; set; }//单位

            /// <summary>
            /// 数据源
            /// </summary>
            public object GetSource() => _source;

            protected void SetSource(object value) => _source = value;

            public string SequenceNo { get; set; }//序号

            /// <summary>
            /// Holds the project header text set in SetDataForGridViewZB on the group's first item.
            /// </summary>
            public string GetLabel() => _label;

            public void SetLabel(string value) => _label = value;

            /// <summary>
            /// Holds the category header text set in SetDataForGridViewZB.
            /// </summary>
            public string GetTag() => _tag;

            public void SetTag(string value) => _tag = value;
            /// <summary>
            /// 层次
            /// </summary>
            public int GetLevel() => _level;

            public void SetLevel(int value) => _level = value;


            /// <summary>
            /// 构造
            /// </summary>
            /// <param name="sXh">序号</param>
            /// <param name="sBh">编号</param> 
            /// <param name="sMc">名称</param>
            /// <param name="sLb">类别</param>
            /// <param name="sqdgznr">分类</param>
            /// <param name="sTheDataObject">数据对象</param>
            /// <param name="_sl">数量</param>
            /// <param name="_dj">单价</param>
            /// <param name="sDw">单位</param>
            /// <param name="_index">层次</param>
            public GridItem(string sXh, string sBh, string sMc, string sLb, string sqdgznr, object sTheDataObject,
                decimal _sl = 0, decimal _dj = 0, string sDw = "", int _index = 2)
            {
                SequenceNo = sXh;
                Code = sBh;
                Name = sMc;
                Key = sLb;
                SetCategory(sqdgznr);
                SetSource(sTheDataObject);
                Quantity = _sl;
                UnitPrice = _dj;
                Unit = sDw;
                SetLevel(_index);
            }
        }

        /// <summary>
        /// Holds a code, title, category, note and unit; the parameterless constructor leaves them
        /// all null.
        /// </summary>
        class ReportRow
        {
            string _note;

            public string Code { get; set; }

            public string Title { get; set; }

            public string Category { get; set; }

            public string GetNote() => _note;

            public void SetNote(string value) => _note = value;

            public string Unit { get; set; }

            public ReportRow()
            {
            }

            public ReportRow(string sBm, string sMc, string sQdtz, string sqdgznr, string sDw)
            {
                Code = sBm;
                Title = sMc;
                Category = sQdtz;
                SetNote(sqdgznr);
                Unit = sDw;
            }
        }

        /// <summary>
        /// A filter option: level 1 selects items by Key, and level 2 selects them by matching
        /// Title against the item category.
        /// </summary>
        class StatusOption : ModelBase
        {
            bool _selected;

            public bool GetSelected() => _selected;

            public void SetSelected(bool value) => _selected = value;

            public string Key { get; set; }//过滤字段

            int _level;

            public int GetLevel() => _level;

            public void SetLevel(int value) => _level = value;

            public string Title { get; set; }

            public StatusOption(string sMc, int _lb = 2, string sLb = "")
            {
                Title = sMc;
                SetLevel(_lb);
                Key = sLb;
            }
        }

        #endregion

    }
}
