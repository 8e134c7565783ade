/*
 * Edits the list of extra names for one quota entry: StrDEBH is the entry and strDekid is its
 * package, and both must be set before the window loads. On load it shows the entry's number, name
 * and unit. When the package file exists and quota editing is enabled, it splits the stored
 * '|'-separated names into grid rows. Add, Insert and Delete change the bound collection directly.
 * Save joins the non-empty names with '|', writes them to the dwgj table and closes the window.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// 定额名称管理
    /// </summary>
    public partial class frmDingEMCGL   
    {
        //当前定额包编号和当前定额编号
        public string StrDEBH;
        public string strDekid;

        private ObservableCollection<Views.Demcgl.ItemNameRecord> _listDemc;
        /// <summary>
        /// The setter only swaps the reference and raises no change notification, so the grid sees
        /// the collection only through the ItemsSource assignment during load.
        /// </summary>
        public ObservableCollection<Demcgl.ItemNameRecord> ListDemc
        {
            get { return this._listDemc; }
            set
            {
                if (this._listDemc != value)
                {
                    this._listDemc = value;
                }
            }
        }

        public frmDingEMCGL()
        {
            InitializeComponent();
            ListDemc = new BindableCollection<Demcgl.ItemNameRecord>();
            Dg_DEMC.SetFgDefaultShowNum(SelectionMode.RowRange);

        }
        /// <summary>
        /// 添加前缀
        /// </summary>
        private void Add_Clik(object sender, RoutedEventArgs e)
        {
            Demcgl.ItemNameRecord demc = new Demcgl.ItemNameRecord();
            demc.Demc = "";
            this.ListDemc.Add(demc);
        }
        /// <summary>
        /// 插入单行
        /// </summary>
        private void Insert_Clik(object sender, RoutedEventArgs e)
        {
            if (Dg_DEMC.Rows.Count< 1) return;
            if (Dg_DEMC.Selection.Row < 0)return;
              
            Demcgl.ItemNameRecord demc = new Demcgl.ItemNameRecord();
            demc.Demc = "";
            // The new blank row goes in at the selected row's index, pushing that row down; with
            // an empty grid or no selection nothing is added.
            this.ListDemc.Insert(Dg_DEMC.Selection.Row, demc);
        }
        /// <summary>
        /// 删除选择行
        /// </summary>
        private void Delete_Clik(object sender, RoutedEventArgs e)
        {
            if (Dg_DEMC.Rows.Count< 1) return;
            if (Dg_DEMC.Selection.Row < 0)return;
            foreach (Demcgl.ItemNameRecord item in Dg_DEMC.SelectedItems)
            {
                this.ListDemc.Remove(item);
            }
        }

        private void FrmDingEMCGL_Loaded(object sender, RoutedEventArgs e)
        {

            try
            {
                // This takes the first matching dwgj record. If none exists, adebh is null and the
                // empty catch below skips the rest of loading, so the list is not rebuilt and
                // ItemsSource stays unset.
                var adebh = DbEntrance.getInstance().DwgjFromDebh(strDekid, StrDEBH, false).FirstOrDefault();

                LblSM.Text = "当前定额(编号" + adebh.Debh + "),(名称" + adebh.Demc + ")(单位" + adebh.Dw;
                if (this.ListDemc.Any()) this.ListDemc.Clear();
                // The list is cleared before these checks, so a missing package file or disabled
                // editing leaves it empty, with ItemsSource never assigned.
                if (!GcDataArrange.IsDeFileExist(strDekid)) return;

                if (!GlobalZaoJia.gSet.UserDef.Basic.IsDingEEdit) return; //定额不能编辑

                var sRe = string.Empty;
                sRe = DbEntrance.getInstance().SelectDemc(strDekid, StrDEBH);
                if ((sRe ?? "").Trim() != "")
                {
                    // Example: a stored value '|A|B' splits into '', 'A' and 'B', and the blank
                    // piece is dropped, which gives two rows.
                    foreach (var item in sRe.Split('|').Where(h => h.Trim() != "").ToObservableCollection())
                    {
                        Demcgl.ItemNameRecord demc = new Demcgl.ItemNameRecord();
                        demc.Demc = item;
                        this.ListDemc.Add(demc);
                    }
                }

                Dg_DEMC.ItemsSource = ListDemc;
                if (Dg_DEMC.Rows.Count > 0)
                {
                    Dg_DEMC.Select(0, 0);
                }
            }
            catch (System.Exception)
            {
               
            }
        }
        /// <summary>
        /// 保存定额名称
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)   
        {
            try
            {
                if (!GlobalZaoJia.gSet.UserDef.Basic.IsDingEEdit) return; //定额不能编辑

                if (!GcDataArrange.IsDeFileExist(strDekid)) return;

                string nDemc = "";
                // Example: rows 'A', '' and 'B' produce '|A|B', because each kept name gets a
                // leading '|' and empty names are skipped.
                foreach (Demcgl.ItemNameRecord demc in ListDemc)
                {
                    if (!String.IsNullOrEmpty(demc.Demc))
                    {
                        nDemc = nDemc + "|" + demc.Demc;
                    }
                }

                string sDebh = (StrDEBH ?? "").Replace("'", "''");
                if (nDemc == "")
                {
                    // With no non-empty names left, demc1 is cleared and demc is reset to
                    // Rowdemc.
                    DbEntrance.getInstance().SetSqlUpdate(strDekid, "update dwgj set demc1='',demc=Rowdemc where debh='" + sDebh + "'");
                }
                else
                {
                    // demc1 stores the joined names alone, while demc gets them in front of
                    // Rowdemc through SQL || concatenation, so with '|A|B' demc becomes '|A|B'
                    // followed by Rowdemc.
                    DbEntrance.getInstance().SetSqlUpdate(strDekid, "update dwgj set demc1='" + nDemc.Replace("'", "''") + "',demc='" + nDemc.Replace("'", "''") + "'||Rowdemc where debh='" + sDebh + "'");
                }
                // The window closes only after the update returns; if it throws, the empty catch
                // keeps the window open.
                this.Close();
            }
            catch (System.Exception)
            {
                
            }
        }
        /// <summary>
        /// 取消
        /// </summary>
        private void BtnExit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
