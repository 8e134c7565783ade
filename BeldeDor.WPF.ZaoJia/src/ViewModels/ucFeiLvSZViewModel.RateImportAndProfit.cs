/*
 * Imports a saved rate file into the loaded unit project, resets one fee item's rates to a chosen
 * basis, and recomputes rates when a cell in the fee-rate grid is edited. Each path reads and
 * writes the same project data through GetDwgcProperty, which reaches into FeeRateView's project
 * view model, so FeeRateView must be set before any method runs. Rate values come from the pricing
 * tables that GlobalZaoJia.gSet.DeData.GetJjff returns for the project's XMGCZYTS entry. After
 * changing the gJjcx lists, each path refreshes the view and sets gBoolJjcxfl and gDicIsCal to
 * mark the rates as changed.
 */
using Caliburn.Micro;
using C1.WPF.FlexGrid;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models;
using ActiproSoftware.Windows;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Views;
using System.IO;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.ComponentModel.Composition;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using ActiproSoftware.Windows.Controls;
using BeldeDor.WPF.ZaoJia.GcDatas;
using ActiproSoftware.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFeiLvSZViewModel : ModelBase,IDisposable
    {
       // Group and entry codes of the unit project's information read below. GCZT is the group code
       // frmShengChengBBZhBWJWSh2023ViewModel reads; the entry codes are hidden, so each holds its
       // own name.
       private const string GCZT = "GCZT", JHDW = "JHDW", XMGCZYTS = "XMGCZYTS";

       /// <summary>
       /// Walks the view chain on every call rather than caching, so each caller sees whichever
       /// project the view currently holds.
       /// </summary>
       private ZaoJia_Property GetDwgcProperty()
       {
           return FeeRateView.gongchengView.vm.Dwgc_property;
       }

       /// <summary>
       /// 导入计费信息
       /// </summary>
       public void ImportFeilv(int intlx = 1)
       {
           // The dialog opens in the "量价文件" folder under the data directory and lists only
           // .ybrates files.
           Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
           string strThreeItc = System.IO.Path.Combine(DirHelper.DataDir, "量价文件" + @"\");
           openFileDialog.InitialDirectory = strThreeItc;
           openFileDialog.FileName = "";
           openFileDialog.Filter = " ybrates files(*.ybrates)|*.ybrates";
           openFileDialog.FilterIndex = 1;
           openFileDialog.RestoreDirectory = true;
           openFileDialog.ShowDialog();
           // An empty file name means the dialog was closed without a choice, so nothing is
           // changed.
           if (openFileDialog.FileName == "") return;
           // Only an explicit No stops here; Yes goes on to the import in the else branch.
           if (MessageBox.Show("如果导入的计费文件计取基础不一致，可能会导致数据不正确，是否继续导入？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
           { }
           else
           {
               Data_Jjcx importedData = new Data_Jjcx();
               // The file is read as a zipped, unencrypted serialized object, and the explicit
               // cast requires it to be a Data_Jjcx. This replaces the instance created on the
               // line above.
               importedData = (Data_Jjcx)SaveOpenManager.LoadObjZipNoEncrypt(openFileDialog.FileName);
               openFileDialog = null;
               if (importedData != null)
               {
                   // The file is accepted only when both lists have the same count and their last
                   // entries share a Qfid. For example, a current list of 12 entries ending at
                   // Qfid 20 accepts a file of 12 entries ending at 20, but rejects one ending at
                   // 18. Entries before the last are not compared.
                   if (GetDwgcProperty().dwgc_data.gJjcx.gJjcxList.Count != importedData.gJjcxList.Count || (GetDwgcProperty().dwgc_data.gJjcx.gJjcxList.Last().Qfid != importedData.gJjcxList.Last().Qfid))
                   {
                       MessageBox.Show("计费的项目个数不一致，不能导入计费文件", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                   }
                   else
                   {
                       #region 替换新文件
                       // The three lists are cleared and refilled in place rather than reassigned,
                       // so any other holder of these list references sees the imported entries.
                       GetDwgcProperty().dwgc_data.gJjcx.gJjcxList.Clear();
                       GetDwgcProperty().dwgc_data.gJjcx.gJjcxList.AddRange(importedData.gJjcxList);
                       GetDwgcProperty().dwgc_data.gJjcx.QfList.Clear();
                       GetDwgcProperty().dwgc_data.gJjcx.QfList.AddRange(importedData.QfList);
                       GetDwgcProperty().dwgc_data.gJjcx.gJjcx.Clear();
                       GetDwgcProperty().dwgc_data.gJjcx.gJjcx.AddRange(importedData.gJjcx);
                       // The display is refreshed from the new lists before the change flags are
                       // raised.
                       XianshiAllData();

                       GetDwgcProperty().dwgc_data.gJjcx.gBoolJjcxfl = true;
                       GetDwgcProperty().dwgc_data.gDicIsCal = true;
                       #endregion
                   }
               }
           }

       }

       #region 初始化费率数据,实时保存
       /// <summary>
       /// 仅仅初始化计费数据
       /// csz:计算公式中文默认传“计取”
       /// Fy:LR,CSJF,GFF默认传LR
       /// </summary>
       public void InitializeProfit(string csz = "计取", string Fy = "LR")
       {
           var dataList = GetDwgcProperty().dwgc_data.gJjcx.gJjcx;
           var jjcxs = GetDwgcProperty().dwgc_data.gJjcx.gJjcxList;
           var ffs = GetDwgcProperty().dwgc_data.gJjcx.QfList;
           foreach (var dataItem in ffs.Where(s => s.Fybh == Fy))
           {
               if (dataItem.Fybh == Fy)
               {
                   // The chosen basis text is stored on the item. The lookup below uses it twice:
                   // to pick the pricing method by Bz and as the column key in Fdz.
                   dataItem.SelectStr = csz;
               }
               if (dataItem != null)
               {
                   // Every JF entry is re-rated, whatever its fee name.
                   var jfList = dataList.Where(s => s.Type == "JF").ToList();
                   foreach (var everyfl in jfList)
                   {
                       // First throws when no pricing method has a Bz equal to the selection. When
                       // no row has a Cslx equal to the entry's Fl_sf, the FirstOrDefault leaves
                       // that entry's rate unchanged.
                       var obj = GlobalZaoJia.gSet.DeData.GetJjff(GetDwgcProperty().GetValue(GCZT, XMGCZYTS)).JsffList.First(s => s.Bz == dataItem.SelectStr).JjcxFlList.FirstOrDefault(s => s.Cslx == Convert.ToInt32(everyfl.Fl_sf));
                       if (obj != null)
                       {
                           // The position of the selected text in Fdz picks the same position in
                           // FlList. For example, with Fdz ["计取","不计取"] and the selection "计取",
                           // index 0 is chosen and FlList[0] is parsed to decimal. Fdz must
                           // contain the selection.
                           everyfl.Fl = obj.FlList[obj.Fdz.FindIndex(s => s == dataItem.SelectStr)].StringToDecimal();
                       }
                   }
                   // The flags and the DingWeiFlMx refresh run once for each matching QfList item.
                   GetDwgcProperty().dwgc_data.gJjcx.gBoolJjcxfl = true;
                   GetDwgcProperty().dwgc_data.gDicIsCal = true;
                   DingWeiFlMx();
               }
           }
       }

       #endregion

       #region 修改费用数据
       private void OnGridCellEdited(object sender, CellEditEventArgs e)
       {
           var flex = sender as C1FlexGrid;
           // Rows and columns outside the grid's bounds are ignored.
           if (e.Row < flex.Rows.Count && e.Row >= 0)
           {
               if (e.Column < flex.Columns.Count && e.Column >=0)
               {
                   // Only rows bound to ZaoJia_GC_QfflList entries are processed.
                   var dataItem = flex.Rows[e.Row].DataItem as ZaoJia_GC_QfflList;
                   if (dataItem != null)
                   {
                       var dataList = GetDwgcProperty().dwgc_data.gJjcx.gJjcx;
                       List<CostItem2> dataItemfylist;
                       // This first switch handles codes that need special treatment. BX02
                       // rebuilds all rates and returns. GCLKFYJ02 only swaps the cell factory and
                       // then falls through to the name switch.
                       switch (dataItem.Fybh)
                       {
                           case "BX02":
                               string jhdwbff = GetDwgcProperty().GetValue(GCZT, JHDW);
                               // SetAllFl receives the project's JHDW value, the selection on the
                               // BX01 row and this row's selection.
                               GcDataInitial.SetAllFl(GetDwgcProperty(), jhdwbff, "", QfflListItems.FirstOrDefault(p => p.Fybh.Contains("BX01")).SelectStr, dataItem.SelectStr, "");
                               var jsff = GlobalZaoJia.gSet.DeData.GetJjff(GetDwgcProperty().GetValue(GCZT, XMGCZYTS));
                               // The jjcxFlBcs entry under the "税改后" method whose Qf equals this
                               // selection supplies baseText, which later UpdateFlRate calls read.
                               var jjcxFlBc =
                               jsff.JsffList.FirstOrDefault(p => p.Bz.Contains("税改后"))
                                   .jjcxFlBcs.FirstOrDefault(p => p.Qf == dataItem.SelectStr);
                               if (jjcxFlBc != null)
                                   this.baseText = jjcxFlBc.Base;
                               XianshiAllData();
                               GetDwgcProperty().dwgc_data.gJjcx.gBoolJjcxfl = true;
                               GetDwgcProperty().dwgc_data.gDicIsCal = true;
                               // Returning skips the shared ending, so this branch sets the flags
                               // itself and refreshes through XianshiAllData instead of
                               // DingWeiFlMx.
                               return;
                           case "GCLKFYJ02":
                               // A new cell factory is assigned on each edit of this row.
                               FeeRateView.dg_flcs.CellFactory = new FlszToolTipCellFactory();
                               break;
                       }

                       // This second switch works on the row's name rather than its code.
                       switch (dataItem.Mc)
                       {
                           case "安装工程费合计外管调整":
                           case "设备购置费合计税率选用":
                               var jhdw = GetDwgcProperty().GetValue(GCZT, JHDW);
                               // Here the row's own selection goes in the third argument,
                               // alongside the BX01 and GF01 selections.
                               GcDataInitial.SetAllFl(GetDwgcProperty(),
                                   jhdw, dataItem.SelectStr,
                                   QfflListItems.FirstOrDefault(p => p.Fybh.Contains("BX01")).SelectStr,
                                   QfflListItems.FirstOrDefault(p => p.Fybh.Contains("GF01")).SelectStr, "");
                               var jsff1 = GlobalZaoJia.gSet.DeData.GetJjff(GetDwgcProperty().GetValue(GCZT, XMGCZYTS));

                               // The entry chosen by MatchesSelectedItem under the method whose Bz
                               // contains "新造价调整内容" supplies baseText.
                               var jjcxFlBc1 =
                               jsff1.JsffList.FirstOrDefault(p => p.Bz.Contains("新造价调整内容"))
                                   .jjcxFlBcs.FirstOrDefault(MatchesSelectedItem);
                               if (jjcxFlBc1 != null)
                                   this.baseText = jjcxFlBc1.Base;
                               XianshiAllData();
                               GetDwgcProperty().dwgc_data.gJjcx.gBoolJjcxfl = true;
                               GetDwgcProperty().dwgc_data.gDicIsCal = true;
                               return;
                           default:
                               // Every JF entry whose fee name contains the row's name is updated,
                               // so one row can set several entries with different Qfid values.
                               dataItemfylist = dataList.Where(s => s.Type == "JF" && s.Fym.Contains(dataItem.Mc)).ToList();
                               foreach (var everyfl in dataItemfylist)
                               {
                                   // Codes are upper-cased before matching, so lower-case codes
                                   // reach the same cases.
                                   switch (dataItem.Fybh.ToUpper())
                                   {
                                       case "ZDIIZ":
                                           decimal selectValue = dataItem.SelectStr.StringToDecimal();
                                           // A selection that parses to zero sets the rate to 0
                                           // without calling CalculateRate. Any other value is
                                           // passed to CalculateRate in "xj" mode together with
                                           // the entry's Qfid.
                                           everyfl.Fl = selectValue == 0 ? 0 : CalculateRate("xj", selectValue, everyfl.Qfid);
                                           break;
                                       case "CQGCLJSGFYJ":
                                       case "ZFGCLJSGFYJ":
                                           decimal abc1 = dataItem.SelectStr.StringToDecimal();
                                           // Follows the same zero rule, but uses "jgfzh" mode.
                                           everyfl.Fl = abc1 == 0 ? 0 : CalculateRate("jgfzh", abc1, everyfl.Qfid);
                                           break;
                                       //11 安装工程桩机械进退场费/30	安装工程桩基础处理费
                                       case "AZGCZJXJTCF":
                                       case "AZGCZJCLF":
                                           // Entries with Qfid 17, 18 or 20 keep their rates. All
                                           // other entries take the selected number directly as
                                           // their rate.
                                           if (everyfl.Qfid != 17 && everyfl.Qfid != 18 && everyfl.Qfid != 20)
                                           {
                                               everyfl.Fl = dataItem.SelectStr.StringToDecimal();
                                           }
                                           break;
                                       // The GCLKFYJ01, GCLKFYJ02 and empty codes leave rates
                                       // unchanged here.
                                       case "GCLKFYJ01":

                                           break;
                                       case "GCLKFYJ02":

                                           break;
                                       case "":
                                           break;
                                       case "GCZJZSTAX":
                                           var gsetData = GlobalZaoJia.gSet.DeData.GetJjff(GetDwgcProperty().GetValue(GCZT, XMGCZYTS));

                                           // The row whose Sm is "一般计税" is read from the method
                                           // picked by IsJsffMatchingSettingAlt.
                                           var jjcxFlBc = gsetData.JsffList.First(IsJsffMatchingSettingAlt)
                                               .JjcxFlList.FirstOrDefault(k => k.Sm == "一般计税");
                                           if (jjcxFlBc != null)
                                           {
                                               var ggf = jjcxFlBc.FlList[jjcxFlBc.Fdz.FindIndex(s => s == dataItem.SelectStr)].StringToDecimal();
                                               everyfl.Fl = ggf;
                                               // The search is repeated with an added Qfid match,
                                               // so it returns the first JF entry with this name
                                               // and Qfid. That entry is then rated from baseText
                                               // and the GCLKFYJ02 row.
                                               var rateItem = dataList.FirstOrDefault(s => s.Type == "JF" && s.Fym.Contains(dataItem.Mc) && s.Qfid == everyfl.Qfid);
                                               var qfItem = QfflListItems.FirstOrDefault(p => p.Fybh.Contains("GCLKFYJ02"));
                                               if (qfItem != null && rateItem != null)
                                               {
                                                   UpdateFlRate(baseText, rateItem, qfItem);
                                               }
                                           }
                                           break;
                                       case "ZDIIF":
                                           // Uses whatever baseText is current, as last set by a
                                           // BX02 edit or one of the two named rows above.
                                           UpdateFlRate(baseText, everyfl, dataItem);
                                           break;
                                       default:
                                           // The pricing method is chosen by
                                           // IsJsffMatchingSettingB. Within it, the row whose Cslx
                                           // equals the entry's Fl_sf is used, and the column is
                                           // chosen by the selected text as in InitializeProfit.
                                           var jjFf = GlobalZaoJia.gSet.DeData.GetJjff(GetDwgcProperty().GetValue(GCZT, XMGCZYTS)).JsffList.First(IsJsffMatchingSettingB)
                                               .JjcxFlList.FirstOrDefault(b => b.Cslx == Convert.ToInt32(everyfl.Fl_sf));
                                           if (jjFf != null)
                                           {
                                               var rate = jjFf.FlList[jjFf.Fdz.FindIndex(s => s == dataItem.SelectStr)].StringToDecimal();
                                               everyfl.Fl = rate;
                                           }
                                           break;
                                   }
                               }
                               break;
                       }
                       // This shared ending runs for every path that does not return early.
                       GetDwgcProperty().dwgc_data.gJjcx.gBoolJjcxfl = true;
                       GetDwgcProperty().dwgc_data.gDicIsCal = true;
                       DingWeiFlMx();
                   }
               }
           }
       }
       #endregion
    }
}
