/*
 * Refreshes the auxiliary panels for the cost row selected in dg_zhys: the note list, the
 * mix-proportion grids, the quantity-calculation grid, the work-content lists and the detail
 * analysis. Most refresh methods read SelectedItem and the selected grid row, then resolve a quota
 * library id through GetDekID or FindDekIdByCategory. After checking that the library file exists
 * with GcDataArrange.IsDeFileExist, they load records through DbEntrance and write them into
 * collections on gongChengViewModel.DivisionAuxView.vm and into controls of its views. Fields
 * shared across calls are StrHasShow, m_IsOldFlStyle, m_HasFindPb and DwgjList, and some grid
 * selections are deferred through Dispatcher.BeginInvoke at Render priority.
 */
#pragma warning disable 1591

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Data;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Media;
    using System.Windows.Threading;
    using C1.WPF.FlexGrid;

    using ActiproSoftware.Windows.Extensions;
    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using BeldeDor.WPF.ZaoJia.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.Models.DbDatas;
    using BeldeDor.WPF.ZaoJia.Models.GcDatas;
    using BeldeDor.WPF.ZaoJia.Views.Fzxs;


    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {

        /// <summary>
        /// Fills the note panel for the selected row. It clears GetBz and resets the label, then
        /// stops unless a non-empty row with Fbcch 0 is selected. It shows the row's QdGznr and
        /// loads the library's note records for the row's Bzbh as unselected DeBzItem entries.
        /// Finally it marks the notes whose 1-based numbers are encoded after "RCWX" in
        /// SelectedItem.Bh.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshNoteSelection()
        {
            // "CB" in StrHasShow marks the note panel as already filled; it is appended just
            // below, so later calls return at once while the marker is still present.
            if (StrHasShow.IndexOf("CB") >= 0)
            {
                return;
            }
            StrHasShow += "CB";
            // Clearing and resetting the label happen before the early returns, so a row that does
            // not qualify leaves the panel empty rather than showing the previous row's notes.
            gongChengViewModel.DivisionAuxView.vm.GetBz.Clear();

            gongChengViewModel.DivisionAuxView.BeizhuView.Txt_Zmgznr.Text = "设计文本信息：";
            //设置单价构成的备注内容
            if (this.SelectedItem == null)
                return;
            if (SelectedItem.Fbcch != 0)
                return;
            if (IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row))
                return;
            gongChengViewModel.DivisionAuxView.BeizhuView.Txt_Zmgznr.Text = "设计文本信息：" + SelectedItem.QdGznr;
            if (IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row))
            {

            }
            else
            {
                // The selected grid row's DataItem supplies Zybj, which picks the library, and
                // Bzbh, which picks the note set.
                CostItem3 zhys = (CostItem3)DistributionView.dg_zhys.Rows[DistributionView.dg_zhys.Selection.Row].DataItem;
                string dekID = GetDekID(zhys.Zybj);
                if (dekID != "")
                {
                    if (GcDataArrange.IsDeFileExist(dekID))
                    {
                        // A new collection is assigned here, so the Clear above only emptied the
                        // previous instance.
                        gongChengViewModel.DivisionAuxView.vm.GetBz = new ObservableCollection<DeBzItem>();
                        foreach (DeBzRecord bz in new ObservableCollection<DeBzRecord>(DbEntrance.getInstance().GetBz(dekID, zhys.Bzbh)))
                        {
                            DeBzItem bzxz = new DeBzItem();
                            // Every note starts with Amount 1 and unselected; the parsing below
                            // sets IsSel on the ones encoded in Bh.
                            bzxz.Amount = Convert.ToDecimal(1);
                            bzxz.IsSel = false;
                            bzxz.DeBz = bz;
                            gongChengViewModel.DivisionAuxView.vm.GetBz.Add(bzxz);
                        }
                    }
                }
                // Without a library file there is no note list to mark, so the parsing of Bh is
                // skipped.
                if (GcDataArrange.IsDeFileExist(dekID) == false)
                    return;
                string strZZBZXZ = String.Empty;
                int pos = 0;
                int zBZXZ = 0;
                string zbianZBX = string.Empty;
                // Worked example: Bh "X RCWX2RCWX5[ZZBZ:a]" leaves "2RCWX5[ZZBZ:a]" after the
                // first marker. The loop parses "2" and selects GetBz[1]. The tail "5[ZZBZ:a]" is
                // then cut at "[ZZBZ:" to "5", which selects GetBz[4]. Without "RCWX" in Bh
                // nothing is marked.
                pos = SelectedItem.Bh.IndexOf("RCWX", StringComparison.Ordinal);
                if (pos < 0)
                    return;
                // Keeps only the text after the first "RCWX" and drops every "/" before splitting
                // on further "RCWX" markers.
                strZZBZXZ = SelectedItem.Bh.Right(SelectedItem.Bh.Length - pos - "RCWX".Length);
                strZZBZXZ = strZZBZXZ.Replace("/", "");
                pos = strZZBZXZ.IndexOf("RCWX", StringComparison.Ordinal);
                while (pos >= 0)
                {
                    zbianZBX = strZZBZXZ.Substring(0, pos);
                    // A segment may carry a "[ZZBZ:" suffix; only the digits in front of it are
                    // parsed.
                    if (zbianZBX.IndexOf("[ZZBZ:", StringComparison.Ordinal) >= 0)
                    {
                        try
                        {
                            // A failed parse is swallowed and zBZXZ keeps its previous value, so
                            // that earlier number is checked and marked again.
                            zBZXZ = int.Parse((zbianZBX.Left(zbianZBX.IndexOf("[ZZBZ:", StringComparison.Ordinal))));
                        }
                        catch { }
                    }
                    else
                    {
                        try
                        {
                            zBZXZ = int.Parse(zbianZBX);
                        }
                        catch { }

                    }
                    // Numbers are 1-based; zero, negatives and numbers beyond the list size are
                    // ignored.
                    if ((zBZXZ > 0) && (zBZXZ <= gongChengViewModel.DivisionAuxView.vm.GetBz.Count))
                    {
                        gongChengViewModel.DivisionAuxView.vm.GetBz[zBZXZ - 1].IsSel = true;
                    }

                    strZZBZXZ = strZZBZXZ.Right(strZZBZXZ.Length - pos - "RCWX".Length);
                    pos = strZZBZXZ.IndexOf("RCWX", StringComparison.Ordinal);
                }

                pos = strZZBZXZ.IndexOf("[ZZBZ:", StringComparison.Ordinal);
                // The cut happens only when "[ZZBZ:" is found after at least one character, so the
                // parse below sees just the leading number.
                if (pos > 0)
                {
                    strZZBZXZ = strZZBZXZ.Substring(0, pos);//XZ:1
                }
                try
                {
                    zBZXZ = int.Parse(strZZBZXZ);
                }
                catch { }

                if ((zBZXZ > 0) && (zBZXZ <= gongChengViewModel.DivisionAuxView.vm.GetBz.Count))
                {
                    gongChengViewModel.DivisionAuxView.vm.GetBz[zBZXZ - 1].IsSel = true;
                }
            }
        }

        /// <summary>
        /// Refreshes the mix-proportion panel for a non-empty row with Fbcch 0 and a known library.
        /// When the library file is missing, the three mix lists are cleared. Otherwise the
        /// category tree and all mix records are reloaded only when the library differs from the
        /// one already loaded. It then finds the row of the "dH" group in dg_djzc and tries to
        /// select a component that has a matching row in dg_PB.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshPbView()
        {
            if (this.SelectedItem == null)
                return;
            if (IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row))
                return;
            CostItem3 zhys = this.SelectedItem;
            if (zhys.Fbcch != 0)
                return;
            string dekId = this.GetDekID(zhys.Zybj);
            if (dekId == "")
                return;
            if (GcDataArrange.IsDeFileExist(dekId) == false)
            {
                gongChengViewModel.DivisionAuxView.vm.GetPbfl.Clear();
                gongChengViewModel.DivisionAuxView.vm.GetLPb.Clear();
                gongChengViewModel.DivisionAuxView.vm.GetAllPb.Clear();
            }
            else
            {
                Boolean bHasChange = false;
                // The library of the loaded records is read from GetAllPb[0].DekID; an empty list
                // or a different id forces a reload, while the same id keeps the current lists.
                if (gongChengViewModel.DivisionAuxView.vm.GetAllPb.Count > 0)
                {
                    if (gongChengViewModel.DivisionAuxView.vm.GetAllPb[0].DekID == dekId)
                    {

                    }
                    else
                    {
                        bHasChange = true;
                    }
                }
                else
                {
                    bHasChange = true;
                }

                if (bHasChange)
                {
                    if (dekId != "")
                    {
                        // m_IsOldFlStyle is recomputed only when the library changes, from the
                        // library's name.
                        m_IsOldFlStyle = GcFuctionHelper.IsOldFlStyle(GcDataArrange.GetDekMcByDekID(dekId));
                        gongChengViewModel.DivisionAuxView.vm.GetPbfl.Clear();
                        // A root node with empty FlBh and Fbcch 1 is placed before the library's
                        // own tree nodes.
                        ZaoJia_De_RcjTree treeModel =
                            new ZaoJia_De_RcjTree
                            {
                                FlBh = "",
                                Mc = "所有定额子目配合比",
                                Fbcch = 1
                            };
                        gongChengViewModel.DivisionAuxView.vm.GetPbfl.Add(treeModel);
                        gongChengViewModel.DivisionAuxView.vm.GetPbfl.AddRange(DbEntrance.getInstance().GetDeRcjTreePB(dekId).ToObservableCollection());
                        // All mix records of the library are loaded with an empty category; GetLPb
                        // is cleared so no list from the previous library remains.
                        gongChengViewModel.DivisionAuxView.vm.GetAllPb =
                            new ObservableCollection<DeRcjDetail>(DbEntrance.getInstance().PbMx(dekId, ""));
                        gongChengViewModel.DivisionAuxView.vm.GetLPb.Clear();
                    }
                }

                try
                {
                    // Selects the first category row; any exception, such as an empty grid or a
                    // missing column, is ignored.
                    gongChengViewModel.DivisionAuxView.PeihebiView.dg_pbfl.Select(0, gongChengViewModel.DivisionAuxView.PeihebiView.dg_pbfl.Columns["Rcjmx_Head_Pacoun"].Index);
                }
                catch { }
                XianShiGJCL();

                //根据相应单价构成的类别变化来找配合比
                int iCurrRow = 0;
                bool bHasSelect = false;
                // Looks for the row whose "Lb" column holds "dH", starting at row 0; a negative
                // result skips the search below.
                iCurrRow = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.FindRow("dH", 0, "Lb", false, true);
                {
                    var style = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                    // Light gray is the state for no matching mix; it becomes white only when
                    // SelDjzc's Bh is found in dg_PB.
                    gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.Background =
                        new SolidColorBrush(Color.FromRgb(211, 211, 211));
                }

                // m_HasFindPb is reset on each refresh and set true only in the branch that finds
                // SelDjzc in dg_PB.
                m_HasFindPb = false;
                if (iCurrRow >= 0)
                {
                    if (SelectedItem.Zmlb != "ZMLB")
                    {
                        // The component search runs only when there is no SelDjzc or its Bh has no
                        // row in dg_PB.
                        if (gongChengViewModel.DivisionAuxView.vm.SelDjzc == null
                            || gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.FindRow(gongChengViewModel.DivisionAuxView.vm.SelDjzc.Bh, 0, "Rcjmx_Detail_Pacoun", false, true) < 0)
                        {
                            // Walks the rows after the "dH" row and stops at the first row whose
                            // RcjLb is not 2, so only that contiguous block is searched.
                            for (int iRow = iCurrRow + 1; iRow < gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows.Count; iRow++)
                            {
                                var itemnow = gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[iRow].DataItem as CostItem;
                                if (itemnow.RcjLb != 2)
                                {
                                    break;
                                }

                                if (gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.FindRow(itemnow.Bh, 0, "Rcjmx_Detail_Pacoun", false, true) >= 0)
                                {
                                    // The first component with a mix row is selected and scrolled
                                    // into view, and the search goes on. A later one whose Mc
                                    // starts with the same "土建" or "AZ" prefix as
                                    // SelectedItem.Zhmc replaces that selection and ends the
                                    // search.
                                    if (!bHasSelect)
                                    {
                                        gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Select(iRow, gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Columns["dH_Bh"].Index);
                                        gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.ScrollIntoView(gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Row, gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Column, false);
                                        bHasSelect = true;
                                    }
                                    if (((SelectedItem.Zhmc.Left(2).IndexOf("土建", StringComparison.Ordinal) >= 0)
                                            && (itemnow.Mc.Left(2).IndexOf("土建", StringComparison.Ordinal) >= 0))
                                        || ((SelectedItem.Zhmc.Left(2).IndexOf("AZ", StringComparison.Ordinal) >= 0)
                                            && (itemnow.Mc.Left(2).IndexOf("AZ", StringComparison.Ordinal) >= 0)))
                                    {
                                        gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Select(iRow, gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Columns["dH_Bh"].Index);
                                        gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.ScrollIntoView(gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Row, gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Selection.Column, false);
                                        break;
                                    }
                                }
                            }
                        }
                        if (gongChengViewModel.DivisionAuxView.vm.SelDjzc != null)
                        {
                            if (gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.FindRow(gongChengViewModel.DivisionAuxView.vm.SelDjzc.Bh, 0, "Rcjmx_Detail_Pacoun", false, true) >= 0)
                            {
                                Int32 intpbrow = gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.FindRow(gongChengViewModel.DivisionAuxView.vm.SelDjzc.Bh, 0, "Rcjmx_Detail_Pacoun", false, true);
                                // The dg_PB selection (column 5) and scrolling are queued at
                                // Render priority instead of running inline.
                                gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.Select(intpbrow, 5);
                                        gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.ScrollIntoView(gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.Selection.Row, gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.Selection.Column);
                                    }), DispatcherPriority.Render);

                                {
                                    var style = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.White);
                                    gongChengViewModel.DivisionAuxView.PeihebiView.dg_PB.Background = style;
                                }

                                m_HasFindPb = true;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Binds dg_Jss to the selected row's ListGclJss. An empty list is first seeded with ten
        /// blank rows, and those rows are also added to gDicGcljss. The lock button and the grid's
        /// read-only state follow the first row's IsLock. Row autosizing is queued at Render
        /// priority, and the Jss cell of row 0 is selected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshGclJssGrid()
        {
            if (this.SelectedItem == null)
                return;
            gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.ItemsSource
                = SelectedItem.ListGclJss;
            if (SelectedItem.ListGclJss.Count == 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    ProjectQuantityItem jss = new ProjectQuantityItem();
                    jss.Ysid = SelectedItem.Ysid;
                    jss.IsJiSuan = false;
                    // Seeded rows use Cch 2 and Xtsl 1, with empty texts and all flags false.
                    jss.Cch = 2;
                    jss.Jss = "";
                    jss.Wz = "";
                    jss.Mc = "";
                    jss.Xtsl = decimal.One;
                    jss.IsCaogao = false;

                    jss.IsBt = false;
                    jss.Isxj = false;
                    SelectedItem.ListGclJss.Add(jss);
                }
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicGcljss.AddRange(SelectedItem.ListGclJss);
            }

            gongChengViewModel.DivisionAuxView.GongchengliangView.btnLock.IsChecked = false;
            if (SelectedItem.ListGclJss.Count > 0)
            {
                gongChengViewModel.DivisionAuxView.GongchengliangView.btnLock.IsChecked = SelectedItem.ListGclJss[0].IsLock;
                if (SelectedItem.ListGclJss[0].IsLock)
                {
                    gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.IsReadOnly = true;
                }
                else
                {
                    gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.IsReadOnly = false;
                }

                gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.Dispatcher.BeginInvoke(DispatcherPriority.Render,
                        new Action(AutoSizeJssRows));

                gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.Select(0, gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.Columns["Jss"].Index);

            }
        }

        /// <summary>
        /// Searches upward from the selected row for the nearest row where IsLittleQd is true. The
        /// search stops early at a row that fails that test and has Fbcch above 0. If no row is
        /// found, including when there is no selection (row -1), the three work-content lists are
        /// cleared. Otherwise the work contents and records for that row's Bh are loaded from the
        /// library chosen by its first two characters.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadQdzyDetails()
        {
            if (ListZhys.Count < 1)
                return;
            int iPos = -1;

            for (int i = DistributionView.dg_zhys.Selection.Row; i >= 0; i--)
            {
                // ListZhys is indexed with grid row numbers, so this relies on its order matching
                // dg_zhys.
                if (!GcDataInitial.IsLittleQd(this.ListZhys[i])&&this.ListZhys[i].Fbcch>0  )
                {
                    break;
                }
                

                if (GcDataInitial.IsLittleQd(this.ListZhys[i]))
                {
                    iPos = i;
                    break;
                }
            }
            if (iPos == -1)
            {
                gongChengViewModel.DivisionAuxView.vm.GetXmzyGznr.Clear();
                gongChengViewModel.DivisionAuxView.vm.GetAllDwgj.Clear();
                gongChengViewModel.DivisionAuxView.vm.GetDwgj.Clear();
                return;
            }
            string strbh = DistributionView.dg_zhys.Rows[iPos]["Bh"].ToString();
            if (gongChengViewModel.DivisionAuxView.vm.GetAllDwgj.Count > 0)
            {
                if (strbh.Length >= 9)
                {
                    // Cache check. For Bh "010101001002" the key is "010101001"; when it equals
                    // the BranchName of the loaded records, the lists are kept. A Bh shorter than
                    // nine characters always reloads.
                    if (strbh.Substring(0, 9) == gongChengViewModel.DivisionAuxView.vm.GetAllDwgj[0].BranchName)
                        return;
                   
                }
            }

            gongChengViewModel.DivisionAuxView.vm.GetXmzyGznr.Clear();
            gongChengViewModel.DivisionAuxView.vm.GetAllDwgj.Clear();
            gongChengViewModel.DivisionAuxView.vm.GetDwgj.Clear();


            // With an empty Bh the lists stay cleared and no header is added.
            if (String.IsNullOrEmpty(strbh))
                return;
            ZaoJia_Qd_Qdzy intqdzy = new ZaoJia_Qd_Qdzy();
            // A header entry always comes first, so after a missing library file or a failed load
            // the list holds only this header.
            intqdzy.Gznr = "施工要求：";
            gongChengViewModel.DivisionAuxView.vm.GetXmzyGznr.Add(intqdzy);

            // Example: Bh starting with "04" maps to the "-BJLFD-ANZ" library; an unknown prefix
            // gives "" and skips loading.
            string strdekid = FindDekIdByCategory(strbh.Left(2));
            if (strdekid != "")
            {
                try
                {
                    if (!GcDataArrange.IsDeFileExist(strdekid))
                    {
                        return;
                    }
                    List<ZaoJia_Qd_Qdzy> qdzylist;
                    List<DwgjRecord> dwgjList;
                    DbEntrance.getInstance().GetQdzy(strdekid, strbh, out qdzylist, out dwgjList);
                    // DwgjList is rebuilt alongside GetAllDwgj with the same records, but only
                    // once the library file is known to exist.
                    DwgjList.Clear();
                    // Work contents with empty Gznr are dropped. Any exception in this block is
                    // swallowed, leaving whatever was added before it.
                    gongChengViewModel.DivisionAuxView.vm.GetXmzyGznr.AddRange(qdzylist.Where(a => a.Gznr.Length > 0));
                    foreach (DwgjRecord intitem in dwgjList)
                    {
                        DwgjQdzy item = new DwgjQdzy();
                        // Each entry stores the first nine characters of Bh as BranchName, which
                        // is the key compared by the cache check above.
                        item.BranchName = strbh.Left(9);
                        item.Content = intitem.Gznr;
                        item.DwgjItem = intitem;
                        gongChengViewModel.DivisionAuxView.vm.GetAllDwgj.Add(item);
                        DwgjList.Add(intitem);
                    }               

                }
                catch
                {

                }
            }

            try
            {
                gongChengViewModel.DivisionAuxView.XiangmuZyView.dg_qdgznrfl.Select(0, gongChengViewModel.DivisionAuxView.XiangmuZyView.dg_qdgznrfl.Columns["str"].Index);
            }
            catch { }
        }


        /// <summary>
        /// Clears txtHSQK, then for a non-empty row with Fbcch 0 calls XianShiGJCL followed by
        /// BuildDistributionSummary.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RefreshSelectedDetails()//---人材机明细分析
        {
            gongChengViewModel.DivisionAuxView.HuanshSmView.txtHSQK.Text = "";
            if (this.SelectedItem == null)
                return;
            if (IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row))
                return;
            if (SelectedItem.Fbcch != 0)
                return;
            XianShiGJCL();
            BuildDistributionSummary();
        }


        /// <summary>
        /// Change notification is raised under the name "SelZhys", not "SelectedItem". Setting the
        /// same instance again raises nothing.
        /// </summary>
        public CostItem3 SelectedItem
        {
            get
            {
                return currentZhys;
            }
            set
            {
                if (currentZhys != value)
                {
                    currentZhys = value;
                    OnPropertyChanged("SelZhys");
                }
            }
        }

        /// <summary>
        /// Raises "SelDekZhys" only when a different instance is assigned.
        /// </summary>
        public DwgjRecord SelectedDekZhys
        {
            get
            {
                return selectedDekZhys;
            }
            set
            {
                if (selectedDekZhys != value)
                {
                    selectedDekZhys = value;
                    OnPropertyChanged("SelDekZhys");
                }
            }
        }
        /// <summary>
        /// 通过工作汇总的子目标记取得对应的定额库编号
        /// </summary>
        /// <param name="StrZyBJ"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public String GetDekID(String StrZyBJ)
        {
            // Callers treat an empty string as no library for the row.
            return GcDataArrange.GetDekIDByZybj(StrZyBJ);
        }
        /// <summary>
        /// Maps a two-character category to a file-path fragment, with "01" and "03" sharing one.
        /// It returns the DekId of the first DeList entry whose FilePath contains that fragment. An
        /// unknown category, or no matching entry, returns an empty string.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private String FindDekIdByCategory(String category)
        {
            string StrTzz = "";
            switch (category)
            {
                case "01":
                    StrTzz = "-BJLFD-TJ";
                    break;
                case "03":
                    StrTzz = "-BJLFD-TJ";
                    break;
                case "04":
                    StrTzz = "-BJLFD-ANZ";
                    break;
                case "08":
                    StrTzz = "-BJLFD-SY";
                    break;
                case "09":
                    StrTzz = "-BJLFD-JZFSSB";
                    break;
                case "10":
                    StrTzz = "-BJLFD-QR";
                    break;
                default:
                    break;
            }
            if (StrTzz == "")
                return "";
            // IndexOf(string) here uses the current culture's comparison, and only the first
            // matching entry is used.
            DeList delist = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(item => item.FilePath.IndexOf(StrTzz) >= 0);

            if (delist != null)
            {
                return delist.DekId;
            }
            return "";
        }
    }
}
#pragma warning restore 1591
