/*
 * Opens the project tool dialogs, each built with DistributionView.gongchengView and owned by
 * gongChengViewModel.main. Several methods first check a project property and show an information
 * message instead of the window when the check fails. Two of them rerun CalAll before opening when
 * dwgc_data.gDicIsCal is set. ZiMuFanChaQingDan works from the row selected in dg_zhys: it checks
 * that row and the matching quota file and passes row text to a lookup dialog. If a code comes
 * back, it inserts and fills a new row and records the edit for undo.
 */
using System;
using System.Linq;
using System.Text;
using BeldeDor.WPF.ZaoJia.Models;
using System.Data;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows;
using System.Runtime.CompilerServices;
using BeldeDor.WPF.ZaoJia.Common;
using StringTable;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
   public partial class ucFenBuFxViewModel:ModelBase, IDisposable
    {
       #region 工程设置

       public void ShowCustomCheck()
       {
           frmDingZhiCK frmDing = new frmDingZhiCK(DistributionView.gongchengView);
           frmDing.Owner = gongChengViewModel.main;
           // Show is modeless, so this method returns at once and the main window stays usable,
           // unlike the ShowDialog calls below, which block until the dialog closes.
           frmDing.Show();
       }
       /// <summary>
       /// 商品混凝土初量
       /// </summary>
      public void ShowProductTreatmentDialog()
      {

          frm2014ShangPingTChL frmshangPtcl = new frm2014ShangPingTChL(this.DistributionView.gongchengView, 1);
          frmshangPtcl.Owner = gongChengViewModel.main;
          frmshangPtcl.ShowDialog();
      }
      /// <summary>
      /// 商品土开挖超方
      /// </summary>
      public void ShowProductTreatmentBcf()
      {
          frmShangPingTKBCF frmShangpLftcfal = new frmShangPingTKBCF(this.DistributionView.gongchengView);       
          frmShangpLftcfal.Owner = gongChengViewModel.main;
          frmShangpLftcfal.ShowDialog();
      }
      /// <summary>
      /// 砂浆砂浆改变
      /// </summary>
      public void ShowShaJiShGf()
      {
          frm2014ShaJShGF frmsjsjgf = new frm2014ShaJShGF(this.DistributionView.gongchengView);
          frmsjsjgf.Owner = gongChengViewModel.main;
          frmsjsjgf.ShowDialog();
      }

      /// <summary>
      /// 点选价差系数
      /// </summary>
      public void ShowCalcDetail()
      {
          // When gDicIsCal is set, CalAll recalculates the project identified by GcGuid before the
          // window is created. When it is clear, the window opens on the stored results.
          if (gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal)
          {
              gongChengViewModel.xmProject_Data.cal.CalAll(gongChengViewModel.Dwgc_property.GcGuid, false, true);
          }
          MajorItemWindow frmdxjxcl = new MajorItemWindow(this.DistributionView.gongchengView);
          frmdxjxcl.Owner = gongChengViewModel.main;
          frmdxjxcl.ShowDialog();
      }

      public void HandleReserved()
      {
      }
      /// <summary>
      /// 计算预缺闭不
      /// </summary>
      [MethodImpl(MethodImplOptions.NoInlining)]
      public void CalcYieldQuota()
      {
          #region
          // The window opens only when DQDE equals the looked-up string exactly, using ordinal,
          // case-sensitive string inequality; any other value shows the information message.
          if (gongChengViewModel.Dwgc_property.DQDE != StringTable.StringLookup.GetString(123890))
          {
              MessageBox.Show(StringTable.StringLookup.GetString(126170), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
          }
          else
          {
              // GetDekIdByName turns the current quota name into the id the window is constructed
              // with.
              EquipmentSpecWindow frmsheng = new EquipmentSpecWindow(DistributionView.gongchengView, GetDekIdByName(gongChengViewModel.Dwgc_property.DQDE));
              frmsheng.Owner = gongChengViewModel.main;
              frmsheng.ShowDialog();
          }
          #endregion


      }
      /// <summary>
      /// 施组相加和
      /// </summary>
      public void ShowMarketPriceQuote()
      {
          // GetValue reads a project setting through two looked-up keys. The window is offered
          // only if that value contains the looked-up text anywhere, compared ordinally and
          // case-sensitively.
          if (gongChengViewModel.Dwgc_property.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(61370)).IndexOf(StringTable.StringLookup.GetString(93896), StringComparison.Ordinal) < 0)
          {
              MessageBox.Show(StringTable.StringLookup.GetString(126272), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
          }
          else
          {
              ItemSelectWindow frmszsj = new ItemSelectWindow(this.DistributionView.gongchengView);
              frmszsj.Owner = gongChengViewModel.main;
              frmszsj.ShowDialog();
          }
      }
      /// <summary>
      /// 预留措施调整
      /// </summary>
      public void ShowResourceSummary()
      {
          // Reads the same setting as ShowMarketPriceQuote, twice. The message appears only when
          // neither looked-up text occurs, so either one is enough to open CostTypeWindow.
          if (gongChengViewModel.Dwgc_property.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(61370)).IndexOf(StringTable.StringLookup.GetString(93904), StringComparison.Ordinal) < 0 && gongChengViewModel.Dwgc_property.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(61370)).IndexOf(StringTable.StringLookup.GetString(126374), StringComparison.Ordinal) < 0)
          {
              MessageBox.Show(StringTable.StringLookup.GetString(126382), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
          }
          else
          {
              CostTypeWindow frmylcz = new CostTypeWindow(this.DistributionView.gongchengView);
              frmylcz.Owner = gongChengViewModel.main;
              frmylcz.ShowDialog();
          }
          
      }
      /// <summary>
      /// 工单钉扭水管布条
      /// </summary>
      public void ShowDemolitionTable()
      {
          // Recalculates first under the same flag as ShowCalcDetail, so this window is also built
          // after CalAll has run.
          if (gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal)
          {
              gongChengViewModel.xmProject_Data.cal.CalAll(gongChengViewModel.Dwgc_property.GcGuid, false, true);
          }
          frmGDDNShGBT gongdnsDnsgbt = new frmGDDNShGBT(this.DistributionView.gongchengView);
          gongdnsDnsgbt.Owner = gongChengViewModel.main;
          gongdnsDnsgbt.ShowDialog();
      }
      #endregion

      #region 其它
      /// <summary>
      /// 单项汇总查询
      /// </summary>
      public void ZiMuFanChaQingDan()
      {
          try
          {
              // An empty list returns before any row is indexed.
              if (ListZhys.Count < 1) return;
              // Blank rows are skipped; past this point the grid's selected row index is used
              // directly as an index into ListZhys.
              if (IsEmptyRowOfYss(DistributionView.dg_zhys.Selection.Row))
                  return;
              // Rows with Fbcch above zero or exactly -1 are left alone. For example, Fbcch 2 or
              // -1 returns, while 0 or -3 continues.
              if (ListZhys[DistributionView.dg_zhys.Selection.Row].Fbcch > 0 || ListZhys[DistributionView.dg_zhys.Selection.Row].Fbcch == -1)
                  return;
              // Takes the first quota file in the global list that IsSameZybjAsSelected accepts;
              // null means none matched, and the method stops quietly.
              var currentDeFile = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(IsSameZybjAsSelected);//刚选的定额
              if (currentDeFile == null)
              {
                  return;
              }
              // The matched entry must also pass IsDeFileExist for its DekId, or the method ends
              // without a message.
              if (!Models.GcDatas.GcDataArrange.IsDeFileExist(currentDeFile.DekId))
              {
                  return;
              }
              // The lookup runs only against the project's current quota. A match under another
              // DekMc shows a message containing that name, and nothing else happens.
              if (gongChengViewModel.Dwgc_property.DQDE != currentDeFile.DekMc)
              {
                  MessageBox.Show(StringTable.StringLookup.GetString(126472) + currentDeFile.DekMc + StringTable.StringLookup.GetString(126526),
                      StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Information);
                  return;
              }
              frmZiMuFChQD frmzimu = new frmZiMuFChQD(this.DistributionView.gongchengView);
              // StrMC joins the row's Bh, Zhmc, Dw and Zhdj with the same looked-up separator
              // between each pair.
              frmzimu.vm.StrMC = ListZhys[DistributionView.dg_zhys.Selection.Row].Bh + StringTable.StringLookup.GetString(18458) + ListZhys[DistributionView.dg_zhys.Selection.Row].Zhmc + StringTable.StringLookup.GetString(18458) + ListZhys[DistributionView.dg_zhys.Selection.Row].Dw + StringTable.StringLookup.GetString(18458) + ListZhys[DistributionView.dg_zhys.Selection.Row].Zhdj;
              // ZiMuCode is the row's Bh after passing through HardwareInfo.MingChengChuLi.
              frmzimu.vm.ZiMuCode = HardwareInfo.MingChengChuLi(ListZhys[DistributionView.dg_zhys.Selection.Row].Bh);
              frmzimu.vm.strDekid = currentDeFile.DekId;
              frmzimu.Owner = gongChengViewModel.main;
              // ShowDialog blocks, so SelectedQdCode is read only after the user closes the
              // dialog; an empty code skips all edits.
              frmzimu.ShowDialog();
              //如果计算到了，则保存
              if (frmzimu.vm.SelectedQdCode != "")
              {
                  // A fresh UndoRedoData is assigned to cmd before XinZengJL_YSS and ShuaXinYSS
                  // run, and SaveNewState is called after both. The recorded state therefore
                  // covers the inserted row together with its refresh at the same row index.
                  cmd = new UndoRedoData();
                  //增加一行空的
                  XinZengJL_YSS(DistributionView.dg_zhys.Selection.Row, 0);
                  //再用
                  ShuaXinYSS(frmzimu.vm.SelectedQdCode, DistributionView.dg_zhys.Selection.Row, false, "");
                  cmd.SaveNewState();
                  // Registers the snapshot in the project's undo/redo history with a looked-up
                  // caption, an empty second text and a default HuanSuan.
                  gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, StringTable.StringLookup.GetString(126540), "", default(HuanSuan));


              }


          }
          catch (Exception)
          {
              // Any exception thrown above is caught, and the method returns without showing a
              // message.
              return;
          }


      }
     #endregion   
    }
}
