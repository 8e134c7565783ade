/*
 * Sets prices and units on the selected sub-item of the division view model and on its material
 * rows. AddOneQdZhysDlf fills a CostItem3 with a new number, an escaped name and a unit conversion
 * factor read from the unit's first character; when a price is given, it also adds a linked
 * material CostItem and reprocesses it through GcDataArrange.ChuliDezc. ApplyPriceToRows and
 * ApplyPriceDirect put a price on the first qualifying material row in dg_djzc, or create one if
 * there is none. Both reach SetItemPrice, which writes the price into Csdj or Hsdj depending on a
 * user setting and then recalculates through GcDataArrange. CheckConversionFactor asks before
 * correcting a factor that does not match the unit.
 */
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// 定额来的子目
        /// </summary>
        /// <param name="zhys"></param>
        /// <param name="StrMC"></param>
        /// <param name="StrDw"></param>
        /// <param name="DblGCL"></param>
        /// <param name="DblDJ"></param>
        public void AddOneQdZhysDlf(CostItem3 zhys, string StrMC, string StrDw, decimal DblGCL, decimal DblDJ)
        {
            zhys.Zmlb = "分项";


            // The number is assigned before the material row below is built, because dezc.Bh
            // copies zhys.Bh.
            zhys.Bh = this.GetQuer_Max_OneRow_Bh();
            // Only <, > and " are replaced with entities; Zhmc then copies the escaped name.
            zhys.Mc = StrMC.Replace("<", "&lt;");
            zhys.Mc = zhys.Mc.Replace(">", "&gt;");
            zhys.Mc = zhys.Mc.Replace("\"", "&quot;");
            zhys.Zhmc = zhys.Mc;
            zhys.Zhxs = 1;
            zhys.Dw = StrDw;
            zhys.Cgdw = StrDw;

            // Cysl starts equal to Yssl and keeps that value unless a unit prefix below scales it.
            zhys.Cysl = DblGCL;
            zhys.Yssl = DblGCL;


            // The prefixes 十, 百, 千 and 万 (ten, hundred, thousand, ten thousand) set the factor,
            // and Cgdw becomes the unit without its prefix. For example, Dw "十m" with DblGCL 2.5
            // gives Cgdw "m", Zhxs 10, Yssl 2.5 and Cysl 25. A single first character can match at
            // most one of these branches, and a one-character unit keeps factor 1.
            if (zhys.Dw.Length >= 2 && zhys.Dw.Substring(0, 1) == "十")
            {
                zhys.Cgdw = zhys.Dw.Substring(1, zhys.Dw.Length - 1);
                zhys.Zhxs = 10;
                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
            }
            if (zhys.Dw.Length >= 2 && zhys.Dw.Substring(0, 1) == "百")
            {
                zhys.Cgdw = zhys.Dw.Substring(1, zhys.Dw.Length - 1);

                zhys.Zhxs = 100;
                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
            }
            if (zhys.Dw.Length >= 2 && zhys.Dw.Substring(0, 1) == "千")
            {
                zhys.Cgdw = zhys.Dw.Substring(1, zhys.Dw.Length - 1);
                zhys.Zhxs = 1000;
                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
            }
            if (zhys.Dw.Length >= 2 && zhys.Dw.Substring(0, 1) == "万")
            {
                zhys.Cgdw = zhys.Dw.Substring(1, zhys.Dw.Length - 1);
                zhys.Zhxs = 10000;
                zhys.Cysl = zhys.Yssl * zhys.Zhxs;
            }

            // A zero price adds no material row, so the item only gets its fee settings from
            // SetFL_FromQfid.
            if (DblDJ != 0)
            {
                // The new material row is linked to the item through Ysid and Bh, uses RcjLb 2 and
                // RcjLbMx 0 with quantities of 1, and is priced through SetDezcPrice before it is
                // added to gDicDezc.
                CostItem dezc = Servalue_Dezc();
                dezc.Ysid = zhys.Ysid;
                dezc.Bh = zhys.Bh;
                dezc.Mc = zhys.Zhmc;
                dezc.Dw = StrDw;
                dezc.Dej = DblDJ;
                dezc.Xxj = DblDJ;
                dezc.RcjLbMx = 0;
                dezc.RcjLb = 2;
                dezc.Sl = 1;
                dezc.Desl = 1;
                this.SetDezcPrice(dezc, dezc.Dej);
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezc);

                GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, zhys);
            }


            this.SetFL_FromQfid(zhys);
        }

        /// <summary>
        /// 新增分项子目的编号：已有分项子目中最大的数字编号加1
        /// </summary>
        public string GetQuer_Max_OneRow_Bh()
        {
            int intMax = 0;
            // Only 分项 entries count, and numbers that do not parse as int are skipped. For
            // example, numbers "3", "12" and "A5" give 12 and return "13"; with no numeric number
            // the result is "1".
            foreach (CostItem3 item in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicFbfx.Where(m => m.Zmlb == "分项"))
            {
                int intBh;
                if (int.TryParse(item.Bh, out intBh) && intBh > intMax) intMax = intBh;
            }
            return (intMax + 1).ToString();
        }

        /// <summary>
        /// 完全综合单价
        /// </summary>
        /// <param name="a"></param>
        private void ApplyPriceToRows(decimal a)
        {
            // The method leaves without changes if the grid is empty, if the selected item is not
            // on this level (Fbcch other than 0), or if it is an empty row.
            if (this.DistributionView.dg_zhys.Rows.Count < 1)
                return;

            //非本层条目不允许修改
            if (this.SelectedItem.Fbcch != 0)    
                return;

            #region 清迁行
            if (IsEmptyRowOfYss(this.SelectedItem))
            {
                return;
            }
            #endregion

            // This runs before any dg_djzc row is read below.
            XianShiGJCL();

            // bool_sure marks that one material row has taken the price; bool_exit marks that
            // another qualifying row was found after it, which later opens frmZcInput.
            Boolean bool_sure = false;
            Int32 int_row = -1;
            Boolean bool_exit = false;

            CostItem3 zhys = this.SelectedItem;

            #region ==如果<分项工程主材单价>没有，则添加
            if (zhys.Zmlb == "分项") //如果是主材，则不做添加
            {
                // This looks for "A11001" in the CityCode column starting at row 0 and then uses
                // the row after the match. A negative result skips the step.
                int_row = this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.FindRow("A11001", 0, "CityCode", false, true);
                if (int_row >= 0)
                {
                    CostItem DezcFenX = this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[int_row + 1].DataItem as CostItem;

                    // Only a row with RcjLb 3 and no Children is changed to RcjLbMx 1, and it is
                    // recorded with cmd first when cmd exists.
                    if (DezcFenX.RcjLb == 3 && DezcFenX.Children == null)
                    {
                        if (this.cmd != null)
                        {
                            this.cmd.AddData(DezcFenX, Operate.AddData);
                        }
                        DezcFenX.RcjLbMx = 1;
                    }
                }
            }
            #endregion
            #region ==主材行单价已存在，另有主材则改为主材并改单价

            for (int i = 0; i < this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows.Count; i++)
            {
                CostItem dezc = this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;
                // A row qualifies when RcjLbMx is 1, 2 or 3 and RcjLb is 2. Only the first
                // qualifying row gets the price.
                if (dezc != null && (dezc.RcjLbMx == 1 || dezc.RcjLbMx == 2 || dezc.RcjLbMx == 3))
                {
                    if (dezc.RcjLb != 2) continue; //工料机 2 材料行
                    if (!bool_sure)
                    {
                        // A quantity of 0 is changed to 1 so that the division below has a
                        // divisor.
                        if (dezc.Sl == 0)
                        {
                            dezc.Sl = 1;
                            dezc.Bzqsl = 1;
                        }

                        dezc.XiShu = 1;
                        // a is a total, so the unit price is a divided by the row quantity and
                        // rounded to PreZCDj. For example, a = 120 and Sl = 4 give Dej 30.
                        dezc.Dej = (a / dezc.Sl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCDj);
                        dezc.Xxj = dezc.Dej;

                        this.SetItemPrice(dezc, dezc.Dej);

                        bool_sure = true;

                        if (this.cmd != null)
                        {
                            this.cmd.AddData(dezc, Operate.AddData);
                        }
                    }
                    else
                    {
                        bool_exit = true;
                    }
                }
            }
            #endregion

            #region ==所有条目无主材，则添加。参考zhys选定范文，批量修改单价界面。
            // With no qualifying row, a new one is created from the row after "A11001".
            if (!bool_sure)
            {
                int_row = this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.FindRow("A11001", 0, "CityCode", false, true);
                if (int_row >= 0)
                {
                    CostItem dezc = this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[int_row + 1].DataItem as CostItem;

                    CostItem NewDezc = this.XinZengJL_GJCL(dezc);
                    // The number is the first character of the item's number plus "AE001", so "5…"
                    // gives "5AE001".
                    NewDezc.Bh = zhys.Bh.Left(1) + "AE001";
                    NewDezc.Mc = zhys.Zhmc;
                    NewDezc.Dw = zhys.Cgdw;
                    int zhxs = zhys.Zhxs;
                    // The quantity is the item's conversion factor, so the price per purchase unit
                    // is a divided by Zhxs. For example, Zhxs 100 and a = 250 give Dej 2.5 before
                    // rounding.
                    NewDezc.Sl = zhxs;
                    NewDezc.Bzqsl = zhxs;
                    NewDezc.Dej = (a / NewDezc.Sl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCDj);
                    NewDezc.Xxj = NewDezc.Dej;
                    NewDezc.RcjLbMx = 1;

                    this.SetItemPrice(NewDezc, NewDezc.Dej);
                }
            }
            #endregion

            // When more than one material row qualified, only the first was priced, and the
            // frmZcInput dialog is shown modally for the item.
            if (bool_exit)
            {
                frmZcInput fp = new frmZcInput(DistributionView.gongchengView, zhys, cmd);
                fp.Owner = gongChengViewModel.main;
                fp.ShowDialog();
            }

            // The material rows of the item are reprocessed after every path that gets past the
            // early returns.
            GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, zhys);
        }
        /// <summary>
        /// 综合单价
        /// </summary>
        /// <param name="a"></param>
        private void ApplyPriceDirect(decimal a)
        {
            if (this.DistributionView.dg_zhys.Rows.Count < 1)
                return;

            //非本层条目不允许修改
            if (this.SelectedItem.Fbcch != 0)    
                return;

            #region 清迁行
            if (IsEmptyRowOfYss(this.SelectedItem))
            {
                return;
            }
            #endregion

            XianShiGJCL();

            Boolean bool_sure = false;
            Int32 int_row = -1;
            Boolean bool_exit = false;

            CostItem3 zhys = this.SelectedItem;

            #region ==如果<分项工程主材单价>没有，则添加
            if (zhys.Zmlb == "分项") //如果是主材，则不做添加
            {
                int_row = this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.FindRow("A11001", 0, "CityCode", false, true);
                if (int_row >= 0)
                {
                    CostItem DezcFenX = this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[int_row + 1].DataItem as CostItem;

                    if (DezcFenX.RcjLb == 3 && DezcFenX.Children == null)
                    {
                        if (this.cmd != null)
                        {
                            this.cmd.AddData(DezcFenX, Operate.AddData);
                        }
                        DezcFenX.RcjLbMx = 1;
                    }
                }
            }
            #endregion
            #region ==主材行单价已存在，另有主材则改为主材并改单价

            for (int i = 0; i < this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows.Count; i++)
            {
                CostItem dezc = this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[i].DataItem as CostItem;
                if (dezc != null && (dezc.RcjLbMx == 1 || dezc.RcjLbMx == 2 || dezc.RcjLbMx == 3))
                {
                    if (dezc.RcjLb != 2) continue; //工料机 2 材料行
                    if (!bool_sure)
                    {
                        dezc.XiShu = 1;

                        SetItemPrice(dezc, a);

                        bool_sure = true;

                        if (this.cmd != null)
                        {
                            this.cmd.AddData(dezc, Operate.AddData);
                        }
                    }
                    else
                    {
                        bool_exit = true;
                    }
                }
            }
            #endregion

            #region ==所有条目无主材，则添加。参考zhys选定范文，批量修改单价界面。
            if (!bool_sure)
            {
                int_row = this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.FindRow("A11001", 0, "CityCode", false, true);
                if (int_row >= 0)
                {
                    CostItem dezc = this.gongChengViewModel.DivisionAuxView.GongliaojiView.dg_djzc.Rows[int_row + 1].DataItem as CostItem;

                    CostItem NewDezc = this.XinZengJL_GJCL(dezc);
                    NewDezc.Bh = zhys.Bh.Left(1) + "AE001";
                    NewDezc.Mc = zhys.Zhmc;
                    NewDezc.Dw = zhys.Cgdw;
                    var zhxs = zhys.Zhxs;
                    NewDezc.Sl = zhxs;
                    NewDezc.Bzqsl = zhxs;
                    NewDezc.Dej = a;
                    NewDezc.Xxj = NewDezc.Dej;
                    NewDezc.RcjLbMx = 1;

                    SetItemPrice(NewDezc, a);
                }
            }
            #endregion
            if (bool_exit)
            {
                frmZcInput fp = new frmZcInput(DistributionView.gongchengView, zhys, cmd);
                fp.Owner = gongChengViewModel.main;
                fp.ShowDialog();
            }

            GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, zhys);
        }
        /// <summary>
        /// 设置工料机单价
        /// 1.工日，可设置工料机单价
        /// </summary>
        /// <param name="dezc"></param>
        /// <param name="prmXJ"></param>
        private void SetItemPrice(CostItem dezc, Decimal prmXJ)
        {
            // The classification is initialized only while Sjfl is 0, so an existing value is
            // kept.
            if (dezc.Sjfl == 0)
                GcDataArrange.InitialYgzDezcSjfl(gongChengViewModel.xmProject_Data, dezc);

            GcDataArrange.InitialDezcXxjCsjHsj(dezc);

            // When IsZcDjCsj is set, the price goes into Csdj and UpdateOneDezcYgzdj gets mode 2;
            // otherwise it goes into Hsdj with mode 1. SetYgzDej then runs on a one-element list
            // holding this row.
            if (GlobalZaoJia.gSet.UserDef.Basic.IsZcDjCsj)
            {
                List<CostItem> dezcs = new List<CostItem>();
                dezcs.Add(dezc);

                dezc.Csdj = prmXJ;
                GcDataArrange.UpdateOneDezcYgzdj(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dezc, 2);
                GcDataArrange.SetYgzDej(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dezcs);
            }
            else
            {
                List<CostItem> dezcs = new List<CostItem>();
                dezcs.Add(dezc);

                dezc.Hsdj = prmXJ;
                GcDataArrange.UpdateOneDezcYgzdj(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dezc, 1);
                GcDataArrange.SetYgzDej(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dezcs);
            }

            // The notice appears only while App.g_CheckZcDj is false, and the text depends on
            // IsZcDjCsj. Setting the flag afterwards suppresses it on later calls unless other
            // code clears it.
            if (!App.g_CheckZcDj)
            {
                if(GlobalZaoJia.gSet.UserDef.Basic.IsZcDjCsj)
                {
                    MessageBox.Show("对工料机明细进行了调整，请注意修改工料机的材料后，工料机的单价并未发生变动，单价以电子标价时点为准，修改材料价格通过[项目－户自定义价]，详细请参考《建设工程电子标价操作说明》","温馨提示",MessageBoxButton.OK,MessageBoxImage.Asterisk);
                }
                else
                {
                    MessageBox.Show("对工料机明细进行了调整，请注意修改工料机的材料后，工料机的单价并未发生变动，单价以电子标价时点为准，修改材料价格通过[项目－户自定义价]，详细请参考《预算操作说明》", "温馨提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }
                App.g_CheckZcDj = true;
            }
        }

        /// <summary>
        /// 方案中 >>>设置材料的 单价 市场价
        /// </summary>
        /// <param name="a"></param>
        /// <param name="prmXJ"></param>
        private void SetDezcPrice(CostItem a, decimal prmXJ)
        {
            a.Sjfl = 0;

            GcDataArrange.InitialDezcXxjCsjHsj(a);

            if (GlobalZaoJia.gSet.UserDef.Basic.IsCsdj)
            {
                List<CostItem> dezcs = new List<CostItem>();
                dezcs.Add(a);

                a.Csdj = prmXJ;
                GcDataArrange.UpdateOneDezcYgzdj(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, a, 2);
                GcDataArrange.SetYgzDej(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dezcs);
            }
            else
            {
                 List<CostItem> dezcs = new List<CostItem>();
                dezcs.Add(a);

                a.Hsdj = prmXJ;
                GcDataArrange.UpdateOneDezcYgzdj(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, a, 1);
                GcDataArrange.SetYgzDej(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, dezcs);
            }
        }

        /// <summary>
        /// 检查选中子目的单位与转换系数是否一致，不一致时询问是否自动更正。
        /// </summary>
        private void CheckConversionFactor()
        {
            if (this.SelectedItem != null)
            {
                // GetDwZhxs is called on the unit text and its result is compared with the stored
                // Zhxs. Nothing changes unless they differ and the user answers Yes.
                if (HardwareInfo.GetDwZhxs(this.SelectedItem.Dw) != this.SelectedItem.Zhxs)
                {
                    if (MessageBox.Show("单位名称与转换系数有差异，是否自动更正。", "温馨提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        this.SelectedItem.Zhxs = HardwareInfo.GetDwZhxs(this.SelectedItem.Dw);
                        // Cgdw is Dw with the decimal text of the new factor removed. Yssl is
                        // recomputed from Cysl. For example, if GetDwZhxs returns 100 for "100m3",
                        // then Cgdw becomes "m3" and Cysl 250 gives Yssl 2.5.
                        this.SelectedItem.Cgdw = this.SelectedItem.Dw.Replace(this.SelectedItem.Zhxs.ToString(), "");
                        this.SelectedItem.Yssl = this.SelectedItem.Cysl / this.SelectedItem.Zhxs;
                    }
                }  
            }
        }
    }
}
