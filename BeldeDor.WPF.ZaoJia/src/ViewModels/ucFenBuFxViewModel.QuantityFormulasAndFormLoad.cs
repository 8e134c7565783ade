/*
 * The partial view-model class removes blank quantity-formula rows, evaluates the formula of the
 * selected quantity row, inserts Dezc records, and loads and disposes the distribution form's
 * child views. RemoveEmptyGclJss and InsertQtzcEntry share the cmd field as the current undo
 * command, and RemoveEmptyGclJss pushes its command into ur once it is complete. JiSuanDQH_GCL
 * replaces WZ_ variables and [n] row references with values from earlier rows of dg_Jss, evaluates
 * the result with Calcengine, and can then call JiSuanGCL. LoadForm builds four child views only
 * on its first run and refreshes state on every call; Dispose releases those views.
 */
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    using ActiproSoftware.Windows.Controls;
    using C1.WPF.FlexGrid;
    using BeldeDor.WPF.ZaoJia.Common.CalExpression;
    using BeldeDor.WPF.ZaoJia.Common.Extensions;
    using BeldeDor.WPF.ZaoJia.Common.Helpers;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.Models.GcDatas;
    using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
    using BeldeDor.WPF.ZaoJia.Views;
    using BeldeDor.WPF.ZaoJia.Views.FlexGrid2;
    using Microsoft.Win32;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Text.RegularExpressions;
    using System.Collections.ObjectModel;
    using BeldeDor.WPF.ZaoJia.Models.DbDatas;
    using BeldeDor.WPF.ZaoJia.GcDatas;
    using System.Xml;

    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        #region 获取统一的grid数据

        /// <summary>
        /// Gathers each CostItem3 in gDicFbfx, gDicZjCsxm and gDicDjCsxm that has at least one
        /// formula row, then deletes the rows whose Wz, Mc and Jss are all empty strings. Union
        /// drops items that compare equal, so an item found in more than one collection is handled
        /// once.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void RemoveEmptyGclJss()
        {
            List<CostItem3> listdata = (from e in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicZjCsxm).Union(gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDjCsxm)
                                        where e.ListGclJss != null && e.ListGclJss.Count > 0
                                        select e).ToList<CostItem3>();

            // When no item has formula rows, the method returns without creating an undo command.
            if (!listdata.Any<CostItem3>())
                return;

            // The command receives every affected item before any row changes, and SaveNewState
            // runs only after all removals, so it is given the items first in their old state and
            // then in their new state.
            cmd = new UndoRedoData();
            cmd.AddData(listdata.ToArray(), Operate.Delete, true, NeedCal.NotNeedCal);

            foreach (CostItem3 itemdata in listdata)
            {
                // The loop runs backwards so that removing row i does not shift rows still to be
                // visited. With five rows where the second and fourth are blank, the fourth is
                // removed first and index 1 still points at the second.
                for (int i = itemdata.ListGclJss.Count - 1; i >= 0; i--)
                {
                    if (itemdata.ListGclJss[i].Wz == "" && itemdata.ListGclJss[i].Mc == "" && itemdata.ListGclJss[i].Jss == "")
                    {
                        // Every formula in the item, the blank row's included, has references to
                        // the removed 1-based row replaced by 0. Removing the third row (i = 2)
                        // turns "[3]*2+[1]" into "0*2+[1]".
                        for (int j = 0; j < itemdata.ListGclJss.Count; j++)
                        {
                            itemdata.ListGclJss[j].Jss = itemdata.ListGclJss[j].Jss.Replace("[" + (i + 1) + "]", "0");

                            // If a bracket is still left, the formula is passed to RegReplaceJSS
                            // with the removed row number, and its result replaces the formula.
                            if (itemdata.ListGclJss[j].Jss.IndexOf("[", StringComparison.Ordinal) >= 0)
                            {
                                itemdata.ListGclJss[j].Jss = GcFuctionHelper.RegReplaceJSS(itemdata.ListGclJss[j].Jss, (i + 1), false);
                            }
                        }

                        // The row is removed only after the rewrite loop, so that loop still
                        // covers the full list, including the row being removed.
                        itemdata.ListGclJss.Remove(itemdata.ListGclJss[i]);
                    }
                }
            }

            // The after-state is saved, and the finished command is registered with ur under
            // "GC_Preferences".
            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "GC_Preferences", "", HuanSuan.HuanSuan_0);
        }
        #endregion

        #region 得到一条特征的InitZhysItem initzhysitem

        /// <summary>
        /// 初始化整合元素
        /// </summary>
        /// <param name="zhysItem">整合元素</param>
        /// <param name="fbcch">分布层次 - fbcch</param>
        /// <param name="qdlb">清单类别 - qdlb</param>
        /// <param name="cslb">措施类别 - cslb</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InitZhysItem(CostItem3 zhysItem, int fbcch, int qdlb, int cslb)
        {
            zhysItem.Ysid = -1;
            zhysItem.Fbcch = fbcch;
            zhysItem.NewFbcch = fbcch;
            zhysItem.Qdlb = qdlb;
            zhysItem.BzXz = string.Empty;
            zhysItem.BzXs = string.Empty;
            zhysItem.IsBengsong = false;
            zhysItem.IsShaJiang = false;
            zhysItem.IsSpt = false;
            zhysItem.Tzbz = string.Empty;
            zhysItem.Qdtz = string.Empty;
            zhysItem.QdGznr = string.Empty;

            // Each relation collection is given a new empty instance, so any links the item held
            // before are dropped rather than shared or kept.
            zhysItem.BShaJiangGl = new Dictionary<CostItem3, string>();
            zhysItem.ShaJiangGl = new List<CostItem3>();
            zhysItem.ShuaYGl = new Dictionary<CostItem3, decimal>();
            zhysItem.ShuaY = new List<CostItem3>();
            zhysItem.AzDe = new Dictionary<CostItem3, decimal>();
            zhysItem.AzFyDe = new List<CostItem3>();

            zhysItem.Zhujb = new Dictionary<CostItem3, decimal>();
            zhysItem.ZhujbGl = new Dictionary<CostItem3, decimal>();

            zhysItem.Zhxs = 1;

            // Only a fbcch of 0 sets Zmlb to "0". Any other level leaves Zmlb as it was.
            switch (fbcch)
            {
                case 0:
                    zhysItem.Zmlb = "0";

                    break;
                default:
                    break;

            }
        }

        #endregion

        #region 修改一条记录的综合单价 ChangeUnitPrice

        /// <summary>
        /// Passes the current unit project and the shared cmd field to ModifyUnitPrice, so the
        /// helper receives whatever command is current, which may be null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ChangeUnitPrice(CostItem3 zhys, decimal dblOldDj, decimal DblNewDj, int intLx, List<bool> ListSet)
        {
            GcFuctionHelper.ModifyUnitPrice(gongChengViewModel.Dwgc_property, zhys, dblOldDj, DblNewDj, intLx, ListSet, cmd);
        }
        #endregion

        #region 子目中插入人材机  InsertQtzcEntry

        /// <summary>
        /// Reads rows for qfid and zmid from DbEntrance and inserts each one through
        /// InsertQtzcEntry with BolDEW true, so each becomes a new grid row. Zmres.Dj is passed in
        /// the sl position while dj is zero, so that value ends up in Sl, Desl and Bzqsl, rounded
        /// to four places.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddQtzcFromDatabase(int index, string zmid, string qfid)
        {
            try
            {
                var listZmRes = new ObservableCollection<ZaoJia_De_Dezc>(DbEntrance.getInstance().GetLstAzQTZC(qfid, zmid));
                foreach (var zmres in listZmRes)
                {
                    InsertQtzcEntry(true, "ZaoJia_GC_Dezc", zmres.Mc, zmres.Dw, decimal.Zero, zmres.Dj, 0, decimal.Zero);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// BolDEW true inserts a new grid row and fills both it and a new Dezc record. BolDEW false
        /// only adds a Dezc record to the current SelectedItem, scaled by DblDEGCL. Both paths add
        /// the record to gDicDezc before ChuliDezc runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void InsertQtzcEntry(bool BolDEW, string bh, string mc, string dw, decimal dj, decimal sl, int LngYSID_DE, decimal DblDEGCL)
        {
            try
            {
                if (BolDEW)
                {
                    // The lines below fill SelectedItem, so they assume XinZengJL_YSS has made the
                    // newly inserted row the selected item.
                    XinZengJL_YSS(DistributionView.dg_zhys.Selection.Row + 1, 0);
                    SelectedItem.Zmlb = "2";
                    SelectedItem.Zybj = "";
                    SelectedItem.Bh = bh;
                    SelectedItem.Zhmc = mc;
                    SelectedItem.Mc = mc;
                    SelectedItem.Dw = dw;
                    SelectedItem.Cgdw = dw;
                    SelectedItem.Cysl = decimal.Zero;
                    SelectedItem.Yssl = decimal.Zero;
                    SelectedItem.Ysid_Gl = 0;
                    SelectedItem.Glxs = decimal.Zero;

                    SetFL_FromQfid(SelectedItem);

                    // In this branch dj is not used: Dej is zero, and sl rounded to four places
                    // becomes the quantity.
                    var dezcitem = Servalue_Dezc();
                    dezcitem.RcjLb = 2;
                    dezcitem.RcjLbMx = 1;
                    dezcitem.Bh = bh;
                    dezcitem.Mc = mc;
                    dezcitem.Dw = dw;
                    dezcitem.Dej = decimal.Zero;
                    dezcitem.Sl = sl.Round(4);
                    dezcitem.Desl = sl.Round(4);

                    dezcitem.IsChaiFen = false;
                    dezcitem.XiShu = decimal.One;
                    dezcitem.Bzqsl = sl.Round(4);

                    gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezcitem);

                    GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem);
                }
                else
                {
                    // The quantity is sl divided by DblDEGCL, rounded to four places, and a zero
                    // DblDEGCL gives zero instead of a division. For example, sl 3 with DblDEGCL 4
                    // gives 0.75, and sl 1 with DblDEGCL 3 gives 0.3333.
                    decimal gcl = (DblDEGCL == decimal.Zero) ? decimal.Zero :
                        (sl / DblDEGCL).Round(4);

                    var dezcitem = Servalue_Dezc();
                    dezcitem.RcjLb = 2;
                    dezcitem.RcjLbMx = 1;
                    dezcitem.Bh = bh;
                    dezcitem.Mc = mc;
                    dezcitem.Dw = dw;
                    dezcitem.Dej = dj.Round(2);
                    dezcitem.Sl = gcl;
                    dezcitem.Desl = gcl;
                    dezcitem.IsChaiFen = false;
                    dezcitem.XiShu = decimal.One;
                    dezcitem.Bzqsl = gcl;
                    gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezcitem);

                    GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem);

                    // Only this branch adds the record to cmd, and only when a command exists.
                    if (cmd != null)
                    {
                        cmd.AddData(dezcitem, Operate.Insert, false, NeedCal.NeedCal);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region 求得分布分项或者自主调整的工程量 jisuandqh_gcl

        /// <summary>
        /// Computes Sl for the selected dg_Jss row from its Jss text. Rows with Cch 1 are left
        /// untouched, and JiSuanGCL is skipped for them too.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void JiSuanDQH_GCL(bool bolJsgclFunc = true)
        {
            ProjectQuantityItem gcljss = this.gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.Rows[this.gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.Selection.Row].DataItem as ProjectQuantityItem;

            if (gcljss.Cch == 1) return;

            // Gathers every WZ_ token that has at least three further underscore-joined parts,
            // such as WZ_A_B_OSL.
            string[] ArrVariable = RegReturnJiSuanBL(gcljss.Jss, @"\b(WZ_\w+_\w+_\w+)\b");

            if (ArrVariable.GetUpperBound(0) >= 0)
            {
                // The table has one slot per row above the selection. Rows with a non-empty Bl are
                // packed at the front, and index ends on the last filled slot, or -1 when there is
                // none.
                string[,] appNameValList = new string[this.gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.Selection.Row, 2];
                int index = -1;
                for (int i = 0; i <= appNameValList.GetUpperBound(0); i++)
                {
                    ProjectQuantityItem itemdata = this.gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                    if (itemdata.Bl.Trim() != "")
                    {
                        index++;
                        appNameValList[index, 0] = itemdata.Bl.Trim();
                        appNameValList[index, 1] = itemdata.Sl.ToString();
                    }
                }

                // Each token is matched against the nearest earlier row first, ignoring case. The
                // first row whose "WZ_" + Bl + "_OSL" equals the token wins, and its Sl is placed
                // before the token. For example, Bl "A_B" with Sl 12.5 turns "WZ_A_B_OSL*2" into
                // "12.5WZ_A_B_OSL*2".
                for (int i = 0; i <= ArrVariable.GetUpperBound(0); i++)
                {
                    for (int j = index; j >= 0; j--)
                    {
                        if (!String.IsNullOrEmpty(appNameValList[j, 0]) && ArrVariable[i].ToLower() == ("WZ_" + appNameValList[j, 0] + "_OSL").ToLower())
                        {
                            string rege = "WZ_" + appNameValList[j, 0] + "_OSL";
                            gcljss.Jss = RegStrReplaceEx(gcljss.Jss, rege, appNameValList[j, 1] + "WZ_" + appNameValList[j, 0].Trim() + "_OSL");
                            break;
                        }
                    }
                }
            }

            string jss1 = gcljss.Jss;

            // An empty formula gives a quantity of zero.
            if (jss1 == "")
            {
                gcljss.Sl = 0.0m;
            }
            else
            {
                string strCal;
                if (jss1.IndexOf("[", StringComparison.Ordinal) >= 0)
                {
                    // After splitting on '[', each piece that contains ']' starts with a row
                    // number, which is cut out here.
                    string[] arrIndex = jss1.Split(new char[] { '[' });
                    strCal = jss1;
                    for (int i = 0; i <= arrIndex.GetUpperBound(0); i++)
                    {
                        if (arrIndex[i].IndexOf("]", StringComparison.Ordinal) >= 0)
                        {
                            arrIndex[i] = arrIndex[i].Substring(0, arrIndex[i].IndexOf("]", StringComparison.Ordinal));
                            // A reference to the selected row or any row below it shows a message
                            // and leaves Sl unchanged. On the third row, "[3]" is rejected while
                            // "[2]" uses the second row's Sl.
                            if (arrIndex[i].StringToInt() >= (this.gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.Selection.Row + 1))
                            {
                                MessageBox.Show("公式中不允许选择自身及以下行!", "分布法工程量");
                                return;
                            }

                            // A reference that converts to zero or less is left in the text as it
                            // is. A valid one has every occurrence replaced by that row's Sl.
                            if ((arrIndex[i].StringToInt() - 1) >= 0)
                            {
                                ProjectQuantityItem calitem = this.gongChengViewModel.DivisionAuxView.GongchengliangView.dg_Jss.Rows[arrIndex[i].StringToInt() - 1].DataItem as ProjectQuantityItem;
                                strCal = strCal.Replace("[" + arrIndex[i] + "]", calitem.Sl.ToString());
                            }
                        }
                    }
                }
                else
                {
                    strCal = jss1;
                }

                // One trailing operator is dropped, so "5*3+" is evaluated as "5*3".
                string Flh = strCal.Substring(strCal.Length - 1, 1);
                if (Flh == "/" || Flh == "+" || Flh == "-" || Flh == "*")
                    strCal = strCal.Substring(0, strCal.Length - 1);

                Calcengine engine = new Calcengine();
                // The result is multiplied by Xtsl and rounded to four places. For example, 15
                // with an Xtsl of 2 gives 30.
                gcljss.Sl = (engine.EvaluateComplex(strCal) * gcljss.Xtsl).Round(4);
            }

            if (bolJsgclFunc) this.JiSuanGCL();
        }
        #endregion

        #region 判断是否是动态字符串 IsCalcExpressionValid

        /// <summary>
        /// Returns true for an empty string, or when the text contains a WZ_ token or a two-number
        /// bracket such as "[3,2]". A formula like "[3]*2" matches neither pattern, so it returns
        /// false.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool IsCalcExpressionValid(string strJL)
        {
            try
            {
                if (strJL == "") return true;
                Regex regex1 = new Regex(@"\bWZ_\w+_\w+_\w+\b");
                Regex regex2 = new Regex(@"\[\d+,\d+\]");
                if (regex1.IsMatch(strJL) || regex2.IsMatch(strJL))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion

        #region 查Match

        /// <summary>
        /// Returns the text of each match in order, or an empty array when nothing matches, which
        /// JiSuanDQH_GCL checks through GetUpperBound(0) &gt;= 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string[] RegReturnJiSuanBL(string StrJSS, string strPattern)
        {
            string[] sJSSJLs;

            Regex objRegex = new Regex(strPattern);

            int i = 0;
            MatchCollection objMaches = objRegex.Matches(StrJSS);
            sJSSJLs = new string[objMaches.Count];

            foreach (object objMatch in objMaches)
            {
                sJSSJLs[i] = objMatch.ToString();
                i++;
            }

            return sJSSJLs;

        }

        /// <summary>
        /// Pattern is used as a regular expression, so any metacharacters in it take effect. Every
        /// match is replaced, and the input comes back unchanged when nothing matches.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string RegStrReplaceEx(string s, string Pattern, string Replace)
        {
            Regex objRegex = new Regex(Pattern);
            if (objRegex.IsMatch(s))
            {
                return objRegex.Replace(s, Replace);
            }
            else
            {
                return s;
            }
        }

        #endregion

        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ReplaceCalcString(string qzJss, string oldString, string newString)
        {
            return GcFuctionHelper.ReplaceCalcString(qzJss, oldString, newString);
        }

        /// <summary>
        /// Each of the four child views is disposed and its reference on gongChengViewModel set to
        /// null. The null checks make a second call skip views already released.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose()
        {
            if (this.gongChengViewModel.BillOfQuantitiesView != null)
            {
                this.gongChengViewModel.BillOfQuantitiesView.Dispose();
                this.gongChengViewModel.BillOfQuantitiesView = null;
            }
            if (this.gongChengViewModel.QuotaView != null)
            {
                this.gongChengViewModel.QuotaView.Dispose();
                this.gongChengViewModel.QuotaView = null;
            }

            if (this.gongChengViewModel.DivisionSummaryView != null)
            {
                this.gongChengViewModel.DivisionSummaryView.Dispose();
                this.gongChengViewModel.DivisionSummaryView = null;
            }

            if (this.gongChengViewModel.DivisionAuxView != null)
            {
                this.gongChengViewModel.DivisionAuxView.Dispose();
                this.gongChengViewModel.DivisionAuxView = null;
            }

            // Detaches SaveDockLayout from the Unloaded event of dockSite2.
            this.DistributionView.dockSite2.Unloaded -= SaveDockLayout;
        }

        /// <summary>
        /// On the first call, isInitialized is false: the four child views are created and placed
        /// in their tabs, and the dock layout, columns and font are restored. Every call then
        /// resets StrHasShow, refreshes the active tab, Qfid and ZhuanYe, and redraws dg_zhys.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void LoadForm()
        {
            if (!isInitialized)
            {
                bool bolProgress = true;

                if (bolProgress) WaitingDlg.InitSplasher("装饰成本元素区", 10, IsIndeter: true);
                this.gongChengViewModel.DivisionAuxView = new ucFuZhuView(this.gongChengViewModel.ProjectForm, 1);
                this.gongChengViewModel.BillOfQuantitiesView = new ucQingDanView(this.gongChengViewModel.ProjectForm, 1);
                this.gongChengViewModel.QuotaView = new ucDingEView(this.gongChengViewModel.ProjectForm, 1);
                this.gongChengViewModel.DivisionSummaryView = new ucFenBuJGView(this.gongChengViewModel.ProjectForm);

                DistributionView.tlFZ.Content = this.gongChengViewModel.DivisionAuxView;
                DistributionView.tabQd.Content = this.gongChengViewModel.BillOfQuantitiesView;
                DistributionView.tabDe.Content = this.gongChengViewModel.QuotaView;
                DistributionView.tabJg.Content = this.gongChengViewModel.DivisionSummaryView;

                WaitingDlg.SetProgress(99d);

                try
                {
                    // Tries ucFenBuFxView.layout in GongYongDir first. If that throws, it falls
                    // back to ucFenBuFxView2011.layout, and if that also fails, dockSite2 is left
                    // as it was.
                    App.layoutSerializer.LoadFromFile(DirHelper.GongYongDir + @"\ucFenBuFxView.layout", DistributionView.dockSite2);
                }
                catch (Exception)
                {
                    try
                    {
                        App.layoutSerializer.LoadFromFile(DirHelper.GongYongDir + @"\ucFenBuFxView2011.layout", DistributionView.dockSite2);
                    }
                    catch (Exception)
                    {
                    }
                }

                // Column visibility, order and width are applied before the font is set and
                // XianShiYSS runs.
                this.XianShiZhysColoum();

                this.YssFont = GlobalZaoJia.gSet.UserDef.Fonts.YssFont;

                this.XianShiYSS();
                this.gongChengViewModel.ProjectForm.Dispatcher.BeginInvoke(new Action(delegate(){
                }), System.Windows.Threading.DispatcherPriority.Render);

                // The flag is set only after every setup step, so later calls skip straight to the
                // refresh steps below.
                isInitialized = true;
            }
            StrHasShow = "";
            this.RefreshActiveTab();
            InitialQfid();
            ApplyZhuanYe();

            this.DistributionView.dg_zhys.Invalidate();
        }

      

        #region XianShiZhysColoum
        /// <summary>
        /// Shows or hides each column by looking up its Tag in QdxmColSet. Columns with no entry
        /// keep their current visibility.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void XianShiZhysColoum()
        {
            List<ColSet> appOptions = GlobalZaoJia.gSet.UserDef.QdxmColSet;
            foreach (C1.WPF.FlexGrid.Column column in this.DistributionView.dg_zhys.Columns)
            {
                ColSet item = null;
                item = appOptions.FirstOrDefault(o => o.Key == column.Tag.ToString());
                if (item == null) continue;
                column.Visible = item.Visible;
            }

            // Every column up to and including "Jgsj" is frozen. If Jgsj sits at index 3, four
            // columns are frozen; if there is no Jgsj column, none are.
            C1.WPF.FlexGrid.Column subColumn = this.DistributionView.dg_zhys.Columns.FirstOrDefault(o => o.Tag.ToString() == "Jgsj");
            if (subColumn == null)
            {
                this.DistributionView.dg_zhys.FrozenColumns = 0;
            }
            else
            {
                this.DistributionView.dg_zhys.FrozenColumns = this.DistributionView.dg_zhys.Columns.IndexOf(subColumn) + 1;
            }

            try
            {
                YssFlexGrid gridControl = this.DistributionView.dg_zhys;
                // Saved column order and widths are read from Gclqd_Zhys_2024.xml in DataDir.
                string filename = Path.Combine(DirHelper.DataDir, @"Gclqd_Zhys_2024.xml");
                XmlHelper xmlHelper = new XmlHelper(filename, false);

                XmlElement gridElement = xmlHelper.GetNode("GridPreferences") as XmlElement;

                if (gridElement != null)
                {
                    #region Column order and width
                    XmlNodeList columnElements = gridElement.SelectNodes("Columns/Column");
                    // The saved settings are applied only when the file lists as many columns as
                    // the grid has, so a file with a different column count is ignored.
                    if (columnElements.Count == gridControl.Columns.Count)
                    {
                        foreach (XmlNode nodeitem in columnElements)
                        {
                            Column subColumn1 = gridControl.Columns.FirstOrDefault(o => o.Tag.ToString() == nodeitem.Attributes.GetNamedItem("Header").Value);
                            if (subColumn1 != null)
                            {
                                // Columns are moved to their saved DisplayIndex in the order the
                                // file lists them, so a later move can shift a column placed
                                // earlier.
                                gridControl.Columns.Move(subColumn1.Index, nodeitem.Attributes.GetNamedItem("DisplayIndex").Value.StringToInt());
                                // Columns whose header contains "-" keep their current width, and
                                // only the others take the saved width.
                                if (nodeitem.Attributes.GetNamedItem("Header").Value.IndexOf("-", StringComparison.Ordinal) < 0)
                                {
                                    subColumn1.Width = new GridLength(nodeitem.Attributes.GetNamedItem("Width").Value.StringToDouble());
                                }
                            }
                        }
                    }
                    #endregion                   
                }

                xmlHelper = null;
            }
            catch
            {
                // Any failure while reading or applying the file is logged, and the grid keeps
                // whatever was already applied.
                GlobalZaoJia.WriteLog("XianShiZhysColoum failed");
            }
        }
        #endregion
    }
}
