/*
 * Checks one project's cost data for totals that do not add up, and fills the findings grid from
 * the check tree. BuildJcxmRows recomputes amounts from the cost item tree and the summary rows,
 * and adds an InspectionItem2 to ListAllJcxm for each mismatch. CollectLeafItems and
 * IsLeafQualifying gather the qualifying items under a node for those sums.
 * TreeSelectedItemChanged filters ListAllJcxm into ListJcxm by the selected node and rebuilds the
 * grouped view. UpdateCheckStatus marks tree nodes from the same list, so both methods reflect
 * only findings already added.
 */
using ActiproSoftware.Windows.Extensions;
using ActiproSoftware.Windows.Media;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZTBFileViewModel : ModelBase, IDisposable
    {
        /// <summary>
        ///     检查工程量
        /// </summary>
        /// <param name="zt"></param>
        private void BuildJcxmRows(ZaoJia_Property zt)
        {
            // Qualifying items with a nonzero Fbcch and a blank Xmlb must have Zhhj equal to Zhdj
            // times Yssl rounded to two places. For example, Zhdj 10.50 and Yssl 3 give 31.50, so
            // a stored Zhhj of 31.60 is reported.
            var wrongTotalItems = zt.dwgc_data.gZhys.gDicFbfx.Where(w => w.Fbcch != 0 && string.IsNullOrEmpty(w.Xmlb) &&
                                                                          IsLeafQualifying(w) && w.Zhhj != (w.Zhdj * w.Yssl).Round(2))
                .ToList(); //小清单，综合单价与工程量不符 
            // Each finding passes the recomputed value first and the stored Zhhj second. The same
            // order is used by every finding below.
            foreach (var g in wrongTotalItems)
                ListAllJcxm.Add(new InspectionItem2(zt.Mc, "清单", "计算有误", g.Xh, g.Bh, g.Zhmc, "#CC0000", "#FF4940", g,
                    (g.Zhdj * g.Yssl).Round(2).ToString(), g.Zhhj.ToString()));
            // One list is reused for every collection below, so it must be cleared before each
            // CollectLeafItems call, or earlier leaves would be added into later sums.
            var leafItems = new List<CostItem3>();
            foreach (var g in zt.dwgc_data.gZhys.gDicFbfx.Where(IsUnassignedEntry).ToList())
            {
                leafItems.Clear();
                CollectLeafItems(g, leafItems);
                // If g itself qualifies, the list holds only g, so this comparison can only differ
                // for entries whose total comes from qualifying descendants.
                if (g.Zhhj != leafItems.Sum(s => s.Zhhj))
                    ListAllJcxm.Add(new InspectionItem2(zt.Mc, "清单", "计算有误", g.Xh, g.Bh, g.Zhmc, "#CC0000", "#FF4940", g,
                        leafItems.Sum(s => s.Zhhj).ToString(), g.Zhhj.ToString()));
            }

            // Only the first top-level entry (Fbcch 0) is checked. Its total must equal the sum of
            // its direct children.
            var firstFbfx = zt.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(f => f.Fbcch == 0);
            if (firstFbfx != null)
            {
                if (firstFbfx.Zhhj != firstFbfx.Children.Sum(s => s.Zhhj))
                {
                    ListAllJcxm.Add(new InspectionItem2(zt.Mc, "措施项目", "分部之和", "", "", firstFbfx.Zhmc, "#CC0000", "#FF4940", null,
                        firstFbfx.Children.Sum(s => s.Zhhj).ToString(), firstFbfx.Zhhj.ToString()));
                }

                foreach (var child in firstFbfx.Children)
                {
                    // A child with no children sums to 0, so any nonzero Zhhj on it is reported.
                    if (child.Zhhj != child.Children.Sum(s => s.Zhhj))
                    {
                        ListAllJcxm.Add(new InspectionItem2(zt.Mc, "措施项目", "小计", "", "", child.Zhmc, "#CC0000", "#FF4940", null,
                            child.Children.Sum(s => s.Zhhj).ToString(), child.Zhhj.ToString()));
                    }
                }
            }

            var t = 0m;
            var t2 = 0m;
            var t3 = 0m;
            // t falls back to 0 when the summary has no row with this label.
            var dwHz=zt.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(f => f.Jcdw == "分部分项工程费");
            if(dwHz!=null) t=dwHz.Je;
            // This comparison runs only when a row with this label exists. t2 adds every row
            // carrying either label, including duplicate labels.
            if (zt.dwgc_data.gGchz.gDicDwhz.Any(a => a.Jcdw == "措施项目费"))
            {

                t2 = zt.dwgc_data.gGchz.gDicDwhz.Where(a => a.Jcdw == "措施项目费" || a.Jcdw == "二次搬运费")
                    .Sum(w => w.Je);
                if(t!=t2)
                    ListAllJcxm.Add(new InspectionItem2(zt.Mc, "措施项目", "费用比较", "", "", "", "#CC0000", "#FF4940", null,t2.ToString(),
                        t.ToString()));
            }

            // t3 stays 0 when no top-level entry exists, so a nonzero t is still reported in that
            // case.
            var fbFirst = zt.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(f => f.Fbcch == 0);
            if (fbFirst != null)
            {
                leafItems.Clear();
                CollectLeafItems(fbFirst, leafItems);
                t3 = leafItems.Sum(w => w.Zhhj);
            }
            if (t != t3)
                ListAllJcxm.Add(new InspectionItem2(zt.Mc, "措施项目", "费用比较", "", "", "", "#CC0000", "#FF4940", null, t3.ToString(),
                    t.ToString()));


            // Both totals are reset for the second comparison. Unlike the first one, it runs even
            // when the rows are missing, and then both sides are 0.
            t = 0;
            t2 = 0;
            dwHz = zt.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(f => f.Jcdw == "措施项目费");
            if (dwHz != null) t = dwHz.Je;
            t2 = zt.dwgc_data.gGchz.gDicDwhz.Where(a => a.Jcdw == "安全文明施工费" || a.Jcdw == "冬期施工增加费" || a.Jcdw == "雨季施工增加费"
                                                        || a.Jcdw == "文明工地增加费" || a.Jcdw == "检测试验费" || a.Jcdw == "地上地下设施及建筑物的临时保护设施费" ||
                                                        a.Jcdw == "余方弃置费"
                                                        || a.Jcdw == "排污费" || a.Jcdw == "赶工措施费" || a.Jcdw == "按质论价费"
                                                        || a.Jcdw == "已完工程及设备保护费" || a.Jcdw == "其他项目费")
                .Sum(w => w.Je);
            if (t != t2)
                ListAllJcxm.Add(new InspectionItem2(zt.Mc, "措施项目", "费用比较", "", "", "", "#CC0000", "#FF4940", null, t2.ToString(),
                    t.ToString()));

            dwHz = zt.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(f => f.Jcdw == "措施项目费");
            var ccdwf = zt.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(f => f.Jcdw == "措施项目费(工料机)");
            var zrgs = zt.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(f => f.Jcdw == "其中:主任工费");
            // This check needs all three rows. The first row minus the second must equal the
            // third.
            if (dwHz != null && ccdwf != null && zrgs != null)
            {
                if ((dwHz.Je - ccdwf.Je) != zrgs.Je)
                {
                    ListAllJcxm.Add(new InspectionItem2(zt.Mc, "措施项目", "费用比较", "", "", "", "#CC0000", "#FF4940", null,  (dwHz.Je - ccdwf.Je).ToString(),zrgs.Je.ToString()));
                }
            }

        }

        /// <summary>
        ///  获取这个清单子目下的所有完整得数据
        /// </summary>
        /// <param name="gc"></param>
        /// <param name="rstList"></param>
        private void CollectLeafItems(CostItem3 gc, List<CostItem3> rstList)
        {
            // Depth-first walk. A qualifying node is added and its descendants are not visited. A
            // non-qualifying node adds its children in order. A non-qualifying node with no
            // children adds nothing.
            if (IsLeafQualifying(gc))
            {
                rstList.Add(gc);
            }
            else if (gc.Children.Count > 0)
            {
                foreach (var g in gc.Children)
                {
                    CollectLeafItems(g, rstList);
                }
            }
        }

        private bool IsLeafQualifying(CostItem3 gc)
        {
            return GcDataInitial.IsLittleQd(gc, false);
        }

        public void TreeSelectedItemChanged()
        {
            // The findings grid is shown before the null check, so it stays visible even when
            // there is no tree.
            frmcheck.fgJcxm.Visibility = Visibility.Visible;
            frmcheck.fgZtbInfo.Visibility = Visibility.Collapsed;
            if (ListCheckTree == null)
            {
                return;
            }
            if (SelTreeItem == null)
            {
                // Defaulting to the first node requires ListCheckTree to hold at least one node.
                SelTreeItem = ListCheckTree[0];
            }
            // Level 0 splits the findings by whether errLb is blank. Levels 1 and 2 are filtered
            // by the selected node through the matcher and add callbacks.
            ListJcxm.Clear();
            if (SelTreeItem.Level == 0)
            {
                if (SelTreeItem.Label == "测试项")
                {
                    // At level 0 the tree label decides the split: "测试项" keeps findings with a
                    // non-blank errLb, and any other label keeps those with a blank one.
                    ListJcxm.AddRange(ListAllJcxm.Where(w => w.errLb.IsNotWhiteSpace()));
                }
                else
                {
                    ListJcxm.AddRange(ListAllJcxm.Where(w => w.errLb.IsWhiteSpace()));
                }
            }
            if (SelTreeItem.Level == 1)
            {
                ListAllJcxm.Where(MatchesSelectedLb).ForEach(AddItem);
            }
            if (SelTreeItem.Level == 2)
            {
                ListAllJcxm.Where(MatchesSelectedError).ForEach(AddErrorItem);
            }

            // 为每个工程名称及错误类别添加数量显示
            var gcmcList = ListJcxm.Select(s => s.ItemName).Distinct();
            foreach (var str in gcmcList)
            {
                var gcmcGroup = ListJcxm.Where(w => w.ItemName == str).ToList();
                var count = gcmcGroup.Count;
                foreach (var j in gcmcGroup)
                {
                    j.GcmcShow = j.ItemName + ",共" + count + "处";
                }
                var errLbList = gcmcGroup.Select(s => s.errLb).Distinct();
                foreach (var str2 in errLbList)
                {
                    // Counts per errLb are taken within the ItemName group, so one errLb under two
                    // names gets a separate count for each.
                    var errLbGroup = gcmcGroup.Where(w => w.errLb == str2).ToList();
                    var eCount = errLbGroup.Count;
                    foreach (var j in errLbGroup)
                    {
                        j.errLbShow = j.errLb + ",共" + eCount + "处";
                    }
                }
            }
            ListJcxmView = new ListCollectionView(ListJcxm);
            // DeferRefresh holds back the view's refresh until the block ends, so clearing and
            // adding the two groupings refreshes it once. The grouping is by name first, then by
            // error type.
            using (ListJcxmView.DeferRefresh())
            {
                if (ListJcxmView.GroupDescriptions != null)
                {
                    ListJcxmView.GroupDescriptions.Clear();
                    ListJcxmView.GroupDescriptions.Add(new PropertyGroupDescription("GcmcShow"));
                    ListJcxmView.GroupDescriptions.Add(new PropertyGroupDescription("errLbShow"));
                }
            }

            // 设置列与项的合并属性
            ApplyMergeSettings();
            frmcheck.fgJcxm.AutoSizeRows(0, frmcheck.fgJcxm.Rows.Count - 1, 5);

            // These two labels replace the findings grid with the info grid, filled from
            // ListAllZtbInfo by the selected node.
            if (SelTreeItem.Label == "其他项目待工发文" || SelTreeItem.Label == "其他项目里程碑文件")
            {
                frmcheck.fgJcxm.Visibility = Visibility.Collapsed;
                frmcheck.fgZtbInfo.Visibility = Visibility.Visible;
                ListZtbInfo = ListAllZtbInfo.Where(MatchesSelectedLbFilter).ToObservableCollection();
            }

        }

        // 设置列与项的合并属性
        private void ApplyMergeSettings()
        {
            var fg = frmcheck.fgJcxm;
            fg.AllowMerging = AllowMerging.All;
            // Only the first three columns can merge, so the grid must have at least three
            // columns.
            for (var c = 0; c < 3; c++)
            {
                fg.Columns[c].AllowMerging = true;
            }
            // Row merging is reset on every row because the rows are rebuilt after each selection.
            for (var r = 0; r < fg.Rows.Count; r++)
            {
                fg.Rows[r].AllowMerging = true;
            }
        }

        private void UpdateCheckStatus()
        {
            var tempManageCheckTypeItems = ListCheckTree.Where(w => w.Level == 2).ToList();
            foreach (var item in tempManageCheckTypeItems)
            {
                // A level-2 node passes when no finding's errLb equals its label.
                item.IsOK = ListAllJcxm.All(all => all.errLb != item.Label);
            }
            // Walking backward lets children be set before their parents, provided each parent
            // comes before its children in ListCheckTree. A node without children keeps its
            // current IsOK.
            for (int i = ListCheckTree.Count - 1; i >= 0; i--)
            {
                if (ListCheckTree[i].Children.Any())
                {
                    ListCheckTree[i].IsOK = ListCheckTree[i].Children.All(w => w.IsOK);
                }
                // Every node is expanded and made visible, whatever its result.
                ListCheckTree[i].IsExpand = true;
                ListCheckTree[i].IsVisible = true;
            }
        }
    }
}
