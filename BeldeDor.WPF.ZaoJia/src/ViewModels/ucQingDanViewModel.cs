/*
 * Drives a tree grid of items from a selectable library. On the first Loaded event, the library
 * combo box is filled from the global library list, and the tree for the library code stored in
 * the project properties is loaded. Choosing another library reloads the tree and writes its code
 * back to those properties. A double-click or the insert command passes items to the section view
 * model's SelectFBQD_SelAll, and SelChild can add the ancestors it finds by scanning backwards on
 * Fbcch. The insert-children checkbox is read from and saved to an INI file in the application
 * directory.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Views;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels {
    public class ucQingDanViewModel : ModelBase, IDisposable {
        /// <summary>
        /// _IntLX sets the mode. Only 1 enables double-click insertion and the query-type settings.
        /// Other values change the tree argument and collapse the tree on load.
        /// </summary>
        public ucQingDanViewModel(ucQingDanView _frm2013qd, int _IntLX) {
            this.frm2013qd = _frm2013qd; this.IntLX = _IntLX;
            frm2013qd.Loaded += new RoutedEventHandler(frm2013qd_Loaded);
            frm2013qd.fgQingDan.DoubleClick += new MouseButtonEventHandler(fgQingDan_DoubleClick);
            frm2013qd.QdChaXun.TxtSearch.KeyUp += new KeyEventHandler(TxtSearch_KeyUp);
            frm2013qd.QdChaXun.BtnChaXun.Click += new EventHandler<ExecuteRoutedEventArgs>(BtnChaXun_Click);
            frm2013qd.CmbQDK.SelectionChanged += new SelectionChangedEventHandler(CmbQDK_SelectionChanged);
            // Both buttons go through btnExpPand; 1 expands every group, and any other value
            // collapses them.
            frm2013qd.btnExpandAll.Click += (s, e) => btnExpPand(1);
            frm2013qd.btnCollapseAll.Click += (s, e) => btnExpPand(2);
            frm2013qd.fgQingDan.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.CellRange);
            frm2013qd.fgQingDan.HeadersVisibility = HeadersVisibility.None;//隐藏行头列头
            frm2013qd.fgQingDan.TreeIndent = 14;
            frm2013qd.fgQingDan.CellFactory = new QdToolTipCellFactory();
            LstQdxm = new ObservableCollection<ZaoJia_Qd_Qdxm>();
            YssFont = GlobalZaoJia.gSet.UserDef.Fonts.YssFont;

            // This runs after frm2013qd is assigned because it sets chkInsertSet on the view.
            LoadSetData();
        }
        /// <summary>
        /// 下拉列表选择事件
        /// </summary>
        private void CmbQDK_SelectionChanged(object sender, SelectionChangedEventArgs e) {
            // Changes are ignored until the first Loaded pass ends, including any that setting
            // CmbQDK.Text in XianShiQdTree triggers, so the first load neither reloads nor
            // rewrites the stored library.
            if (!bolXianShi) return;
            // Libraries are matched by display name, the string added to the combo in Loaded, so
            // the first library with that name wins.
            QdList qdk = GlobalZaoJia.gSet.DeData.QdList.FirstOrDefault(h => h.QdkMc == frm2013qd.CmbQDK.SelectedItem.ToString());
            if (qdk != null) {
                XianShiQdTree(qdk.QdGf);
                // The library code is saved in the project properties, so ChaZhaoDuiYingQingDan
                // reopens this library next time.
                frm2013qd.gongchengview.vm.Dwgc_property.SetValue("CstrSystemGUIDSetY", "qdk", qdk.QdGf);
            } 
        }
        /// <summary>
        /// 查询清单
        /// </summary>
        private void BtnChaXun_Click(object sender, RoutedEventArgs e) {
            BtnChaXun();
        }

        private void fgQingDan_DoubleClick(object sender, MouseButtonEventArgs e) {
            // Selection.Row is negative when nothing is selected; only mode 1 checks this.
            int index = frm2013qd.fgQingDan.Selection.Row;
            switch (IntLX) {
                case 1:                    
                    if (index < 0) {
                        return;
                    }
                    GroupRow grdQdmc = (GroupRow)(frm2013qd.fgQingDan.Rows[index] as GroupRow);
                    if (grdQdmc.IsCollapsed == true) {
                        grdQdmc.IsCollapsed = false;
                    }

                    ZaoJia_Qd_Qdxm bolqd = grdQdmc.DataItem as ZaoJia_Qd_Qdxm;
                    // A leaf row is always inserted; a row with children is inserted only when
                    // chkInsertfb is checked, otherwise the double-click just expands it.
                    if (bolqd !=null && (frm2013qd.chkInsertfb.IsChecked==true || !grdQdmc.HasChildren)) {
                        List<ZaoJia_Qd_Qdxm> lstAllFb = new List<ZaoJia_Qd_Qdxm>();
                        // Ancestors come first in root-first order, then the clicked item, e.g.
                        // its level-1 and level-2 parents followed by the level-3 item.
                        if (frm2013qd.chkInsertSet.IsChecked == true) lstAllFb.AddRange(SelChild(bolqd));
                        lstAllFb.Add(bolqd);
                        frm2013qd.gongchengview.vm.fbfx.vm.SelectFBQD_SelAll(lstAllFb, LstQdxm, true, grdQdmc.HasChildren, frm2013qd.chkInsertSet.IsChecked == true);
                        return;
                    }
                    break;
                case 2:
                    break;
            }
        }
        public ObservableCollection<ZaoJia_Qd_Qdxm> LstQdxm {
            get { return _LstQdxm; }
            // Unlike the other setters, this one notifies on every assignment, even with the same
            // reference.
            set {
                _LstQdxm = value;
                OnPropertyChanged("LstQdxm");
            }
        }

        void frm2013qd_Loaded(object sender, RoutedEventArgs e) {
            if (bolXianShi) return;
            foreach (QdList qdk in GlobalZaoJia.gSet.DeData.QdList) {
                frm2013qd.CmbQDK.Items.Add(qdk.QdkMc);
            }
            // bolXianShi is still false here, so XianShiQdTree skips collapsing, and the next step
            // decides it by mode.
            ChaZhaoDuiYingQingDan();
            if (IntLX != 1) {
                QdTreeCollapseGroups();
            }
            bolXianShi = true;
        }
        /// <summary>
        /// 查找对应的清单
        /// </summary>
        public void ChaZhaoDuiYingQingDan() {
            string strqdGF = frm2013qd.gongchengview.vm.Dwgc_property.GetValue("CstrSystemGUIDSetY", "qdk");
            // With no stored library code, the tree keeps the empty collection from the
            // constructor.
            if (string.IsNullOrEmpty(strqdGF)) return; 
            XianShiQdTree(strqdGF);
        }
        /// <summary>
        /// 查找清单树
        /// </summary>
        public void XianShiQdTree(string strQdgf) {
            // GetQdTree gets 0 in mode 1 and 1 otherwise; the result is wrapped in a new
            // collection that replaces the bound one.
            LstQdxm = IntLX==1?new ObservableCollection<ZaoJia_Qd_Qdxm>(DbEntrance.getInstance().GetQdTree<ZaoJia_Qd_Qdxm>(strQdgf, 0)):
                new ObservableCollection<ZaoJia_Qd_Qdxm>(DbEntrance.getInstance().GetQdTree<ZaoJia_Qd_Qdxm>(strQdgf, 1));
            
            //刷新下拉框
            QdList qdk = GlobalZaoJia.gSet.DeData.QdList.FirstOrDefault(h => h.QdGf == strQdgf);
            if (qdk != null) {
                // The combo box is synced by library code, because the tree may be loaded from the
                // stored setting rather than from a combo choice.
                frm2013qd.CmbQDK.Text = qdk.QdkMc;
            }

            // After the first load, every reload collapses the tree again.
            if (bolXianShi) QdTreeCollapseGroups();
        }
        /// <summary>
        /// 分解
        /// </summary>
        public void QdTreeCollapseGroups() {
            // Both branches collapse to level 0, so the mode does not change the result.
            switch (IntLX) {
                case 1:
                    frm2013qd.fgQingDan.CollapseGroupsToLevel(0);
                    break;
                default:
                    frm2013qd.fgQingDan.CollapseGroupsToLevel(0);
                    break;
            }
        }
        
        public void Dispose() {
            // Only the backing field is cleared; every event handler hooked in the constructor
            // stays attached.
            _LstQdxm = null;
        }

        public void BtnChaXun() {
            // Each call opens a new non-modal window. Mode 1 sets the query-type fields, and other
            // modes keep the window's defaults.
            StandardQueryWindow _frmteshu = new StandardQueryWindow(frm2013qd.gongchengview);
            switch (IntLX) {
                case 1:
                    _frmteshu.m_IntQdLX = 1;
                    _frmteshu.m_ChaXunLX = 0;
                    break;
                case 2:
                    break;
            }
            _frmteshu.m_IntYSS = 1;
            // Placeholder text counts as an empty name filter.
            if (frm2013qd.QdChaXun.SearchText == frm2013qd.QdChaXun.BlankText) {
                _frmteshu.m_StrMCFilter = "";
                _frmteshu.TextMC.Text = "";//名称
            } else {
                _frmteshu.m_StrMCFilter = frm2013qd.QdChaXun.SearchText;
                _frmteshu.TextMC.Text = frm2013qd.QdChaXun.SearchText;//名称
            }

            _frmteshu.Owner = frm2013qd.gongchengview.vm.main;
            // The search runs before Show, so the window opens with results already listed.
            _frmteshu.vm.BtnSearch();
            _frmteshu.Show();
        }

        private void TxtSearch_KeyUp(object sender, KeyEventArgs e) {
            if (e.Key == Key.Return) {
                BtnChaXun();
            }
        }
       
        /// <summary>
        /// 插入选中清单
        /// </summary>
        public void btnInsertSelQd_Click() {
            //将选中的清单放到分部分项
            frm2013qd.gongchengview.vm.fbfx.vm.SelectFBQD_SelAll(LstQdxm.Where(h => h.IsSel).ToList(), LstQdxm, false, true, frm2013qd.chkInsertSet.IsChecked == true);
        }

        /// <summary>
        /// 选中下级
        /// </summary>
        public void SelChildren(bool Issel) {
            // Descendants are the contiguous rows after the current one with a larger Fbcch. For
            // example, current level 2 with following levels 3, 3, 2 changes only the two level-3
            // rows.
            ZaoJia_Qd_Qdxm cur = frm2013qd.fgQingDan.Rows[frm2013qd.fgQingDan.Selection.Row].DataItem as ZaoJia_Qd_Qdxm;
            if (cur == null) return;

            for (int i = frm2013qd.fgQingDan.Selection.Row + 1; i < LstQdxm.Count; i++) {
                ZaoJia_Qd_Qdxm row = frm2013qd.fgQingDan.Rows[i].DataItem as ZaoJia_Qd_Qdxm;
                if (row.Fbcch <= cur.Fbcch) break; //如果小于等于，跳出循环。
                row.IsSel=Issel;
            }

            //选中上级
            foreach (ZaoJia_Qd_Qdxm parent in SelChild(cur)) {
                if (Issel) parent.IsSel=Issel;
            }
        }
        /// <summary>
        /// 选中挨近的上层清单
        /// </summary>
        List<ZaoJia_Qd_Qdxm> SelChild(ZaoJia_Qd_Qdxm QdChild) {
            List<ZaoJia_Qd_Qdxm> lstResult = new List<ZaoJia_Qd_Qdxm>();
            int parentLevel = QdChild.Fbcch;
            // Scanning backwards, each row shallower than the last level found is the nearest
            // ancestor at that depth. For levels [1,2,2,3] starting from index 3, it keeps index 2
            // and then index 0. An item not in the list gives IndexOf -1, so no rows are scanned.
            for (int i = LstQdxm.IndexOf(QdChild) - 1; i >= 0; i--) {
                ZaoJia_Qd_Qdxm row = LstQdxm[i];
                if (row.Fbcch < parentLevel) {
                    parentLevel = row.Fbcch;
                    // Inserting at the front gives root-first order.
                    lstResult.Insert(0, row);
                }
            }
            return lstResult;
        }


        /// <summary>
        /// 展开，收缩清单树
        /// </summary>
        public void btnExpPand(int intlx) {
            foreach (GroupRow grdQdmc in frm2013qd.fgQingDan.Rows) {
                grdQdmc.IsCollapsed = (intlx == 1) ? false : true;
            }
        }

        /// <summary>
        /// 展开到层次
        /// </summary>
        public void btnExpPandCch() {
            string strinput = InputBox.ShowInputBox("输入展开层次", "输入展开层次:", "1");
            // A cancelled or empty input leaves the tree unchanged.
            if (string.IsNullOrEmpty(strinput)) return;
            int cch = strinput.StringToInt();

            // Each row is collapsed first and then expanded if its level is below the input. With
            // 2, level-1 groups open to show level-2 rows, and deeper groups stay closed.
            foreach (GroupRow grdQdmc in frm2013qd.fgQingDan.Rows) {
                grdQdmc.IsCollapsed = true;

                ZaoJia_Qd_Qdxm bolqd = grdQdmc.DataItem as ZaoJia_Qd_Qdxm;
                if (bolqd.Fbcch < cch) {
                    grdQdmc.IsCollapsed = false;

                }
            }
        }
        /// <summary>
        /// 显示行头行头
        /// </summary>
        public void ShowColHeader() {
            frm2013qd.fgQingDan.HeadersVisibility = HeadersVisibility.Column;
        }




        /// <summary>
        /// 初始模块设置
        /// </summary>
        void LoadSetData() {
            string szTem = string.Empty;
            StringBuilder sbPriV = new StringBuilder(255);
            // Reads up to 255 characters from LdSetData.ini in the application base directory; an
            // empty value leaves the checkbox at its default.
            DllAPIHelp.GetPrivateProfileString("CLAEgvoYGF", "CstrODQDXGGBOOL", "", sbPriV, 255, AppDomain.CurrentDomain.BaseDirectory + @"\LdSetData.ini");
            szTem = sbPriV.ToString();
            if (!string.IsNullOrEmpty(szTem)) {
                frm2013qd.chkInsertSet.IsChecked = szTem.StringToBool();
            }
            sbPriV = null;
        }
        /// <summary>
        /// 保存模块设置
        /// </summary>
        public void SaveSetData() {
            // A nullable bool's ToString gives "True", "False" or an empty string, and LoadSetData
            // skips the empty case.
            DllAPIHelp.WritePrivateProfileString("CLAEgvoYGF", "CstrODQDXGGBOOL", frm2013qd.chkInsertSet.IsChecked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"\LdSetData.ini");
        }



        private ObservableCollection<ZaoJia_Qd_Qdxm> _LstQdxm;
        /// <summary>
        /// 字体
        /// </summary>
        private UserDef_FontStyle _YssFont;
        public UserDef_FontStyle YssFont {
            get { return _YssFont; }
            set {
                _YssFont = value;
                OnPropertyChanged("YssFont");
            }
        }

        private ucQingDanView frm2013qd;
        /// <summary>
        /// Set at the end of the first Loaded pass; it gates combo handling, reloading the combo
        /// and collapsing after reloads.
        /// </summary>
        private bool bolXianShi;
        private int IntLX;
    }
}
