/*
 * These methods act on the rows of the item grid: turning a row into a labour/machine summary
 * entry, reassigning fee-rate categories, summing quantities, removing empty rows and opening
 * dialogs. Editing methods share the cmd field. They create an UndoRedoData before changing data,
 * then call SaveNewState and InsertInUnDoRedo once the change is done, which gives the undo
 * history the state from before and after. After data changes they recalculate through
 * CalDingEValue, set gDicIsCal, clear StrHasShow and call RefreshActiveTab so the view shows the
 * new values. ApplyFeeItems records its inserts in cmd only when cmd is not null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using BeldeDor.WPF.ZaoJia.Models;
using System.Data.SQLite;
using Beldedor.CLPrice.Model;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.Common;
using System.Runtime.CompilerServices;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    //分项分析View的ViewModels
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Works only on a non-empty leaf row (Fbcch 0) whose Zmlb is not already "人" or "机".
        /// Because the row's Zmlb is set to "人" on success, a second call on the same row stops at
        /// the category check.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        
        public void ConvertSelectedToDezc()
        {
            if (SelectedItem == null) return;
            if (IsEmptyRowOfYss(SelectedItem)) return;
            if (SelectedItem.Fbcch != 0) return;
            if (SelectedItem.Zmlb == "人" || SelectedItem.Zmlb == "机")
            {
                System.Windows.MessageBox.Show("人工、机械类不允许放入对应人机汇总表", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }

            // Built before the row is changed; SaveNewState at the end adds the state after the
            // change.
            cmd = new UndoRedoData(SelectedItem, Operate.Update);
            // The conversion only runs when ShanChuDYJL_wgcl returns true. The undo entry is still
            // saved and inserted when it returns false.
            if (gongChengViewModel.gcdataoperrate.ShanChuDYJL_wgcl(gongChengViewModel.Dwgc_property, SelectedItem, cmd))
            {
                SelectedItem.Zmlb = "人";
                SelectedItem.Bzbh = "";//人工机械类目，不再赋名称
                //增修解除人机定额
                CostItem dezc = new CostItem();
                dezc.Ysid = SelectedItem.Ysid;
                dezc.Bh = SelectedItem.Bh;//20150128，主要用于解除定额人工非法数据
                dezc.Mc = SelectedItem.Zhmc;
                dezc.Dw = SelectedItem.Dw;
                // The unit price is the sum of the five price parts. For example, 10 + 0 + 0 + 5 +
                // 2 gives Dej 17, Xxj 17 and Sl 1, so the entry costs the same as one unit of the
                // row.
                dezc.Dej = SelectedItem.Rgjj + SelectedItem.Zcjj + SelectedItem.Sbjj + SelectedItem.Fcjj + SelectedItem.Jxjj;//统一按定额单价计算
                dezc.Xxj = dezc.Dej;
                dezc.Sl = (decimal)1.0;
                dezc.RcjLb = 2;//按机械对待rcj_lb 0 - 人工 1 - 材料 2 - 机械
                // The new entry must be in gDicDezc before ChuliDezc processes the selected row
                // against it.
                gongChengViewModel.Dwgc_property.dwgc_data.gZhys.gDicDezc.Add(dezc);
                GcDataArrange.ChuliDezc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, SelectedItem);
                //重新选择SelectedItem计算一次
                gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, SelectedItem);
                //计算标志
                gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                //重新刷新当前界面
                this.StrHasShow = "";
                this.RefreshActiveTab();
            }

            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, Resources.ResourceStringWPF.kFenBuFxView1, "");
        }

        /// <summary>
        /// Opens the rate dialog as a modal window, so the code below runs only after it closes. An
        /// empty listReturn skips all changes and adds no undo entry.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        
        public void EditRates()
        {
            if (SelectedItem == null) return;
            frmFeiLvTZh flview = new frmFeiLvTZh(DistributionView.gongchengView, SelectedItem);
            flview.Owner = (Window)gongChengViewModel.main;
            flview.ShowDialog();

            if (flview.listReturn.Count != 0)
            {
                cmd = new UndoRedoData();
                List<string> listFlXx = flview.listReturn;

                List<CostItem3> listAllZhys = new List<CostItem3>();//备份撤销恢复用
                // Takes every non-blank row selected in the grid, not just SelectedItem.
                List<CostItem3> listZhystemp = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(p => !(p.IsBlank)).ToList();
                foreach (CostItem3 zhys in listZhystemp)
                {
                    // A selected parent brings all of its descendants, so they all get the new
                    // rate category.
                    CollectWithChildren(zhys, listAllZhys);//需要加节点，所以要遍历全部的
                }

                // Removes duplicates that arise when both a parent and one of its children were
                // selected.
                listAllZhys = listAllZhys.Distinct().ToList();

                // Recorded before Qfid is overwritten, so undo can restore the old categories.
                cmd.AddData(listAllZhys.ToArray(), Operate.Update, true);
                foreach (CostItem3 zhys in listAllZhys)
                {
                    // The first returned string, parsed to an int, becomes the Qfid of every
                    // collected row.
                    zhys.Qfid = listFlXx[0].StringToInt();
                }

                gongChengViewModel.xmProject_Data.cal.CalDingEValue(gongChengViewModel.Dwgc_property.GcGuid, listAllZhys);//计算标志
                gongChengViewModel.Dwgc_property.dwgc_data.gDicIsCal = true;
                //重新刷新当前界面
                this.StrHasShow = "";
                this.RefreshActiveTab();

                DistributionView.dg_zhys.Invalidate();//重绘表格

                cmd.SaveNewState();
                gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, Resources.ResourceStringWPF.kFenBuFxView2, "");
            }
        }

        /// <summary>
        /// listFlXx holds the category id at index 0 and the category name at index 1. When
        /// isModifySingle is true, index 3 and index 4 hold rate strings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        
        void ApplyFeeItems(List<string> listFlXx, bool isModifySingle = false)//修改费率
        {
            ZaoJia_Property zaojia_property = gongChengViewModel.Dwgc_property;

            // Qfids of the categories already in the project, used to decide whether a new
            // category has to be added.
            List<int> listGclb = zaojia_property.dwgc_data.gJjcx.gJjcxList.Select(p => (p.Qfid)).ToList();

            //修改工程类别的费率，需要从综合费率费率匹配的类别或默认的那条取出全部条目！！！
            int qfid = listFlXx[0].StringToInt();
            string gclb = listFlXx[1];//Val_Gclb
            if (!listGclb.Contains(qfid))//不存在就插入一条对应类别
            {
                CheckedList jjcxList1 = new CheckedList();
                // Template category for the project's profession ("zy"). When no template has this
                // Qfid, nothing is inserted.
                Jjcx jjcx11 = GlobalZaoJia.gSet.DeData.GetJjff(zaojia_property.GetValue("专业", "zy")).JjcxList.FirstOrDefault(p => (p.Qfid == qfid));
                if (jjcx11 != null)
                {
                    jjcxList1.Qfid = jjcx11.Qfid;
                    jjcxList1.Mc = jjcx11.Gclx;
                    jjcxList1.Gclb = gclb;
                    zaojia_property.dwgc_data.gJjcx.gJjcxList.Add(jjcxList1);
                    // cmd may be null here, and then the inserts are not recorded for undo.
                    if (cmd != null)
                    {
                        cmd.AddData(jjcxList1, Operate.Insert, nc: NeedCal.批量计算Ding);
                    }

                    // Copies every detail line of the template into the project's fee lines under
                    // the same Qfid.
                    foreach (JjcxMx mx in jjcx11.LstJjcxMx)
                    {
                        CostItem2 jjcx = new CostItem2();
                        jjcx.Qfid = jjcx11.Qfid;
                        jjcx.FyBh = mx.Fybh;
                        jjcx.FyMc = mx.Fymc;
                        jjcx.Fl = mx.Fl;
                        jjcx.Jsgs = mx.Jsgs;
                        jjcx.Sjgs = mx.Sjgs;
                        jjcx.Jsyj = mx.Jsyj;
                        jjcx.jsxh = mx.Jsxh;
                        jjcx.IsZhdj = false;
                        // Only this fee code is flagged IsZhdj. The comparison is made on the
                        // upper-cased code.
                        if (mx.Fybh.ToUpper() == "05050000000000") jjcx.IsZhdj = true;
                        zaojia_property.dwgc_data.gJjcx.gJjcx.Add(jjcx);
                        if (cmd != null)
                        {
                            cmd.AddData(jjcx, Operate.Insert, nc: NeedCal.批量计算Ding);
                        }
                    }

                }

                // Runs only when a category was missing. It copies the global labour and
                // retiree-management rates into the project lines whose Qfid matches the
                // constants. First() throws when no entry matches the project-type and name
                // filter.
                if (!isModifySingle)
                {
                    ItemFilterEntry jjcx1 = GlobalZaoJia.gSet.DeData.GetJjff(zaojia_property.GetValue("专业", "zy")).JsffList.Where(p => (p.Gclb == "(一)单建项目" && p.Gcmc == "基础费项综合费率")).First().JjcxFlList.FirstOrDefault(p => (p.Gclx == "人工费"));
                    if (jjcx1 != null)
                    {
                        CostItem2 jjcx = zaojia_property.dwgc_data.gJjcx.gJjcx.FirstOrDefault(p => (p.Qfid == (int)GlobalConstant.Ding_JjRgf));
                        if (jjcx != null)
                        {
                            jjcx.Fl = jjcx1.Fl;
                        }
                    }
                    jjcx1 = GlobalZaoJia.gSet.DeData.GetJjff(zaojia_property.GetValue("专业", "zy")).JsffList.Where(p => (p.Gclb == "(一)单建项目" && p.Gcmc == "基础费项综合费率")).First().JjcxFlList.FirstOrDefault(p => (p.Gclx == "离退休人员管理费"));
                    if (jjcx1 != null)
                    {
                        CostItem2 jjcx = zaojia_property.dwgc_data.gJjcx.gJjcx.FirstOrDefault(p => (p.Qfid == (int)GlobalConstant.Ding_JjLtxRygl));
                        if (jjcx != null)
                        {
                            jjcx.Fl = jjcx1.Fl;
                        }
                    }
                }

            }



            // Runs whether or not a category was added. The global entries serve only as existence
            // checks: the rates written come from listFlXx[3] (enterprise management fee) and
            // listFlXx[4] (basic reserve fee). Each is applied only when the matching project line
            // exists.
            if (isModifySingle)//只修改基础费项综合费率费率
            {
                ItemFilterEntry jjcxFlGlobal = GlobalZaoJia.gSet.DeData.GetJjff(zaojia_property.GetValue("专业", "zy")).JsffList.Where(p => (p.Gclb == "(一)单建项目" && p.Gcmc == "基础费项综合费率")).First().JjcxFlList.FirstOrDefault(p => (p.Gclx == "施工企业管理费"));
                if (jjcxFlGlobal != null)
                {
                    CostItem2 jjcx = zaojia_property.dwgc_data.gJjcx.gJjcx.FirstOrDefault(p => (p.Qfid == (int)GlobalConstant.Ding_JjQyglf));
                    if (jjcx != null)
                    {
                        jjcx.Fl = listFlXx[3].StringToDecimal();
                    }
                }

                jjcxFlGlobal = GlobalZaoJia.gSet.DeData.GetJjff(zaojia_property.GetValue("专业", "zy")).JsffList.Where(p => (p.Gclb == "(一)单建项目" && p.Gcmc == "基础费项综合费率")).First().JjcxFlList.FirstOrDefault(p => (p.Gclx == "基本预备费"));
                if (jjcxFlGlobal != null)
                {
                    CostItem2 jjcx = zaojia_property.dwgc_data.gJjcx.gJjcx.FirstOrDefault(p => (p.Qfid == (int)GlobalConstant.Ding_JjJbyb));
                    if (jjcx != null)
                    {
                        jjcx.Fl = listFlXx[4].StringToDecimal();
                    }
                }
            }
        }

        /// <summary>
        /// Adds the row first and then its descendants, depth first. A leaf row (Fbcch 0) ends the
        /// recursion, so its Children are never read.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        
        void CollectWithChildren(CostItem3 zhys, List<CostItem3> listzhystemp)//收集该项及其全部子节点
        {
            listzhystemp.Add(zhys);
            if (zhys.Fbcch == 0) return;
            foreach (CostItem3 child in zhys.Children)
            {
                CollectWithChildren(child, listzhystemp);
            }
        }

        /// <summary>
        /// Only shows a notice and changes no data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        
        public void SheDingFLAsJJB()
        {
            if (SelectedItem == null) return;
            System.Windows.MessageBox.Show("分部分项的费率设置以后再完善，修改基价表时，可以统一设置费率", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Uses the grid selection, not just SelectedItem, and shows the totals in a message box.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        
        public void SumGCL()
        {
            if (SelectedItem == null) return;
            decimal sum; sum = 0;
            decimal sumOfReg; sumOfReg = 0;

            List<CostItem3> listZhystemp = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(p => !(p.IsBlank)).ToList();
            bool isAsk, isAccept; int iSelectRow = 0;
            isAsk = false; isAccept = false;
            foreach (CostItem3 zhys in listZhystemp)
            {
                // The grid rows are addressed below with this ListZhys index, so grid rows are
                // taken to follow ListZhys order.
                iSelectRow = ListZhys.IndexOf(zhys);
                // Only a parent row that has not been handled before is expanded or collapsed
                // here. Setting IsExpand below makes later calls skip it.
                if (zhys.Fbcch > 0 && zhys.IsExpand == false)//选中了分析行且没有展开过,fbcch>0对应为父节点
                {
                    // The question is asked at most once per call, and the answer applies to every
                    // selected parent.
                    if (!isAsk)
                    {
                        isAsk = true;
                        MessageBoxResult result = System.Windows.MessageBox.Show("请选择红线外统计(包括扩大的分项工程量、材料和节点费)?如果是请选择“是”；如果否请选择“否”", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question);
                        if (result == MessageBoxResult.Yes)
                        {
                            isAccept = true;
                        }
                    }

                    if (isAccept)
                    {
                        // Selects the rows that follow up to the next parent whose Fbcch is not
                        // greater than this one. Example: parent Fbcch 1 at index 4; rows 5 to 8
                        // with Fbcch 0 or 2 are selected; a row at index 9 with Fbcch 1 stops the
                        // loop.
                        for (int i = iSelectRow + 1; i < ListZhys.Count; i++)
                        {
                            CostItem3 zhystemp = ListZhys[i];
                            if (zhystemp.Fbcch > 0)//fbcch>0对应为父节点
                            {
                                if (zhys.Fbcch >= zhystemp.Fbcch) break;
                            }
                            DistributionView.dg_zhys.Rows[i].Selected = true;//dg_zhys为ZaoJia.Views.ucFenBuFxView控件
                        }
                    }
                    else
                    {
                        // Same range as above, but the rows are deselected so they stay out of the
                        // totals.
                        for (int j = iSelectRow + 1; j < ListZhys.Count; j++)
                        {
                            CostItem3 zhystemp = ListZhys[j];
                            if (zhystemp.Fbcch > 0)//fbcch>0对应为父节点
                            {
                                if (zhys.Fbcch >= zhystemp.Fbcch) break;
                            }
                            DistributionView.dg_zhys.Rows[j].Selected = false;
                        }
                    }

                    zhys.IsExpand = true;
                }
            }


            // Read again because the loops above changed the selection.
            listZhystemp = DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Where(p => !(p.IsBlank)).ToList();//重新赋值
            foreach (CostItem3 zhys in listZhystemp)
            {
                // Rows for which IsLittleQd is true add to sum. Other leaf rows add to sumOfReg,
                // and other parent rows count in neither total.
                if (BeldeDor.WPF.ZaoJia.GcDatas.GcDataInitial.IsLittleQd(zhys, false))//非分项清单
                {
                    sum = sum + zhys.Cysl;
                }
                else if (zhys.Fbcch == 0)//体系单元
                {
                    sumOfReg = sumOfReg + zhys.Cysl;
                }
            }

            System.Windows.MessageBox.Show("统计的工程量为 " + sum + "  体系单元工程量为 " + sumOfReg, "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
        }

        /// <summary>
        /// Every empty row in ListZhys is removed, whether or not it is selected.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        
        void DeleteEmpty()
        {
            cmd = new UndoRedoData();
            List<CostItem3> listempty = ListZhys.Where(p => IsEmptyRowOfYss(p)).ToList();
            // Recorded before removal so undo can restore the rows.
            cmd.AddData(listempty.ToArray(), Operate.DeleteRow, true, NeedCal.批量计算Ding);
            ListZhys.RemoveAll(p => listempty.Contains(p));
            // Parent and child links are rebuilt because removing rows can leave parents pointing
            // at missing rows. The view is not refreshed here.
            GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);

            cmd.SaveNewState();
            gongChengViewModel.Dwgc_property.ur.InsertInUnDoRedo(cmd, Resources.ResourceStringWPF.kFenBuFxView3, "");
        }

        #region frmCzsz弹出菜单供应命令分配  20150111 增加


        /// <summary>
        /// Opens the settings dialog modally over the main window, with the main window as its
        /// owner.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]        
        public void ShowSettings()
        {
            SettingsView stview = new SettingsView(0) { Owner = (Window)gongChengViewModel.main };//Owner属性很重要,会影响dll是否前后顺序弹出或者类似模态对话框
            stview.ShowDialog();
        }

        #endregion
    }
}
