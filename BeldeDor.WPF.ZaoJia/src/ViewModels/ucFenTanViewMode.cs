/*
 * Backs the cost-apportionment panel: a list of apportionment entries (Ftmx), each with base items
 * (ListFty) whose amounts are pooled and target items (ListFtMb) that receive shares of that pool
 * by ratio (FtBl). The view model binds its three collections to the panel's three FlexGrids, and
 * it points FtmxItems at the project's gDicFtmx collection, so adding or removing entries edits
 * the project data directly. Ratios come from manual grid edits or from the two weighting methods.
 * Those edits, and removing base or target rows, end in FenTanXTFtSmx, which computes each
 * target's share, adjusted total and note text in gDicFbfx, then sets gDicIsCal. UnLoadForm uses
 * that flag to strip apportionment notes from items no longer referenced, and UpdateFty re-reads
 * amounts after the bill changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Fzxs;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class ucFenTanViewMode : ModelBase, IDisposable
    {
        /// <summary>
        /// The panel whose grids this view model drives; its gongchengView supplies the project
        /// view model and the main window used as the owner of the selection dialog.
        /// </summary>
        ucFenTan _ucfentanview;
        /// <summary>
        /// 分摊明细
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Ftmx> rawFtmxItems { get; set; }
        /// <summary>
        /// 分摊明细
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Ftmx> FtmxItems
        {
            // rawFtmxItems is the backing store and is itself public, so assigning it directly
            // skips the FtmxItems change notification; the same holds for the other two
            // collections.
            get { return rawFtmxItems; }
            set
            {
                if (rawFtmxItems != value)
                {
                    rawFtmxItems = value;
                    this.OnPropertyChanged("FtmxItems");
                }
            }
        }
        /// <summary>
        /// 分摊依托
        /// </summary>
        public ObservableCollection<ZaoJia_GC_FtY> rawFtyItems { get; set; }
        /// <summary>
        /// 分摊依托
        /// </summary>
        public ObservableCollection<ZaoJia_GC_FtY> FtyItems
        {
            get { return rawFtyItems; }
            set
            {
                if (rawFtyItems != value)
                {
                    rawFtyItems = value;
                    this.OnPropertyChanged("FtyItems");
                }
            }
        }
        /// <summary>
        /// 分摊目标
        /// </summary>
        public ObservableCollection<ZaoJia_GC_FtMb> rawFtmbItems { get; set; }
        /// <summary>
        /// 分摊目标
        /// </summary>
        public ObservableCollection<ZaoJia_GC_FtMb> FtmbItems
        {
            get { return rawFtmbItems; }
            set
            {
                if (rawFtmbItems != value)
                {
                    rawFtmbItems = value;
                    this.OnPropertyChanged("FtmbItems");
                }
            }
        }
        /// <summary>
        /// 分摊明细选中项
        /// </summary>
        private ZaoJia_GC_Ftmx _FtmxSel;
        public ZaoJia_GC_Ftmx FtmxSel
        {
            get { return _FtmxSel; }
            set
            {
                if (_FtmxSel != value)
                {
                    _FtmxSel = value;
                    this.OnPropertyChanged("FtmxSel");
                }
            }
        }
        /// <summary>
        /// 分摊依托选中项
        /// </summary>
        private ZaoJia_GC_FtY _FtYSel;
        public ZaoJia_GC_FtY FtYSel
        {
            get { return _FtYSel; }
            set
            {
                if (_FtYSel != value)
                {
                    _FtYSel = value;
                    this.OnPropertyChanged("FtYSel");
                }
            }
        }
        /// <summary>
        /// 分摊目标选中项
        /// </summary>
        private ZaoJia_GC_FtMb _FtMbSel;
        public ZaoJia_GC_FtMb FtMbSel
        {
            get { return _FtMbSel; }
            set
            {
                if (_FtMbSel != value)
                {
                    _FtMbSel = value;
                    this.OnPropertyChanged("FtMbSel");
                }
            }
        }
        /// <summary>
        /// 前台修改FtBl值时记录修改前的值
        /// </summary>
        private string strOldFtBl = null;
        /// <summary>
        /// FlexGrid CellEdt 已编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dg_ftmb_CellEditEnded(object sender, CellEditEventArgs e)
        {
            if (e.Row < 0) return;
            // Recalculation runs only when the ratio text differs from the snapshot taken in
            // dg_ftmb_BeginningEdit, so entering and leaving a cell unchanged keeps the current
            // apportionment method.
            if (strOldFtBl == FtMbSel.FtBl.ToString()) return;
            if (FtmxSel != null)
            {
                // Any changed ratio marks the entry as manual, replacing a method set earlier by
                // AnQdjebzft or Anjzhntylft.
                FtmxSel.FentanFs = EnumFtfs.人工分摊.ToString();
                if (FtmxSel.ListFty.Count == 0)
                {
                    MessageBox.Show("请先选择分摊依托！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    FenTanXTFtSmx(FtmxSel);
                    if (FtmxSel != null)
                    {
                        FtmxSel.IsYzx = true;
                    }
                }
            }
        }
        /// <summary>
        /// FlexGrid CellEdt 开始编辑
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dg_ftmb_BeginningEdit(object sender, CellEditEventArgs e)
        {
            if (e.Row < 0) return;
            // The selected target's ratio is saved as a string, and dg_ftmb_CellEditEnded compares
            // it in that form.
            strOldFtBl = FtMbSel.FtBl.ToString();
        }
        /// <summary>
        /// 基础数据
        /// </summary>
        ucGongChengViewModel gc;
        /// <summary>
        /// 分摊目标ysid临时记录
        /// </summary>
        List<int> listysid { get; set; }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_ucfentanview"></param>
        public ucFenTanViewMode(ucFenTan _ucfentanview)
        {
            this._ucfentanview = _ucfentanview;
            // gc is the project view model taken from the hosting view's DataContext; the
            // calculation and note methods read and write its gDicFbfx and gDicIsCal.
            this.gc = (ucGongChengViewModel)this._ucfentanview.gongchengView.DataContext;
            //设置序号显示为 1开始
            this._ucfentanview.dg_ftmx.SetFgDefaultShowNum(SelectionMode.CellRange);
            this._ucfentanview.dg_ftmx.CellFactory = new ShowNumCellFactory();
            this._ucfentanview.dg_ftmb.SetFgDefaultShowNum(SelectionMode.CellRange);
            this._ucfentanview.dg_ftmb.CellFactory = new ShowNumCellFactory();
            this._ucfentanview.dg_fty.SetFgDefaultShowNum(SelectionMode.CellRange);
            this._ucfentanview.dg_fty.CellFactory = new ShowNumCellFactory();
            // Wiring both handlers on the target grid pairs a before-edit snapshot with an
            // after-edit check on the same cell.
            this._ucfentanview.dg_ftmb.CellEditEnded += dg_ftmb_CellEditEnded;
            this._ucfentanview.dg_ftmb.BeginningEdit += dg_ftmb_BeginningEdit;
            //基础数据
            this.FtmxItems = new ObservableCollection<ZaoJia_GC_Ftmx>();
            this.FtyItems = new ObservableCollection<ZaoJia_GC_FtY>();
            this.FtmbItems = new ObservableCollection<ZaoJia_GC_FtMb>();
            // The selections start as empty placeholder objects rather than null, so until a grid
            // binds a real selection, the null checks elsewhere see a non-null entry.
            this.FtmxSel = new ZaoJia_GC_Ftmx();
            this.FtYSel = new ZaoJia_GC_FtY();
            this.FtMbSel = new ZaoJia_GC_FtMb();
            // Before each selection dialog opens, listysid is refilled with every Ysid already
            // used as a base or target in any entry, and it is passed to that dialog.
            this.listysid = new List<int>();//分摊目标Ysid
            //加载事件
            this.addButtonLoadClick();
        }
        /// <summary>
        /// 系统计算分摊金额写入对应分摊明细
        /// </summary>
        private void FenTanXTFtSmx(ZaoJia_GC_Ftmx ftmx)
        {
            // The pool is the sum of the bases' Je; each base's amount is also written into its
            // bill item's note along the way.
            decimal iTotalJe = 0;//依托金额总计
            foreach (var modFty in ftmx.ListFty)
            {
                //写入分摊基数说明
                SetFe(modFty);
                iTotalJe += modFty.Je;
            }
            foreach (var ftm in ftmx.ListFtMb)
            {
                // Ratios are capped at 1 and then made non-negative before they are totalled; for
                // example, 1.5 becomes 1 and -0.4 becomes 0.4.
                ftm.FtBl = ftm.FtBl > 1 ? 1 : ftm.FtBl;
                ftm.FtBl = Math.Abs(ftm.FtBl);
            }
            // Shares are normalised by the ratio total, so the ratios need not add to 1. With
            // bases of 1000 and 500 (pool 1500) and target ratios 0.2 and 0.6 (total 0.8), the
            // targets get 375 and 1125. A zero total gives every target 0.
            decimal iTotalXsfl = ftmx.ListFtMb.Sum(s => s.FtBl);
            foreach (var ftmbEach in ftmx.ListFtMb)
            {
                ftmbEach.FtJe =
                    (iTotalXsfl == 0
                             ? 0
                             : iTotalJe*ftmbEach.FtBl/iTotalXsfl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ);
                //分摊金额计算时 计算包含分摊金额的调整金额
                ftmbEach.Bchj = ftmbEach.YsJe + ftmbEach.FtJe;
                // In wbmode 01, Zj is rebuilt as a rounded unit price times quantity. At two
                // decimal places, Bchj 100 and Yssl 3 give 33.33 × 3 = 99.99. With zero quantity
                // or any other mode, Zj equals Bchj.
                if (this._ucfentanview.gongchengView.vm.Dwgc_property.GetValue("PAGE2", "wbmode") == "01")
                {
                    if (ftmbEach.Yssl != 0)
                    {
                        ftmbEach.Zj = (ftmbEach.Bchj/ftmbEach.Yssl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeGLJ)*ftmbEach.Yssl;
                    }
                    else
                    {
                        ftmbEach.Zj = ftmbEach.Bchj;
                    }
                }
                else
                {
                    ftmbEach.Zj = ftmbEach.Bchj;
                }
                // 将分摊描述插入表中
                SetFentanBZ(ftmx, ftmbEach);
            }
            // Setting gDicIsCal here is what lets UnLoadForm clean up notes when the panel closes.
            this.gc.Dwgc_property.dwgc_data.gDicIsCal = true;
        }

        /// <summary>
        /// 将分摊基数写入分摊依托说明
        /// </summary>
        /// <param name="fty">分摊依托</param>
        private void SetFe(ZaoJia_GC_FtY fty)
        {
            var zhys = this.gc.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Ysid == fty.Ysid);
            // The base amount is written into the matching item's Bz only when Bz is empty or
            // already starts with 分摊基数, so notes typed by the user are left alone.
            if (zhys != null && (string.IsNullOrEmpty(zhys.Bz) || zhys.Bz.StartsWith("分摊基数")))
            {
                zhys.Bz = "分摊基数：" + fty.Je;
            }
        }

        /// <summary>
        /// 将分摊描述插入表中
        /// </summary>
        /// <param name="Ftmx">分摊明细表</param>
        /// <param name="mb">分摊目标</param>
        private void SetFentanBZ(ZaoJia_GC_Ftmx Ftmx, ZaoJia_GC_FtMb mb)
        {
            var zhys = this.gc.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(f => f.Ysid == mb.Ysid);
            // The same guard applies to targets. The note is 分摊基数, then "+Bh；" for each base, then
            // the target's share of the ratio total as a percentage rounded to two places; for
            // bases 1.1 and 1.2 and ratio 0.25 of a total of 1, it reads 分摊基数+1.1；+1.2；25%.
            if (zhys != null && (string.IsNullOrEmpty(zhys.Bz) || zhys.Bz.StartsWith("分摊基数")))
            {
                zhys.Bz = "";
                decimal zongqd = Ftmx.ListFtMb.Sum(s => s.FtBl);//分摊比例合计
                // Bz has already been blanked, so a zero ratio total leaves the note empty rather
                // than keeping the old text.
                if (zongqd == 0) return;
                string stemp = "分摊基数";
                foreach (var fty in Ftmx.ListFty)
                {
                    stemp = stemp + "+" + fty.Bh + "；";
                }
                stemp = stemp + ((mb.FtBl / zongqd) * 100).Round(2) + "%";
                zhys.Bz = stemp;
            }
        }
        /// <summary>
        /// 加载
        /// </summary>
        private void addButtonLoadClick()
        {
            // Binding happens on Loaded rather than in the constructor, so each load rebinds to
            // the project's current gDicFtmx.
            _ucfentanview.Loaded += (a, b) =>
            {
                this.XianshiFt();
            };
        }
        /// <summary>
        /// 显示分摊明细以及依托目标
        /// </summary>
        public void XianshiFt()
        {
            if (this.gc.Dwgc_property.dwgc_data.gZhys.gDicFtmx == null)
                this.gc.Dwgc_property.dwgc_data.gZhys.gDicFtmx = new ObservableCollection<ZaoJia_GC_Ftmx>();
            // FtmxItems becomes the very collection held by the project, so Add and Remove here
            // change the project data.
            this.FtmxItems = this.gc.Dwgc_property.dwgc_data.gZhys.gDicFtmx;
            if (this.FtmxItems.Count > 0)
            {
                //分摊明细初始定位到第一行
                this._ucfentanview.dg_ftmx.SelectedIndex = 0;
                // The grids show the first entry's own lists, so edits in them change that entry
                // in place.
                this.FtyItems = this.FtmxItems[0].ListFty;
                this.FtmbItems = this.FtmxItems[0].ListFtMb;
            }
        }
        /// <summary>
        /// 自动加载窗体
        /// </summary>
        public void LoadForm()
        {
        }
        /// <summary>
        /// 选择清单返回选中结果集
        /// </summary>
        /// <param name="listSelected"></param>
        /// <param name="intLX"></param>
        public void XuanzeQd(List<CostItem3> listSelected, int intLX)
        {
            // intLX decides where the chosen bill items go: 1 appends them as bases of the
            // selected entry, 2 as targets, and any other value adds nothing.
            var listysid = listSelected.Select(s => s.Ysid).ToList();
            var listfenta = this._ucfentanview.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(h => listysid.Contains(h.Ysid)).ToList();
            if (intLX == 1 && FtmxSel != null)
            {
                foreach (var item in listfenta)
                {
                    FtmxSel.ListFty.Add(new ZaoJia_GC_FtY
                    {
                        Bh = GcFuctionHelper.GetZhysParentBh(item),
                        Mc = item.Mc,
                        Je = item.Zhhj,
                        Ysid = item.Ysid
                    });

                }
                this.FtyItems = FtmxSel.ListFty;
                //依托选中定位到最后一行
                this._ucfentanview.dg_fty.SelectedIndex = this.FtyItems.Count - 1;

            }
            else if (intLX == 2 && FtmxSel != null)
            {
                foreach (var item in listfenta)
                {
                    // New targets start with ratio 0, and with Bchj and Zj equal to the item's
                    // Zhhj, so they carry no share until a ratio is set.
                    FtmxSel.ListFtMb.Add(new ZaoJia_GC_FtMb
                    {
                        Bh = GcFuctionHelper.GetZhysParentBh(item),
                        Mc = item.Mc,
                        FtBl = 0,
                        YsJe = item.Zhhj,
                        Bchj = item.Zhhj,
                        Zj = item.Zhhj,
                        Ysid = item.Ysid,
                        Yssl = item.Yssl,
                        Zhdj = item.Zhdj
                    });
                }
                this.FtmbItems = FtmxSel.ListFtMb;
                //分摊目标定位到最后一行
                this._ucfentanview.dg_ftmb.SelectedIndex = this.FtmbItems.Count - 1;
            }
        }
        /// <summary>
        /// 增加分摊明细
        /// </summary>
        /// <param name="intlx">弹出选择清单类型，1：依托，2：目标</param>
        public void AddFFenTanMx(int intlx = 1)
        {
            var a = new ZaoJia_GC_Ftmx();
            // New entries start as manual with IsYzx false; the appended last row is then selected
            // in the grid.
            a.FentanFs = EnumFtfs.人工分摊.ToString();
            a.IsYzx = false;
            this.FtmxItems.Add(a);
            //增加明细选择增加行
            this._ucfentanview.dg_ftmx.SelectedIndex = this.FtmxItems.Count-1;

        }
        /// <summary>
        /// 删除分摊明细
        /// </summary>
        /// <param name="intlx">弹出选择清单类型，1：依托，2：目标</param>
        public void RemoveFenTanMx(int intlx = 1)
        {
            if (this._ucfentanview.dg_ftmx.Selection.Row < 0) return;
            // The removed entry is the DataItem of the grid's current Selection.Row, taken through
            // the Rows collection rather than from FtmxSel.
            var itemrset = ((System.Collections.ObjectModel.ObservableCollection<Row>)this._ucfentanview.dg_ftmx.Rows)[this._ucfentanview.dg_ftmx.Selection.Row].DataItem;
            var item = itemrset as ZaoJia_GC_Ftmx;
            this.FtmxItems.Remove(item);
            this.FenTanMxSelChange();
            // Removing an entry sets gDicIsCal without a recalculation, so UnLoadForm still clears
            // the notes of items it no longer references.
            this.gc.Dwgc_property.dwgc_data.gDicIsCal = true;
        }
        /// <summary>
        /// 分摊明细选中值改变,之后,并加载依托、目标
        /// </summary>
        public void FenTanMxSelChange()
        {
            //无明细或未选中时依托及目标为空集合
            if (this.FtmxItems.Count == 0 || this.FtmxSel == null)
            {
                this.FtyItems = new ObservableCollection<ZaoJia_GC_FtY>();
                this.FtmbItems = new ObservableCollection<ZaoJia_GC_FtMb>();
            }
            // Without a grid row, the emptied collections stay in place. Otherwise the selected
            // entry's own lists are shown, so removals in the grids edit that entry directly.
            if (this._ucfentanview.dg_ftmx.Selection.Row < 0) return;
            if (this.FtmxSel == null) return;

            this.FtyItems = this.FtmxSel.ListFty;
            this.FtmbItems = this.FtmxSel.ListFtMb;
        }
        /// <summary>
        /// 按清单金额比重分摊
        /// 分摊目标金额占分摊目标总金额的比重
        /// </summary>
        public void AnQdjebzft(int intlx = 1)
        {
            if (FtmxSel == null) return;
            if (this.FtmxSel.ListFty.Count == 0)
            {
                MessageBox.Show("请先选择分摊依托！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else if (this.FtmxSel.ListFtMb.Count == 0)
            {
                MessageBox.Show("请先选择分摊目标！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                decimal m_ftyje = 0;
                decimal m_ftmbje = 0;
                //分摊基数
                m_ftyje = this.FtmxSel.ListFty.Select(h => h.Je).Sum();
                //分摊目标清单金额
                m_ftmbje = this.FtmxSel.ListFtMb.Select(h => h.YsJe).Sum();
                // A zero base total returns without changing ratios, IsYzx or the method.
                if (m_ftyje == 0) return;
                foreach (var item in FtmxSel.ListFtMb)
                {
                    // Each ratio is the target's share of the targets' own YsJe total, rounded to
                    // three places; for example, YsJe of 200 and 600 give 0.25 and 0.75.
                    item.FtBl = ((m_ftmbje != 0 ? item.YsJe / m_ftmbje : 0)).Round(3);
                }
                FtmxSel.IsYzx = true;
                FtmxSel.FentanFs = EnumFtfs.按清单金额比重分摊.ToString();
                FenTanXTFtSmx(FtmxSel);
            }
        }
        /// <summary>
        /// 按清单含税金额价格比重分摊
        /// 分摊目标含税金额占分摊目标含税金额合计的比重
        /// </summary>
        public void Anjzhntylft(int intlx = 1)
        {
            if (FtmxSel != null)
            {
                // IsYzx is cleared first and set again only when ratios are recomputed, so a run
                // that stops at a message or a zero total leaves the entry flagged as not
                // computed.
                FtmxSel.IsYzx = false;
                if (this.FtmxSel.ListFty.Count == 0)
                {
                    MessageBox.Show("请先选择分摊依托！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else if (this.FtmxSel.ListFtMb.Count == 0)
                {
                    MessageBox.Show("请先选择分摊目标！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                else
                {
                    // Only bill items whose Fbcch is neither -1 nor 0 are considered, both for the
                    // total and for each target's value.
                    List<CostItem3> qdlist = this._ucfentanview.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(a => a.Fbcch != -1 && a.Fbcch != 0).ToList();
                    decimal m_fsje = 0;//分摊金额
                    decimal m_sgdhsje = 0;//分摊目标含税金额合计
                    //分摊基数
                    m_fsje = this.FtmxSel.ListFty.Select(h => h.Je).Sum();
                    // The denominator sums Sl over QdRcj rows with RcjLb 2 and RcjLbMx 4, taken
                    // only from considered items that are targets of the selected entry
                    // (IsYiTuoFilter).
                    m_sgdhsje = (from qditem in qdlist
                                 where IsYiTuoFilter(qditem)
                                 from rcjitem in qditem.QdRcj
                                 where rcjitem.RcjLb == 2 && rcjitem.RcjLbMx == 4
                                 select rcjitem.Sl).Sum();
                    if (m_fsje == 0 || m_sgdhsje == 0) return;
                    foreach (var item in FtmxSel.ListFtMb)
                    {
                        var qd = qdlist.FirstOrDefault(a => a.Ysid == item.Ysid);
                        // A target with no considered item keeps its previous ratio, and
                        // FenTanXTFtSmx still includes it in the normalised shares.
                        if (qd == null) continue;
                        //根据清单的含税金额
                        decimal hsje = qd.QdRcj.Where(a1 => a1.RcjLb == 2 && a1.RcjLbMx == 4).Sum(a1 => a1.Sl);
                        item.FtBl = ((m_sgdhsje != 0 ? hsje / m_sgdhsje : 0)).Round(3);
                    }
                    FtmxSel.IsYzx = true;
                    FtmxSel.FentanFs = EnumFtfs.按清单含税金额价格比重分摊.ToString();
                    FenTanXTFtSmx(FtmxSel);
                }
            }
        }
        /// <summary>
        /// 增加分摊依托
        /// </summary>
        /// <param name="intlx"></param>
        public void AddFFenTanY(int intlx = 1)
        {
            if (FtmxSel == null)
            {
                MessageBox.Show("请先增加一个分摊明细项！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            //输入数据不可分摊的数据
            listysid.Clear();

            // Every Ysid already used as a base or target in any entry is collected here and
            // handed to the selection dialog.
            listysid.AddRange(FtmxItems.SelectMany(h => h.ListFty).Select(h => h.Ysid).ToList());

            listysid.AddRange(FtmxItems.SelectMany(h => h.ListFtMb).Select(h => h.Ysid).ToList());

            frmXuanZeQD_TiaoXuan xzqdView = new frmXuanZeQD_TiaoXuan(this._ucfentanview.gongchengView, this._ucfentanview.gongchengView.vm.Dwgc_property, intlx, listysid) { Owner = this._ucfentanview.gongchengView.vm.main };
            xzqdView.ShowDialog();
            // ShowDialog blocks until the dialog closes, so the recalculation includes any bases
            // added through XuanzeQd in the meantime.
            FenTanXTFtSmx(FtmxSel);
        }
        /// <summary>
        /// 删除分摊依托
        /// </summary>
        /// <param name="intlx"></param>
        public void RemoveFenTanY(int intlx = 1)
        {
            if (this._ucfentanview.dg_fty.Selection.Row < 0) return;
            // FtyItems is normally the selected entry's ListFty, so removing the row changes that
            // entry before the shares are recomputed.
            var itemrset = ((System.Collections.ObjectModel.ObservableCollection<Row>)this._ucfentanview.dg_fty.Rows)[this._ucfentanview.dg_fty.Selection.Row].DataItem;
            var item = itemrset as ZaoJia_GC_FtY;
            this.FtyItems.Remove(item);
            FenTanXTFtSmx(FtmxSel);
        }
        /// <summary>
        /// 分摊依托选中值改变
        /// </summary>
        public void FenTanYSelChange()
        {
        }
        /// <summary>
        /// 增加分摊目标
        /// </summary>
        /// <param name="intlx"></param>
        public void AddFenTanMb(int intlx = 2)
        {
            if (FtmxSel == null)
            {
                MessageBox.Show("请先增加一个分摊明细项！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            //输入数据不可分摊的数据
            listysid.Clear();
            listysid.AddRange(FtmxItems.SelectMany(h => h.ListFty).Select(h => h.Ysid).ToList());
            listysid.AddRange(FtmxItems.SelectMany(h => h.ListFtMb).Select(h => h.Ysid).ToList());
            frmXuanZeQD_TiaoXuan xzqdView = new frmXuanZeQD_TiaoXuan(this._ucfentanview.gongchengView, this._ucfentanview.gongchengView.vm.Dwgc_property, intlx, listysid) { Owner = this._ucfentanview.gongchengView.vm.main };
            // No recalculation follows here; added targets start at ratio 0 until a ratio is
            // edited or a weighting method runs.
            xzqdView.ShowDialog();
        }
        /// <summary>
        /// 删除分摊目标
        /// </summary>
        /// <param name="intlx"></param>
        public void RemFenTanMb(int intlx = 1)
        {
            if (this._ucfentanview.dg_ftmb.Selection.Row < 0) return;
            // As with bases, the row comes from the grid's selection; shares are recomputed for
            // FtmxSel afterwards.
            var itemrset = ((System.Collections.ObjectModel.ObservableCollection<Row>)this._ucfentanview.dg_ftmb.Rows)[this._ucfentanview.dg_ftmb.Selection.Row].DataItem;
            var item = itemrset as ZaoJia_GC_FtMb;
            this.FtmbItems.Remove(item);
            FenTanXTFtSmx(FtmxSel);
        }

        public void Dispose()
        {
        }
        /// <summary>
        /// 窗体关闭事件 更新分摊目标及完成重新赋值
        /// </summary>
        public void UnLoadForm()
        {
            // Cleanup runs only after a recalculation or an entry removal has set gDicIsCal.
            if (this.gc.Dwgc_property.dwgc_data.gDicIsCal)
            {
                var listYsid = new List<int>();
                //记录仍在分摊明细中的依托及目标
                foreach (var itemftmx in this._ucfentanview.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFtmx)
                {
                    // The joins keep only Ysids that still exist in gDicFbfx, so listYsid holds
                    // every bill item that any entry references as a base or target.
                    var temp = itemftmx.ListFty.Join(this._ucfentanview.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx, c => c.Ysid, c2 => c2.Ysid, (c1, c2) => new { c1, c2 }).ToList();
                    listYsid.AddRange(temp.Select(c => c.c1.Ysid));
                    var matched = itemftmx.ListFtMb.Join(this._ucfentanview.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx, c => c.Ysid, c2 => c2.Ysid, (c1, c2) => new { c1, c2 }).ToList();
                    listYsid.AddRange(matched.Select(c => c.c1.Ysid));
                }
                // Items with a non-empty note that no entry references lose that note when it
                // contains 分摊基数; other notes are kept.
                var zhysAll = this._ucfentanview.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(f => !string.IsNullOrEmpty(f.Bz) && !listYsid.Contains(f.Ysid)).ToList();
                //去除已不在分摊明细中的清单的分摊说明
                foreach (var itemZhys in zhysAll)
                {
                    if (itemZhys.Bz.Contains("分摊基数"))
                    {
                        itemZhys.Bz = "";
                    }
                }
            }
        }
        /// <summary>
        /// 列表刷新 如果工程量清单有变动 需要手动一下刷新分摊目标依托金额
        /// </summary>
        public void UpdateFty()
        {
            foreach (var item in this._ucfentanview.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFtmx)
            {
                foreach (var zhysfty in item.ListFty)
                {
                    //获取对应的值
                    var zhys = this._ucfentanview.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Ysid == zhysfty.Ysid);
                    if (zhys != null)
                    {
                        // Amounts are re-read from Zhhj_Before, whereas XuanzeQd copies Zhhj. A
                        // base or target whose bill item is gone drops to 0.
                        zhysfty.Je = zhys.Zhhj_Before;
                    }
                    else
                    {
                        zhysfty.Je = 0M;
                    }
                }
                foreach (var zhysftmb in item.ListFtMb)
                {
                    //获取对应的值
                    var zhys = this._ucfentanview.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Ysid == zhysftmb.Ysid);
                    if (zhys != null)
                    {
                        zhysftmb.YsJe = zhys.Zhhj_Before;
                    }
                    else
                    {
                        zhysftmb.YsJe = 0M;
                    }
                }
                // Each entry is recomputed with its current ratios, which also rewrites the notes
                // and sets gDicIsCal.
                FenTanXTFtSmx(item);
            }
        }
        /// <summary>
        /// 分摊时  筛选出可用依托
        /// </summary>
        /// <param name="qditem"></param>
        /// <returns></returns>
        private bool IsYiTuoFilter(CostItem3 qditem)
        {
            // Reads FtmxSel, so it is meaningful only inside Anjzhntylft after that method's null
            // check; it is true when the bill item is a target of the selected entry.
            return this.FtmxSel.ListFtMb.FirstOrDefault(a => a.Ysid == qditem.Ysid) != null;
        }
    }
}
