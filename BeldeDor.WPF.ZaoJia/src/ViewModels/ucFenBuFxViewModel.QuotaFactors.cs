/*
 * Handles several editing commands on the cost-item grid: opening a name dialog for the selected
 * row, applying coefficients to resource lines under rows, scaling row quantities by a factor, and
 * mapping integer codes to lock and unlock calls. The two bulk edits follow the same order. They
 * read values from a modal dialog and create a new UndoRedoData in the shared cmd field. They
 * record the affected objects with AddData before changing them, then set gDicIsCal and call the
 * project calculator. Last, they call SaveNewState and insert the command into the undo history.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Globalization;
using System.Windows.Controls;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.GcDatas;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
  public partial class ucFenBuFxViewModel : ModelBase, IDisposable
  {
    #region  庆单取反的调用

    /// <summary>
    /// 定额调整
    /// </summary>
    public void MnuDEMCGL_Click()
    {
      // The dialog opens only when a row is selected, is not an empty row, has Fbcch zero, yields
      // a name from its Bh, and the user setting allows editing; any failed check returns
      // silently.
      if (SelectedItem == null) return;
      if (IsEmptyRowOfYss(SelectedItem)) return;
      if (SelectedItem.Fbcch != 0) return;
      //没有名称的行不记录名称DEMc，名称替换
      if (string.IsNullOrEmpty(HardwareInfo.MingChengChuLi(SelectedItem.Bh))) return;
      if (!GlobalZaoJia.gSet.UserDef.Basic.IsDingEEdit) return;

      // The library id is derived from the row's Zybj; if no file exists for that id, nothing
      // happens.
      string strDekid = GetDekID(SelectedItem.Zybj);

      if (!GcDataArrange.IsDeFileExist(strDekid)) return;

      frmDingEMCGL frm = new frmDingEMCGL();
      frm.StrDEBH = HardwareInfo.MingChengChuLi(SelectedItem.Bh);
      frm.strDekid = strDekid;   //定额库Guid
      frm.Owner = (MainWindowView)gongChengViewModel.main;
      frm.ShowDialog();
      // The name list is reloaded for the same row however the dialog was closed.
      RefreshDemcList(SelectedItem);
    }
    /// <summary>
    /// 材料机械系数调整 人材机汇总差量 设备 主材
    /// </summary>
    public void ShowPersonnelFactorDialog()
    {
      frmRenCaiJHLXF frm = new frmRenCaiJHLXF();
      frm.Owner = gongChengViewModel.main;
      frm.ShowDialog();
      // When the dialog is not confirmed, no data is touched and no undo entry is created.
      if(!frm.BolOK)return;
      ApplyDingEFactors(frm.DblRG, frm.DblCL, frm.DblJX, frm.BoLAll,frm.BolYuanLaiSP,frm.BolZhuCai,frm.BolDuLiFei,frm.BolTeShuCL,frm.BolZanGuJia);
      frm = null;
    }
    /// <summary>
    /// 人材机汇总 差量 主材 设备
    /// </summary>
    /// <param name="RGXS"></param>
    /// <param name="CLXS"></param>
    /// <param name="JXXS"></param>
    /// <param name="IsAll"></param>
    /// <param name="BolYSSP"></param>
    /// <param name="BolZhuCai"></param>
    /// <param name="BolDuLiFei"></param>
    /// <param name="BolTeShuCL"></param>
    /// <param name="bolZanGuJia"></param>
    private void ApplyDingEFactors(decimal RGXS,decimal CLXS,decimal JXXS,bool IsAll,bool BolYSSP,bool BolZhuCai,bool BolDuLiFei,bool BolTeShuCL,bool bolZanGuJia)
    {
      try
      {
        // ApplyFactorsToItem records into this shared cmd field, so it must be created before the
        // loop; with a null cmd the items are changed without being recorded.
        cmd = new UndoRedoData();
        List<CostItem3> reszhys = new List<CostItem3>();
        // IsAll takes every row of ListZhys, otherwise only the grid selection; both are limited
        // to rows with Fbcch zero and a non-empty Bh.
        if (IsAll)
        {
          reszhys = ListZhys.Where(a => a.Fbcch == 0 && a.Bh != "").ToList();
        }
        else
        {
          reszhys = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(a => a.Fbcch == 0 && a.Bh != "").ToList();
        }
        foreach (CostItem3 item in reszhys)
        {
          ApplyFactorsToItem(item,
                                       RGXS, 
                                       CLXS, 
                                       JXXS, 
                                       BolYSSP,
                                       BolZhuCai,
                                       BolDuLiFei,
                                       BolTeShuCL,
                                       bolZanGuJia);
        }
        gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
        //计算取费
        gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid,reszhys); 
        // SaveNewState runs after all coefficients and the recalculation, so the undo entry holds
        // the before and after states of the whole batch.
        cmd.SaveNewState();
        gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "人材机差量系数调整", "", HuanSuan.否);
        StrHasShow = "";
        RefreshActiveTab();
      }
      catch (Exception e)
      {
        // On an exception the grid is still refreshed, but no undo entry is inserted on this path.
        RefreshActiveTab();
        MessageBox.Show(e.Message, "提示");
      }
    }
    /// <summary>
    ///  人材机汇总表
    /// </summary>
    /// <param name="SelZhys"></param>
    /// <param name="RGXS"></param>
    /// <param name="CLXS"></param>
    /// <param name="JXXS"></param>
    /// <param name="BolYSSP"></param>
    /// <param name="BolZhuCai"></param>
    /// <param name="BolDuLiFei"></param>
    /// <param name="BolTeShuCL"></param>
    /// <param name="bolZanGuJia"></param>
    private void ApplyFactorsToItem(CostItem3 SelZhys,decimal RGXS,decimal CLXS,decimal JXXS, bool BolYSSP, bool BolZhuCai, bool BolDuLiFei, bool BolTeShuCL, bool bolZanGuJia)
    {
      try
      {
        if (SelZhys.Fbcch == 0)
        {
          if (SelZhys.ListRcj != null)
          {
            List<CostItem> lRcjzc = new List<CostItem>();
            // Only resource lines with ID_YSQD zero are considered, and all of them are recorded
            // before the category filters, so the snapshot covers every line that might change.
            lRcjzc = SelZhys.ListRcj.Where(a => a.ID_YSQD == 0).ToList();
            if (cmd != null)
            {
              cmd.AddData(lRcjzc.ToArray(), Operate.修改, true, NeedCal.需要计算);
            }
            // Each set flag keeps only lines whose LbFlag equals that one category; the filters
            // run one after another, so they narrow the list rather than widen it.
            if (BolZhuCai)
            {
              lRcjzc = lRcjzc.Where(a => a.LbFlag == RenCaiYongLiang.LbFlagZhuCai).ToList();
            }
            if (BolDuLiFei)
            {
              lRcjzc = lRcjzc.Where(a => a.LbFlag == RenCaiYongLiang.LbFlagDuLiFei).ToList();
            }
            if (BolTeShuCL)
            {
              lRcjzc = lRcjzc.Where(a => a.LbFlag == RenCaiYongLiang.LbFlagTeShu).ToList();            
            }
            if (bolZanGuJia)
            {
              lRcjzc = lRcjzc.Where(a => a.LbFlag == RenCaiYongLiang.LbFlagZanGuJia).ToList();
            }
            // With BolYSSP the coefficient replaces the old one, otherwise it multiplies it: an
            // old XiShu of 1.2 with RGXS 1.1 becomes 1.1 or 1.32.
            if (BolYSSP)
            {
              foreach (CostItem item in lRcjzc.Where(a => a.LbFlag == RenCaiYongLiang.LbFlagRenGong))
              {
                item.XiShu = RGXS;
              }
              foreach (CostItem item in lRcjzc.Where(a => a.LbFlag == RenCaiYongLiang.LbFlagCaiLiao))
              {
                item.XiShu = CLXS;
              }
              foreach (CostItem item in lRcjzc.Where(a => a.LbFlag == RenCaiYongLiang.LbFlagJiXie))
              {
                item.XiShu = JXXS;
              }
            }
            else
            {
              foreach (CostItem item in lRcjzc.Where(a => a.LbFlag == RenCaiYongLiang.LbFlagRenGong))
              {
                item.XiShu = item.XiShu * RGXS;
              }
              foreach (CostItem item in lRcjzc.Where(a => a.LbFlag == RenCaiYongLiang.LbFlagCaiLiao))
              {
                item.XiShu = item.XiShu * CLXS;
              }
              foreach (CostItem item in lRcjzc.Where(a => a.LbFlag == RenCaiYongLiang.LbFlagJiXie))
              {
                item.XiShu = item.XiShu * JXXS;
              }
            }
          }
        }
      }
      catch (Exception e)
      {
        
      }
    }
    /// <summary>
    /// 工程量系数修改
    /// </summary>
    public void GongChengLiangXS()
    {
      try
      {
        frmGongChengLChXSh frm = new frmGongChengLChXSh();
        frm.Owner = gongChengViewModel.main;
        frm.ShowDialog();
        // An IntFW of zero ends the command; 2 or 3 act on rows with Fbcch zero, and 1 or 3 act on
        // the rows picked out by IsLittleQd.
        if (frm.IntFW == 0) return;
        decimal bei = frm.DblXiShu; ;
        // isAll stays true until a question has been shown, which limits the prompt to the first
        // row that raises one; isTo defaults to clearing the links.
        bool isAll = true, isTo = true;
        cmd = new UndoRedoData();
        List<CostItem3> reszhys = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Select(a => a).ToList();
        // The selected rows are recorded before any change, marked as not needing calculation,
        // because recalculation is run explicitly below.
        cmd.AddData(reszhys.ToArray(), Operate.修改, true, NeedCal.不需要计算);
        foreach (CostItem3 item in reszhys)
        {
          if (item.Fbcch == 0 && (frm.IntFW == 2 || frm.IntFW == 3))
          {
            if (isAll)
            {
              // A non-zero Ysid_Gl asks directly; answering Yes keeps the links, No clears them.
              if (item.Ysid_Gl != 0)
              {
                isAll = false;
                MessageBoxResult MRes = System.Windows.MessageBox.Show("是否对证书人材机工料进行相同的更改？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (MRes == MessageBoxResult.Yes)
                {
                  isTo = false;
                }
                else
                {
                  isTo = true;
                }
              }
              else
              {
                 // Otherwise the link entries pointing at this row are checked, and the question
                 // is shown for each entry whose target row exists in ListZhys.
                 foreach (ZaoJia_GC_Mbgj result in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(a => a.Ysid_Gcl == item.Id))
                 {
                  CostItem3 pi= ListZhys.FirstOrDefault(a => a.Id == result.Ysid_gl);
                  if (pi != null)
                  {
                    isAll = false;
                    MessageBoxResult MRes = System.Windows.MessageBox.Show("证书已经被消耗，是否调整消耗？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    if (MRes == MessageBoxResult.Yes)
                    {
                      isTo = false;
                    }
                    else
                    {
                      isTo = true;
                    }
                  }
                 }
              }
            }
            if (!string.IsNullOrEmpty(item.Gcljss))
            {
              // The expression is wrapped only when its value differs from bei times the current
              // Cysl by more than 0.01; for example, "10" with Cysl 10 and bei 2 gives 10 against
              // 20, so it becomes "(10)*2".
              if (Math.Abs(EvaluateQuantityExpression(item, item.Gcljss) - (bei * item.Cysl)) > (decimal).01)
              {
                item.Gcljss = "(" + item.Gcljss + ")*" + bei.ToString();
              }
            }
            // The three quantities are scaled by bei and rounded using the dialog's LngWS.
            item.Yssl = (item.Yssl * bei).Round(frm.LngWS);  //预算数量
            item.Cysl = (item.Cysl * bei).Round(frm.LngWS);            //采用数量
            item.Zhhj = (item.Zhhj * bei).Round(frm.LngWS);
            gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;//设置重算             

            gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid,item);  //进行计算
            // Clearing sets Ysid_Gl to zero and removes this row's link entries; the ToList
            // snapshot avoids changing the collection while it is being enumerated.
            if (isTo)
            {
              item.Ysid_Gl = 0;
              foreach (ZaoJia_GC_Mbgj i in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(a => a.Ysid_Gcl == item.Id).ToList())
              {
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Remove(i);
              }
            }
            else
            {
              // Keeping the links makes Ysid_Gl negative, then flips the sign on matching entries
              // and zeroes their Gcl; for example, 5 becomes -5 and an entry holding -5 becomes 5.
              item.Ysid_Gl =-Math.Abs( item.Ysid_Gl);
              foreach (ZaoJia_GC_Mbgj i in gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicMbGj.Where(a => a.Ysid_gl == item.Ysid_Gl))
              {
                i.Ysid_gl = -(i.Ysid_gl);
                  i.Gcl = 0;
              }
            }
          }
          // These rows have their expression wrapped without the value check and get no per-row
          // recalculation; rows whose Zybj is QingDanGlf are skipped.
          if (GcDataInitial.IsLittleQd(item, false) && (frm.IntFW == 1 || frm.IntFW == 3) && item.Zybj != ConstString.QingDanGlf)
          {//零星子目 只以预算数量为准
            if (!string.IsNullOrEmpty(item.Gcljss))
            {
              item.Gcljss = "(" + item.Gcljss + ")*" + bei.ToString();
            }
            item.Yssl = (item.Yssl * bei).Round(frm.LngWS);  //预算数量
            item.Cysl = (item.Cysl * bei).Round(frm.LngWS);            //采用数量
            item.Zhhj = (item.Zhhj * bei).Round(frm.LngWS);
          }
        }
        cmd.SaveNewState();
        gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, "工程量系数", "", HuanSuan.否);
        // After the loop, the undo entry is saved and a single list-level recalculation runs over
        // all selected rows.
        gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
        gongChengViewModel.xmProject_Data.cal.CalQingDanValue(gongChengViewModel.Dwgc_property.GcGuid,reszhys);
        frm = null;
      }
      catch
      {
        // Any exception shows the same generic message; the undo entry is not inserted in that
        // case.
        MessageBox.Show("工程量系数转换出错", "提示");
      }
    }
    /// <summary>
    /// 工程量计算式元素转换
    /// </summary>
    /// <param name="SelZhys"></param>
    /// <param name="temp"></param>
    /// <returns></returns>
    private decimal EvaluateQuantityExpression(CostItem3 SelZhys, string temp)
    {
      try
      {
        // QDZYHR is treated as QDZYSL, so both names are replaced by the parent's quantity.
        string replace = temp.Replace("QDZYHR", "QDZYSL");
        //是定额子目
        if (replace.IndexOf("QDZYSL", StringComparison.Ordinal) >= 0 && SelZhys.Fbcch == 0)
        {
          if (SelZhys.Parent != null)
          {
            if (SelZhys.Fbcch == 0)
            {
              //类比子目判断 专业
              if (temp == "QDZYSL" && !GcFuctionHelper.IsSameCgdw(SelZhys.Cgdw, SelZhys.Parent.Cgdw))
              {
                MessageBox.Show("转换的Cgdw 与父项的Cgdw 不一致！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
              }
              // The invariant culture keeps the decimal point as '.' for the evaluator, whatever
              // the user's locale.
              replace = ReplaceVariable(replace, "QDZYSL", SelZhys.Parent.Cysl.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
          }
        }
        return new Calcengine().EvaluateComplex(replace);
      }
      catch
      {
        // An evaluation failure yields 0, so the caller's 0.01 check then rewrites any non-zero
        // quantity.
        return 0;
      }
    }
    /// <summary>
    /// 计算式中的变量名替换为数值
    /// </summary>
    private static string ReplaceVariable(string text, string name, string value)
    {
      // This is a plain substring replace, so the name is also replaced where it appears inside a
      // longer token.
      return text.Replace(name, value);
    }
    /// <summary>
    /// 调用TabSelectGL 清单锁定 
    /// </summary>
    /// <param name="intlx"></param>
    public void QingDanSD(int intlx)
    {
      // Code 1 passes true and code 2 passes false; any other value does nothing.
      if (intlx == 1)
      {
        QingDanSuoDing(true);
      }
      else if (intlx == 2)
      {
        QingDanSuoDing(false);
      }
    }
    /// <summary>
    /// 调用解锁
    /// </summary>
    /// <param name="intlx"></param>
    public void QingDanJS(int intlx)
    {
      if (intlx == 1)
      {
        QingDanJieSuo(true);
      }
      else if (intlx == 2)
      {
        QingDanJieSuo(false);
      }
    }
    #endregion
  }
}
