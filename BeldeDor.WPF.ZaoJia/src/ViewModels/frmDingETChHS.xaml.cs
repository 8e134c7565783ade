/*
 * Shows and edits the adjustment rows for one selected item (frmdehs.SelDwgj) in a FlexGrid and
 * passes the chosen coefficients back to the window. The constructor wires the grid events and
 * then fills ListDeHs right away. The fill runs in five sections in a fixed order: codes from
 * Glde, header rows from GetBz, ratio rows from GetDePb, main-material rows from GetDeZhuCai, and
 * content rows from GetHhl. While the user edits, BeginningEdit sets isEditing and saves the old
 * cell text in strOldZsl. CellEditEnded then checks that state and works out Coefficient from
 * Result, or Result from Coefficient, for rows labelled Names.add403101. BtnOk_Click turns those
 * coefficients into m_strReturn_glde, and the window position is saved to the registry on unload
 * and read back on load.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// View model bound to the frmDingETChHS window passed to the constructor; every handler reads
    /// and writes that window's controls directly.
    /// </summary>
    public class frmDingETChHSViewModel : ModelBase
    {
        public frmDingETChHS frmdehs;
        private ObservableCollection<DeHuanSuan> listDeHs;
        private ObservableCollection<DeRcjDetail> listPb;
        private DeHuanSuan seldehs;
        private DeRcjDetail selpb;
        /// <summary>
        /// Full ratio list; ListPb is the filtered view that ShowPb rebuilds from it.
        /// </summary>
        private ObservableCollection<DeRcjDetail> listAllPb;

        /// <summary>
        /// The grid is set up and filled here, before Loaded fires, so Page_Loaded can size rows
        /// using ListDeHs.Count.
        /// </summary>
        public frmDingETChHSViewModel(frmDingETChHS _frmdehs)
        {
            frmdehs = _frmdehs;
            frmdehs.Loaded += Page_Loaded;
            frmdehs.Unloaded += new RoutedEventHandler(OnWindow_Unloaded);
            frmdehs.dgDeHs.SelectionChanged += OnDgDeHs_SelectionChanged;
            ListDeHs = new ObservableCollection<DeHuanSuan>();
            ListPb = new ObservableCollection<DeRcjDetail>();
            ListAllPb = new ObservableCollection<DeRcjDetail>();
            FlexGridExtension.SetFgDefault(frmdehs.dgDeHs, SelectionMode.CellRange);
            frmdehs.dgDeHs.KeyActionEnter = KeyAction.MoveAcross;
            frmdehs.dgDeHs.AllowMerging = AllowMerging.All;
            // Merging is enabled on the grid as a whole, but among the columns it is switched on
            // only for column 0.
            frmdehs.dgDeHs.Columns[0].AllowMerging = true;
            frmdehs.dgDeHs.BeginningEdit += FeetGrid_BeginningEdit;
            frmdehs.dgDeHs.CellEditEnded += CellEdit_EndEditing;
            XianShiDeHsData();
            // The checkbox shows the inverse of the IsBeiZhu setting; ChkShow_Click writes the
            // inverse back.
            frmdehs.ChkShow.IsChecked = !GlobalZaoJia.gSet.UserDef.Basic.IsBeiZhu;
        }

        /// <summary>
        /// The setter raises PropertyChanged only when a different instance is assigned; Add calls
        /// on the existing collection do not pass through it.
        /// </summary>
        public ObservableCollection<DeHuanSuan> ListDeHs
        {
            get => listDeHs;
            set
            {
                if (!Equals(listDeHs, value))
                {
                    listDeHs = value;
                    OnPropertyChanged("ListDeHs");
                }
            }
        }

        public ObservableCollection<DeRcjDetail> ListPb
        {
            get => listPb;
            set
            {
                if (!Equals(listPb, value))
                {
                    listPb = value;
                    OnPropertyChanged("ListPb");
                }
            }
        }

        public ObservableCollection<DeRcjDetail> ListAllPb
        {
            get => listAllPb;
            set
            {
                if (!Equals(listAllPb, value))
                {
                    listAllPb = value;
                    OnPropertyChanged("ListAllPb");
                }
            }
        }

        #region 定额或辅材换算 数据处理相关操作
        /// <summary>
        /// Appends rows to ListDeHs without clearing it first, so a second call adds duplicate
        /// rows. It returns with no rows and an unchanged title when DekID is empty or the data
        /// file is missing.
        /// </summary>
        public void XianShiDeHsData()
        {
            // Starting coefficient for the header, ratio and content rows.
            int intBzcs = 1;

            if (frmdehs.SelDwgj.DekID == "")
            {
                return;
            }
            string dekGuid = frmdehs.SelDwgj.DekID;
            if (!GcDataArrange.IsDeFileExist(dekGuid))
            {
                return;
            }
            frmdehs.ApplicationName = frmdehs.ApplicationName + " - " + frmdehs.SelDwgj.Debh + " " + frmdehs.SelDwgj.Demc + " " + frmdehs.SelDwgj.Dw;
            #region 1、定额自带换算说明及换算系数

            // Glde holds ';'-separated codes. A code that is not found is skipped, but i still
            // advances, so i stays aligned with its position in the comma lists used in the else
            // branch.
            if (!string.IsNullOrEmpty(frmdehs.SelDwgj.Glde))
            {
                var arrGlDeBh = frmdehs.SelDwgj.Glde.Split(';');
                string strResult = frmdehs.SelDwgj.Glde;
                // str2 comes from the selected item's Thmc, while TypeName below comes from each
                // looked-up item's own Thmc. The trailing space stops a trailing empty part from
                // being dropped before ToShuZi.
                string str2 = frmdehs.SelDwgj.Thmc + " ";
                for (int i = 0; i < arrGlDeBh.Length; i++)
                {
                    var deCh = arrGlDeBh[i];
                    var deBm = DbEntrance.getInstance().DwgjFromDebh(dekGuid, deCh.ToUpper().Replace(Names.Add301301, ""), false).FirstOrDefault();
                    if (deBm != null)
                    {
                        var deHuanSuan = new DeHuanSuan();
                        deHuanSuan.Code = deBm.Debh;
                        deHuanSuan.Name = deBm.Demc;
                        // Rows start at coefficient 0, and BtnOk_Click skips zero rows, so codes
                        // left untouched do not reach the return string.
                        deHuanSuan.Coefficient = 0;
                        deHuanSuan.Label = Names.add403101;

                        //如果换算说明为插入式
                        if (strResult.IndexOf(Names.DengHao, StringComparison.Ordinal) >= 0
                            && str2.IndexOf(@",", StringComparison.Ordinal) < 0)
                        {
                            deHuanSuan.Result = (str2).ToShuZi();
                            deHuanSuan.OldHs = (str2).ToShuZi();
                            // TypeName is the per-unit amount as number text; CellEdit_EndEditing
                            // divides and multiplies by it.
                            deHuanSuan.TypeName = ((deBm.Thmc + " ").Split(','))[0].ToShuZi().ToString();
                        }
                        //如为插入式，选择题
                        else if (strResult.IndexOf(Names.DengHao, StringComparison.Ordinal) < 0 
                            && str2.IndexOf(@",", StringComparison.Ordinal) >= 0)
                        {
                            // Mode 1 returns the str2 part at the first position where deBm.Thmc
                            // is nonzero; mode 2 returns that Thmc number. For str2 "1,2 " and
                            // Thmc "0,5 ", these give 2 and 5.
                            deHuanSuan.Result = GetHsStr(str2, deBm.Thmc + " ", 1);
                            deHuanSuan.OldHs = GetHsStr(str2, deBm.Thmc + " ", 1);
                            deHuanSuan.TypeName = GetHsStr(str2, deBm.Thmc + " ", 2).ToString();
                        }
                        else
                        {
                            deHuanSuan.Result = (str2.Split(','))[i].ToShuZi();
                            deHuanSuan.OldHs = (str2.Split(','))[i].ToShuZi();
                            deHuanSuan.TypeName = ((deBm.Thmc + " ").Split(',' ))[i].ToShuZi().ToString();
                        }
                        ListDeHs.Add(deHuanSuan);
                    }
                }
            }

            #endregion

            #region 2、定额表头

            // Header rows start with Result false; FeetGrid_BeginningEdit blocks their Hs column,
            // so only BzXs can be edited.
            var listBz = DbEntrance.getInstance().GetBz(frmdehs.SelDwgj.DekID, frmdehs.SelDwgj.BzBh);
            foreach (var model in listBz)
            {
                var deHuanSuan = new DeHuanSuan();
                deHuanSuan.Code = model.BzBh;
                deHuanSuan.Name = model.BzSm;
                deHuanSuan.Coefficient = intBzcs;
                deHuanSuan.Label = Names.add403203;
                deHuanSuan.Result = false;
                ListDeHs.Add(deHuanSuan);
            }
            #endregion

            #region 3、人材机配比

            // Each ratio row's Result is the text "Bm Mc". OnDgDeHs_SelectionChanged splits it at
            // the first space to find the matching entry in ListPb.
            var listDepb = DbEntrance.getInstance().GetDePb(dekGuid, frmdehs.SelDwgj.Debh, true);
            if (listDepb.Any())
            {
                foreach (var model in listDepb)
                {
                    var deHuanSuan = new DeHuanSuan();
                    deHuanSuan.Code = model.Bm;
                    deHuanSuan.Name = model.Mc;
                    deHuanSuan.Coefficient = intBzcs;
                    deHuanSuan.Label =  Names.add403102 ;
                    deHuanSuan.Result = new string((model.Bm + " " + model.Mc).ToCharArray());
                    ListDeHs.Add(deHuanSuan);
                }
                // The lookup list is loaded only when m_intLx is 1. It reuses the project list
                // when that list's first item has the same DekID, and otherwise queries PbMx with
                // an empty filter. In every other case ListAllPb stays empty.
                if(frmdehs.m_intLx  == 1)
                {
                    if (frmdehs.gongchengview.vm.ucfbfxfz.vm.GetAllPb.Count > 0)
                    {
                        if (frmdehs.gongchengview.vm.ucfbfxfz.vm.GetAllPb[0].DekID == dekGuid)
                        {
                            // This assigns a reference, so ListAllPb and the project list are the
                            // same collection.
                            ListAllPb =  frmdehs.gongchengview.vm.ucfbfxfz.vm.GetAllPb;
                        }
                        else
                        {
                            if (dekGuid != "")
                                ListAllPb = new ObservableCollection<DeRcjDetail>(DbEntrance.getInstance().PbMx(dekGuid, ""));
                        }
                    }
                    else
                    {
                        if (dekGuid != "")
                            ListAllPb = new ObservableCollection<DeRcjDetail>(DbEntrance.getInstance().PbMx(dekGuid, ""));
                    }
                    
                }
                // 用于检索配比项目
                ListPb = new ObservableCollection<DeRcjDetail>(ListAllPb);
            }
            #endregion

            #region 4、主材

            // Main-material rows keep the quantity Sl as their coefficient, with the name and code
            // copied into TypeName and ParentTypeName. Their Hs, BzXs and ThMc cells can be
            // edited, but CellEdit_EndEditing does no recalculation for this label.
            var listDeZhuCai = DbEntrance.getInstance().GetDeZhuCai(dekGuid, frmdehs.SelDwgj.Debh);
            if (listDeZhuCai.Any())
            {
                foreach (var model in listDeZhuCai)
                {
                    var deHuanSuan = new DeHuanSuan();
                    deHuanSuan.Code = model.Bh;
                    deHuanSuan.Name = model.Mc;
                    deHuanSuan.Coefficient = model.Sl;
                    deHuanSuan.Label = Names.add403103;
                    deHuanSuan.TypeName = model.Mc;
                    deHuanSuan.ParentTypeName = model.Bh;
                    deHuanSuan.Result = 0m;
                    ListDeHs.Add(deHuanSuan);
                }
            }
            #endregion

            #region 5、定额含量

            // Only the first content record is used. BlClBh (codes) and Bl (values) are both
            // ':'-separated and paired by position.
            var oHanLiang = DbEntrance.getInstance().GetHhl(frmdehs.SelDwgj.DekID, frmdehs.SelDwgj.Debh).FirstOrDefault();
            if (oHanLiang != null)
            {
                var arrBL = oHanLiang.BlClBh.Split(':').ToList();
                var arrBLValue = oHanLiang.Bl.Split(':').ToList();

                // If more than one value is missing, the whole section is skipped; with codes
                // A:B:C and the single value 30, no rows are added.
                if (arrBLValue.Count < arrBL.Count - 1)
                    return;
                // When exactly one value is missing, the last material gets the remainder. The
                // list is seeded from the codes and the last slot starts at 100. The given
                // values are copied over the front slots, and each of them is then subtracted from
                // the last slot. For example, codes A:B:C with values 30:20 leave C at 50.
                if (arrBLValue.Count < arrBL.Count)
                {
                    // The given values are copied aside before arrBLValue is cleared and rebuilt
                    // from the codes.
                    var templist = arrBLValue.ToList();
                    arrBLValue.Clear();
                   
                    arrBLValue = arrBL.ToList();
                    arrBLValue[arrBL.Count - 1] = "100";
                    for (int j = 0; j < templist.Count; j++)
                    {
                        if (j < arrBL.Count)
                        {
                            arrBLValue[j] = templist[j];
                        }
                    }
                    for (int j = 0; j < arrBL.Count - 1; j++)
                    {
                        arrBLValue[arrBL.Count - 1] = (arrBLValue[arrBL.Count - 1].StringToDecimal() - arrBLValue[j].StringToDecimal()).ToString();
                    }
                }

                // Codes that GetRcjZm does not find are skipped, but their index is still used, so
                // the remaining values stay paired with their codes. ParentTypeName keeps the raw
                // Bl string, not the completed list.
                for (int i = 0; i < arrBL.Count; ++i)
                {
                    var oClFhl = DbEntrance.getInstance().GetRcjZm(frmdehs.SelDwgj.DekID, arrBL[i]).FirstOrDefault();
                    if (oClFhl != null)
                    {
                        var deHuanSuan = new DeHuanSuan();
                        deHuanSuan.Code = oClFhl.Bm;
                        deHuanSuan.Name = oClFhl.Mc;
                        deHuanSuan.Coefficient = intBzcs;
                        deHuanSuan.Label = Names.add403202;
                        deHuanSuan.TypeName = (oClFhl.Mc);
                        deHuanSuan.ParentTypeName = (oHanLiang.Bl);
                        deHuanSuan.Result = arrBLValue[i].StringToDecimal();
                        deHuanSuan.OldHs = arrBLValue[i].StringToDecimal();
                        ListDeHs.Add(deHuanSuan);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Scans the comma parts of b and stops at the first one that is nonzero. Mode 1 returns
        /// the part of a at that index, and any other mode returns the b number. If every part is
        /// zero, it returns 0.
        /// </summary>
        private decimal GetHsStr(string a, string b, int c)
        {
            decimal hxS1 = 0;
            var arrZsgd = b.Split(',');
            for (int i = 0; i < arrZsgd.Length; i++)
            {
                if (arrZsgd[i].ToShuZi() != 0)
                {
                    if (c == 1)
                    {
                       hxS1 = (a.Split(',')[i]).ToShuZi();
                    }
                    else
                    {
                        hxS1 = arrZsgd[i].ToShuZi();
                    }
                    break;
                }
            }
            return hxS1;
        }

        #endregion

        #region 事件处理

        /// <summary>
        /// FinishEditing runs first so a pending cell edit goes through CellEdit_EndEditing before
        /// the coefficients are read. m_strReturn_glde is set only when Names.add403101 rows exist,
        /// but m_bolOk is always set.
        /// </summary>
        public void BtnOk_Click()
        {
            frmdehs.dgDeHs.FinishEditing();
            if (ListDeHs.Any(h => h.Label == Names.add403101))
            {
                var deHuanSuan = ListDeHs.Where(h => h.Label == Names.add403101).ToList();
                string str = "";
                const int value = 1;
                foreach(var item in deHuanSuan)
                {
                    // Example with coefficients X = 1, Y = 0.5 and Z = 0: X is written as
                    // left+X+Rig, then douhao, then left+Y+Rig+"+0.5", and Z is left out.
                    if (item.Coefficient != 0)
                    {
                        if (item.Coefficient == value)
                        {
                            if (str == "")
                            {
                                str = Names.left + item.Code + Names.Rig;
                            }
                            else
                            {
                                str = str + Names.douhao + Names.left + item.Code + Names.Rig;
                            }
                        }
                        else
                        {
                            if (str == "")
                            {
                                str = Names.left + item.Code + Names.Rig + "+" + item.Coefficient;
                            }
                            else
                            {
                                str = str + Names.douhao + Names.left + item.Code + Names.Rig + "+" + item.Coefficient;
                            }
                        }
                    }
                }
                frmdehs.m_strReturn_glde = str;
            }
            frmdehs.m_bolOk = true;
            frmdehs.Close();
        }

        /// <summary>
        /// Closes without setting m_bolOk or m_strReturn_glde.
        /// </summary>
        public void BtnClose_Click()
        {
            frmdehs.Close();
        }

        /// <summary>
        /// Links BeginningEdit to CellEditEnded. It is set only when the edited row has a
        /// DeHuanSuan, and an end-edit that arrives without it is cancelled. It is also set when
        /// BeginningEdit itself cancels the edit.
        /// </summary>
        private bool isEditing;
        private void CellEdit_EndEditing(object a, CellEditEventArgs b)
        {
            if (!isEditing)
            {
                b.Cancel = true;
                return;
            }
            isEditing = false;
            var fg = a as C1FlexGrid;
            if (b.Row >= fg.Rows.Count || b.Row < 0) return;
            if (b.Column >= fg.Columns.Count || b.Column < 0) return;
            var obj = fg.Rows[b.Row].DataItem as DeHuanSuan;
            string prop = fg.Columns[b.Column].ColumnName;
            switch (prop)
            {
                case "Hs":
                    // strOldZsl is the cell text saved in BeginningEdit; if the text is unchanged,
                    // nothing is recalculated.
                    if (obj.Result.ToString() == strOldZsl) return;
                    if (obj.Label == Names.add403101)
                    {
                        // Accepts one or more digits, then at most one character of any kind, then
                        // up to four digits; on a mismatch the old text is put back.
                        if (!new Regex("^\\d+.{0,1}\\d{0,4}$").IsMatch(obj.Result.ToString()))
                        {
                            MessageBox.Show("请输入正实数", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            obj.Result = strOldZsl;
                            return;
                        }
                        // Guards the division below against a zero TypeName and refuses edits when
                        // the original amount is zero.
                        if (obj.TypeName == "0" || obj.OldHs.ToString() == "0")
                        {
                            MessageBox.Show("这部分数量原来为0，不能修改主材数量", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                        // Coefficient is (new − old) / per-unit amount, rounded to 6 places. With
                        // OldHs 10, TypeName 2 and a new value of 14, it gives 2. The int
                        // round-trip drops the trailing zeros of 2.000000, so BtnOk_Click writes
                        // "2" and treats 1 as the plain form.
                        decimal deBzxs = Math.Round((obj.Result.ToString().StringToDecimal() - obj.OldHs.ToString().StringToDecimal()) / obj.TypeName.StringToDecimal(), 6); 
                        if (deBzxs == (int)deBzxs) deBzxs = (int)deBzxs;
                        obj.Coefficient = deBzxs;
                    }
                    break;
                case "BzXs":
                    if (obj.Coefficient.ToString() == strOldZsl) return;
                    if (obj.Label == Names.add403101)
                    {
                        
                        if (obj.TypeName == "0" || obj.OldHs.ToString() == "0")
                        {
                            MessageBox.Show("这部分数量原来为0，不能修改主材数量", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            return;
                        }
                        if (obj.Coefficient.HasValue)
                        {
                            // The reverse of the Hs case: Result = coefficient × per-unit amount +
                            // OldHs, so 2 × 2 + 10 gives 14. A null coefficient leaves Result
                            // unchanged.
                            decimal deBzxs = Math.Round(obj.Coefficient.Value * obj.TypeName.StringToDecimal() + obj.OldHs.ToString().StringToDecimal(), 6);
                            obj.Result = deBzxs;
                        }
                    }
                    break;
                default:
                    return;
            }
            // Redraws the grid so the recomputed value in the other column is shown.
            fg.Invalidate();
        }

        /// <summary>
        /// Decides which labels may edit which column and saves the old text for
        /// CellEdit_EndEditing. BzXs is open to header, Names.add403101 and main-material rows, and
        /// ThMc only to main-material rows. strOldZsl is not updated for other columns.
        /// </summary>
        private void FeetGrid_BeginningEdit(object a,CellEditEventArgs b)
        {
            var fg = a as C1FlexGrid;
            var obj = fg.Rows[b.Row].DataItem as DeHuanSuan;
            string prop = fg.Columns[b.Column].ColumnName;
            if (obj != null)
            {
                isEditing = true;
                switch (prop)
                {
                    case "BzXs":
                        if (obj.Label != Names.add403203 && obj.Label != Names.add403101 && obj.Label != Names.add403103)
                            b.Cancel = true;
                        strOldZsl = obj.Coefficient.ToString();
                        break;
                    case "Hs":
                        if (obj.Label == Names.add403203)
                            b.Cancel = true;
                        strOldZsl = obj.Result.ToString();
                        break;
                    case "ThMc":
                        if (obj.Label != Names.add403103)
                            b.Cancel = true;
                        strOldZsl = obj.Name;
                        break;
                }
            }
        }

        private string strOldZsl = string.Empty;

        /// <summary>
        /// Shows the help text for the selected row's label; content rows (Names.add403202) have no
        /// case, so their text stays as it was.
        /// </summary>
        private void OnDgDeHs_SelectionChanged(object a,CellRangeEventArgs e)
        {
            if(SelDehs == null) return;
            var prop = SelDehs.Label;
            switch(prop)
            {
                case Names.add403101:
                    frmdehs.TxtHsXx.Text = Names.AddsetInfo01;
                    break;
                
                case Names.add403102:
                    frmdehs.TxtHsXx.Text = Names.addSetInfo102;

                    // Finds the ratio entry by the code before the first space and opens the
                    // editor when the Hs column is selected.
                    string curPb = SelDehs.Result.ToString().Split(' ')[0];
                    SelPb = ListPb.FirstOrDefault(h => h.Bm == curPb);

                    if (frmdehs.dgDeHs.Selection.Column == frmdehs.dgDeHs.Columns["Hs"].Index)
                        frmdehs.dgDeHs.StartEditing(false);
                    break;

                case Names.add403203:
                    frmdehs.TxtHsXx.Text = Names.addSetInfo103;
                    break;

                case Names.add403103:
                    if (GlobalZaoJia.gSet.UserDef.Basic.IsZcDjCsj)
                        frmdehs.TxtHsXx.Text = Names.setInfo105;
                    else
                        frmdehs.TxtHsXx.Text = Names.seInfo106;
                    break;
            }
        }

        /// <summary>
        /// Restores the window position saved by OnWindow_Unloaded; if reading or applying it
        /// fails, a log line is written and the default position is kept.
        /// </summary>
        private void Page_Loaded(object a,RoutedEventArgs b)
        {
            frmdehs.dgDeHs.AutoSizeRows(0, ListDeHs.Count - 1, 2);
            try
            {
                var rv = new RegEditHelper(GlobalZaoJia.gSet.Version.Title);
                GcFuctionHelper.SetWindowPos(frmdehs, rv.GetRegistData(Names.same401101).StringToDouble(), rv.GetRegistData(Names.add401102).StringToDouble(), rv.GetRegistData(Names.add401103).StringToDouble(), rv.GetRegistData(Names.add401104).StringToDouble());
            }
            catch (Exception)
            {
                GlobalZaoJia.WriteLog(Names.add401105);
            }
        }

        /// <summary>
        /// A minimized window's position is not saved. The values are written with the invariant
        /// culture, so the decimal separator does not depend on the user's locale.
        /// </summary>
        private void OnWindow_Unloaded(object a, RoutedEventArgs b)
        {
            try
            {
                if (frmdehs.WindowState != WindowState.Minimized)
                {
                    RegEditHelper rv = new RegEditHelper(GlobalZaoJia.gSet.Version.Title);
                    rv.WTRegedit(Names.same401101, frmdehs.Left.ToString(CultureInfo.InvariantCulture));
                    rv.WTRegedit(Names.add401102, frmdehs.Top.ToString(CultureInfo.InvariantCulture));
                    rv.WTRegedit(Names.add401103, frmdehs.Width.ToString(CultureInfo.InvariantCulture));
                    rv.WTRegedit(Names.add401104, frmdehs.Height.ToString(CultureInfo.InvariantCulture));
                }
            }
            catch (Exception)
            {
                GlobalZaoJia.WriteLog(Names.add401106);
            }
        }

        #endregion

        public DeHuanSuan SelDehs
        {
            get => seldehs;
            set
            {
                if(!Equals(seldehs,value))
                {
                    seldehs = value;
                    OnPropertyChanged("SelDehs");
                }
            }
        }

        public DeRcjDetail SelPb
        {
            get => selpb;
            set
            {
                if(!Equals(selpb,value))
                {
                    selpb = value;
                    OnPropertyChanged("SelPb");
                }
            }
        }
        /// <summary>
        /// Case-sensitive ordinal substring match on the name; an empty filter matches every entry.
        /// </summary>
        public void ShowPb(string strPbmc)
        {
            ListPb = ListAllPb.Where(h => h.Mc.IndexOf(strPbmc, StringComparison.Ordinal) >= 0).ToObservableCollection();
        }

        /// <summary>
        /// intRow indexes the current filtered ListPb, not ListAllPb. The picked entry is written
        /// into the selected row as "Bm Mc", the same format used for the ratio rows in
        /// XianShiDeHsData, and editing then restarts.
        /// </summary>
        public void DoubleClickPb(int intRow)
        {
            if (frmdehs.dgDeHs.Selection.Row < 0) return;
            if (intRow < 0) return;
            DeHuanSuan obj = frmdehs.dgDeHs.Rows[frmdehs.dgDeHs.Selection.Row].DataItem as DeHuanSuan;
            DeRcjDetail rcjmx = ListPb[intRow];
            if (obj != null)  obj.Result = new string((rcjmx.Bm + " " + rcjmx.Mc).ToCharArray());
            obj.isdropdownopen = false;
            frmdehs.dgDeHs.StartEditing(false);
        }

        /// <summary>
        /// Stores the inverse of the checkbox in IsBeiZhu and saves only that one setting.
        /// </summary>
        public void ChkShow_Click()
        {
            if (frmdehs.ChkShow.IsChecked == true)
                GlobalZaoJia.gSet.UserDef.Basic.IsBeiZhu = false;
            else
                GlobalZaoJia.gSet.UserDef.Basic.IsBeiZhu = true;
            Settings.getInstance().SaveConfigUserDefBasicSingle("IsBeiZhu");
        }
    }
}
