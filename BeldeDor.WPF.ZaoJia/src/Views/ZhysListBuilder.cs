/*
 * Gathers bill items (清单) from the chosen unit projects, merges items whose selected comparison
 * columns match, and builds one ordered list in which each merged item sits under copies of its
 * parent branch. SaveTyzjFile writes such a list into a new project made of cloned copies of the
 * first project entry, the unit's parent and the unit. It then calls TiaoZhengQd, which copies
 * each source item's child entries and their resource rows onto every matching target item and
 * scales quantities by ratio. ListBool, read at indexes 0 to 6, picks the columns used both for
 * grouping and for matching. TiaoZhengQd finds each item's source unit through the Bzbh value that
 * GetZhysList_Tyzj writes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Linq;
using System.Windows;
using System.Globalization;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.GcDatas;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// 从项目中提取数据
    /// </summary>
    public class ZhysListBuilder
    {
        /// <summary>
        /// Source project: SaveTyzjFile clones its first gGcList entry, and TiaoZhengQd takes its
        /// units with Lb == 3 as sources when IsNeedInZj is false.
        /// </summary>
        private XmProject_Data Xmpro = null;
        /// <summary>
        /// 工程列表
        /// </summary>
        private List<Dropdowns.ZaoJia_PropertyXz> ListXmTree = null;

        /// <summary>
        /// 参与比较的列
        /// </summary>
        private List<bool> ListBool = null;
        /// <summary>
        /// 是否只取勾选的工程
        /// </summary>
        private bool IsNeedInZj = false;
        /// <summary>
        /// TiaoZhengQd overwrites this from the user's column setting before reading it. When true,
        /// new entries keep their calculation string and may have their quantity evaluated again;
        /// when false, the string is cleared.
        /// </summary>
        private bool IsCopyJss = true;
        /// <summary>
        /// 是否复制现行价
        /// </summary>
        private bool IsCopyXxj = false;
        /// <summary>
        /// 计算器
        /// </summary>
        Calcengine calcengine = new Calcengine();
        /// <summary>
        /// 构造函数
        /// </summary>
        public ZhysListBuilder(XmProject_Data _Xmpro, List<Dropdowns.ZaoJia_PropertyXz> _ListXmtree, List<bool> ListBool, bool _IsNeedInZj = true, bool _IsCopyJss = true, bool _IsCopyXxj = false)
        {
            ListXmTree = null;
            this.IsNeedInZj = false;
            this.IsCopyJss = true;
            this.IsCopyXxj = false;
            calcengine = new Calcengine();
            isCopyJJCX = false;
            // The fields are first reset to their defaults and then set from the arguments, so
            // every instance starts with isCopyJJCX false and a fresh calculator.
            Xmpro = _Xmpro;
            ListXmTree = _ListXmtree;
            this.ListBool = ListBool;
            this.IsNeedInZj = _IsNeedInZj;
            this.IsCopyJss = _IsCopyJss;
            this.IsCopyXxj = _IsCopyXxj;
        }
        /// <summary>
        /// 合并后的清单数量
        /// </summary>
        public int m_intQdzjComBineCount { get; protected set; }
        /// <summary>
        /// 提取的清单总数量
        /// </summary>
        public int m_intQdzjAllCount { get; protected set; }
        #region 从项目中提取清单与子目
        /// <summary>
        /// 取得所有下级清单(递归)
        /// </summary>
        /// <param name="a">父节点</param>
        /// <param name="rsList">结果集合</param>
        private void GetAllZhysList(CostItem3 a, List<CostItem3> rsList)
        {
            // Walks depth-first in pre-order, so each child is followed by its own descendants and
            // tree order is kept. The start node itself is not added. Example: A with children B
            // (which holds C) and D gives B, C, D.
            if (a.Children.Count == 0)
                return;
            foreach (var m in a.Children)
            {
               rsList.Add(m);
               if (m.Children.Count > 0)
                   GetAllZhysList(m, rsList);
            }
        }
        /// <summary>
        /// 取得所有父清单(递归)
        /// </summary>
        /// <param name="a">起始节点</param>
        /// <param name="listPanrent">结果集合</param>
        private void GetAllZhysParentList(CostItem3 a, List<CostItem3> listPanrent)
        {
            // Adds the start node and then each ancestor in turn, nearest first. It stops at a
            // null node or at the first node whose Fbcch is zero or below, so the result is
            // bottom-up and callers reverse it.
            if (a == null)
                return;
            if(a.Fbcch <= 0)
                return;
            listPanrent.Add(a);
            if (a.Parent != null)
            {
                GetAllZhysParentList(a.Parent, listPanrent);
            }
        }
        /// <summary>
        /// 获得要添加的所有清单,包括父级清单
        /// </summary>
        /// <param name="DwgcList">范围</param>
        /// <returns></returns>
        public List<CostItem3> GetZhysList_Tyzj(List<Dropdowns.ZaoJia_PropertyXz> DwgcList)
        {
            List<CostItem3> returnList = new List<CostItem3>();
            List<CostItem3> NowTyzjList = new List<CostItem3>();
            List<CostItem3> NowInZjlist = new List<CostItem3>();
            List<CostItem3> AllInZjlist = new List<CostItem3>();

            // Sorting on IsInEstimate in descending order puts units marked true ahead of units
            // marked false.
            foreach (var dwgcSel in DwgcList.OrderByDescending(h => h.IsInEstimate))
            {
                if (dwgcSel.UnitProject.dwgc_data == null)
                {
                    // A unit whose data is not loaded is loaded here. If loading fails, the whole
                    // method returns an empty list and discards what earlier units gave.
                    if (!GcOpenSave.DeserializeDWGC(dwgcSel.UnitProject, false, false, true))
                    {
                        MessageBox.Show("工程未打开,无法取得清单!", "清风造价", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return new List<CostItem3>();
                    }
                }
                // When the unit's gDicIsCal flag is set, the unit is recalculated first. A failed
                // calculation also ends the method with an empty list.
                if (dwgcSel.UnitProject.dwgc_data.gDicIsCal)
                {
                    if (!dwgcSel.Xmpro.cal.CalAll(dwgcSel.UnitProject.GcGuid, false, false))
                    {
                        MessageBox.Show("工程" + dwgcSel.UnitProject.Mc + "计算失败!", "清风造价", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        return new List<CostItem3>();
                    }
                }
                // The first row whose Xmlb equals XmlbQdMx serves as the root of the bill section.
                // All rows beneath it are collected and then filtered through IsLittleQd.
                CostItem3 a = dwgcSel.UnitProject.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == ZaoJiaConstants.XmlbQdMx);
                if (a != null)
                {
                    var nowTyzjListTemp = new List<CostItem3>();
                    GetAllZhysList(a, nowTyzjListTemp);
                    nowTyzjListTemp = nowTyzjListTemp.Where(h => GcDataInitial.IsLittleQd(h, false)).ToList();
                    NowTyzjList.AddRange(nowTyzjListTemp);
                    // Only units marked IsInEstimate feed AllInZjlist, which decides below which
                    // duplicate is kept.
                    if (dwgcSel.IsInEstimate)
                    {
                        AllInZjlist.AddRange(nowTyzjListTemp);
                    }
                    foreach (var item in nowTyzjListTemp)
                    {
                        // Sjxh is a temporary marker in this method: 0 by default, 1 for filled
                        // items and -10001 for kept representatives. Bzbh is stamped with the
                        // unit's GcGuid so TiaoZhengQd can find the source unit again.
                        item.Sjxh = 0;
                        item.Bzbh = dwgcSel.UnitProject.GcGuid;
                    }
                }
                // Units that were not open are unloaded again. The collected item objects stay
                // referenced in the lists.
                if (!dwgcSel.UnitProject.IsDwgcOpen)
                {
                    dwgcSel.UnitProject.dwgc_data.Dispose();
                    dwgcSel.UnitProject.dwgc_data = null;
                }
            }
            // Items from estimate-marked units that have at least one child not treated as empty
            // by IsEmptyRowOfYss get Sjxh 1, so grouping prefers them as the kept item.
            var filledZjItems = AllInZjlist.Where(h => h.Children.Any(h1 => !GcFuctionHelper.IsEmptyRowOfYss(h1))).ToList();
            filledZjItems.ForEach(h => h.Sjxh = 1);
            int num = 9;
            foreach (var item in NowTyzjList)
            {
                // With ListBool[0] set, only the first num characters of the code (Bh) take part
                // in the comparison; num comes from GetCodeOffset with 9 passed in.
                num = GcFuctionHelper.GetCodeOffset(item.Bh, 9);
                // Jsjc is used here as a grouping key: each selected column is appended, followed
                // by a comma, in index order. Example: only ListBool[3] and [6] set, with Dw "m3"
                // and Mc "Concrete", gives "m3,Concrete,". ListBool needs at least seven entries.
                item.Jsjc = "";
                if (ListBool[0])
                {
                    item.Jsjc += item.Bh.Left(num) + ",";
                }
                if (ListBool[1])
                {
                    item.Jsjc += GcFuctionHelper.GetZhysParentMc(item) + ",";
                }
                if (ListBool[2])
                {
                    item.Jsjc += item.Qdtz + ",";
                }
                if (ListBool[3])
                {
                    item.Jsjc += item.Dw + ",";
                }
                if (ListBool[4])
                {
                    // The "N" format uses the current culture and its default number of decimals,
                    // so prices that are equal after that rounding produce the same key.
                    item.Jsjc += string.Format("{0:N}",item.KzjDj) + ",";
                }
                if (ListBool[5])
                {
                    item.Jsjc += GcFuctionHelper.GetZhysParentBh(item) + ",";
                }
                if (ListBool[6])
                {
                    item.Jsjc += item.Mc + ",";
                }
            }
            NowTyzjList.ForEach(h => Console.WriteLine(h.Jsjc));//测试用,计算用式子
            #region 相同清单合并工程量,并按层级插入父清单
            // Counts the items before merging; m_intQdzjComBineCount gets the count after merging.
            m_intQdzjAllCount = NowTyzjList.Count;
            //比较列相同的清单,工程量相加去重复
            var listThree = NowTyzjList.GroupBy(dezc => new { dezc.Jsjc }).Select(g => new { zhys = g.OrderByDescending(h => h.Sjxh).First(), sjgcl = g.Sum(h => h.Sjgcl), jsgs = GetDfJsgs(g.ToList()) }).ToList();
            listThree.ForEach(h =>
            {
                // The kept item is marked selected and its summed quantity is parked in Jsjc as
                // text. The -10001 marker lets the deep-copied rows be recognised later.
                h.zhys.IsSel = true;
                h.zhys.Jsjc = h.sjgcl.ToString();
                h.zhys.Sjxh = -10001;
            });
            returnList.AddRange(listThree.Select(h => h.zhys).ToList());
            var listZhysTemp = new List<CostItem3>();
            // For each kept item, its ancestors (level above zero) are inserted top-down into
            // NowInZjlist unless a matching row is already there, and the item then goes after the
            // last row under its deepest ancestor.
            foreach (var zhys in returnList)
            {
                listZhysTemp.Clear();
                GetAllZhysParentList(zhys.Parent, listZhysTemp);
                listZhysTemp.Reverse();
                foreach (var itemFb in listZhysTemp)
                {
                    // DiffQdInfo treats rows with the same parent code, parent name, unit and
                    // level as the same branch, so branches shared by several items are added only
                    // once.
                    var sameQd = NowInZjlist.FirstOrDefault(h => DiffQdInfo(h, itemFb));
                    if (sameQd != null)
                        continue;
                    var parentQd = NowInZjlist.FirstOrDefault(h => DiffQdInfo(h, itemFb.Parent));
                    if (parentQd != null)
                    {
                        // lastQd is the last row in the matched parent's contiguous subtree. When
                        // it is null the parent has nothing under it yet, so the new row goes
                        // right after the parent.
                        var lastQd = CountLastParentAndChildrenQd(NowInZjlist, parentQd);
                        if (lastQd == null)
                        {
                            lastQd = parentQd;
                        }
                        else if (parentQd.Fbcch != itemFb.Fbcch - 1)
                        {
                            // Reached when the matched parent is not exactly one level above the
                            // new row. The row is placed before the first row under that parent
                            // whose level is not deeper than its own, or right after the parent if
                            // there is no such row.
                            var nextQd = CountLastParentAndChildrenQd(NowInZjlist, parentQd, itemFb);
                            if (nextQd == null)
                            {
                                NowInZjlist.Insert(NowInZjlist.IndexOf(parentQd) + 1, itemFb);
                            }
                            else
                            {
                                NowInZjlist.Insert(NowInZjlist.IndexOf(nextQd), itemFb);
                            }
                            continue;
                        }
                        NowInZjlist.Insert(NowInZjlist.IndexOf(lastQd) + 1, itemFb);
                    }
                    else
                    {
                        // A branch row with no matching parent in the list is appended at the end.
                        NowInZjlist.Add(itemFb);
                    }
                }
                // The last entry of the reversed ancestor list is the deepest ancestor. The kept
                // item is inserted after the final row of that ancestor's subtree, or directly
                // after the ancestor when the subtree is empty.
                var firstAddZhys = NowInZjlist.FirstOrDefault(h => DiffQdInfo(h, listZhysTemp.LastOrDefault()));
                var lastAddZhys = CountLastParentAndChildrenQd(NowInZjlist, firstAddZhys);
                if (lastAddZhys == null)
                    lastAddZhys = firstAddZhys;
                NowInZjlist.Insert(NowInZjlist.IndexOf(lastAddZhys) + 1, zhys);
            }
            //去除多余的
            NowInZjlist.RemoveAll(h => h.Xmlb == ZaoJiaConstants.XmlbQdMx);
            //深度复制
            NowInZjlist = Common.Helpers.EntityHelper.DeepCopyObjectWithSerializable(NowInZjlist);
            // The markers set earlier are read from the copied rows, while the source rows are
            // reset afterwards.
            NowInZjlist.ForEach(h =>
            {
                h.Zybj = "";
                if (h.Sjxh == -10001)
                {
                    h.IsSel = true;
                    // The summed quantity returns from Jsjc as Yssl, and Cysl = Yssl * Zhxs.
                    // Example: Jsjc "10" and Zhxs 0.5 give Yssl 10 and Cysl 5.
                    h.Yssl = Common.Extensions.MathExtension.StringToDecimal(h.Jsjc);
                    h.Cysl = h.Yssl * h.Zhxs;
                    h.Gcljss = "";//合并的工程量不替换
                }
            });
            // Clears the temporary key and marker on the kept source items, so the source projects
            // keep Jsjc empty and Sjxh 0.
            listThree.ForEach(h =>
            {
                h.zhys.Jsjc = "";
                h.zhys.Sjxh = 0;
            });//还原
            m_intQdzjComBineCount = returnList.Count;
            #endregion

            return NowInZjlist;
        }
        /// <summary>
        /// 将工程量数据序列化
        /// </summary>
        /// <param name="ListSrc">原始工程量list</param>
        /// <returns></returns>
        private string GetDfJsgs(List<CostItem3> ListSrc)
        {
            string strReturn = string.Empty;
            // Each item adds "{" followed by six comma-separated fields, and items are joined with
            // no separator or closing brace.
            ListSrc.ForEach(h => strReturn += "{" + h.Bzbh + "," + h.Xh + "," + h.Bh + "," + h.Zhmc + "," + h.Dw + "," + h.Yssl);
            return strReturn;
        }

        /// <summary>
        /// 查找父节点下第一个层级不低于被插入节点的下级节点
        /// </summary>
        /// <param name="NewListZhysReturn">集合</param>
        /// <param name="a">插入父节点</param>
        /// <param name="b">被插入节点</param>
        /// <returns></returns>
        private CostItem3 CountLastParentAndChildrenQd(List<CostItem3> NewListZhysReturn, CostItem3 a, CostItem3 b)
        {
            CostItem3 FirstAddZhys = null;
            // Scans forward from just after a. Rows deeper than a form a's contiguous subtree, and
            // the scan stops at the first row that is not deeper. Returns the first subtree row
            // whose level is not deeper than b's, or null. Example: a at level 1 followed by rows
            // at levels 3, 2, 1, with b at level 2, returns the level-2 row.
            for (int j = NewListZhysReturn.IndexOf(a) + 1; j < NewListZhysReturn.Count; j++)
            {
                if (NewListZhysReturn[j].Fbcch <= a.Fbcch)
                {
                    break;
                }
                if (NewListZhysReturn[j].Fbcch <= b.Fbcch)
                {
                    FirstAddZhys = NewListZhysReturn[j];
                    break;
                }
            }
            return FirstAddZhys;
        }
        /// <summary>
        /// 取得清单最后一个下级节点
        /// </summary>
        /// <param name="NewListZhysReturn">集合</param>
        /// <param name="a">插入父节点</param>
        /// <returns></returns>
        private CostItem3 CountLastParentAndChildrenQd(List<CostItem3> NewListZhysReturn, CostItem3 a)
        {
            CostItem3 FirstAddZhys = null;
            // Returns the last row of a's contiguous subtree, or null when the row right after a
            // is not deeper than a. Example: a at level 1 followed by levels 2, 3, 1 returns the
            // level-3 row.
            for (int j = NewListZhysReturn.IndexOf(a) + 1; j < NewListZhysReturn.Count; j++)
            {
                if (NewListZhysReturn[j].Fbcch <= a.Fbcch)
                {
                    break;
                }
                FirstAddZhys = NewListZhysReturn[j];
            }
            return FirstAddZhys;
        }
        /// <summary>
        /// 比较清单上下级信息是否相等
        /// </summary>
        /// <param name="a">子目</param>
        /// <param name="firstaddzhys">找到的父节点</param>
        /// <returns></returns>
        private bool DiffQdInfo(CostItem3 a, CostItem3 firstaddzhys)
        {
            // A null second argument never matches. Otherwise both rows must agree on parent code,
            // parent name, unit and level.
            if (firstaddzhys == null)
                return false;
            else
                return GcFuctionHelper.GetZhysParentBh(a) == GcFuctionHelper.GetZhysParentBh(firstaddzhys) &&
                GcFuctionHelper.GetZhysParentMc(a) == GcFuctionHelper.GetZhysParentMc(firstaddzhys) &&
                a.Dw == firstaddzhys.Dw &&
                a.Fbcch == firstaddzhys.Fbcch;
        }

        /// <summary>
        /// 保存提取子目
        /// </summary>
        /// <param name="dwgcSel"></param>
        /// <param name="ListSelzhys"></param>
        /// <returns></returns>
        public string SaveTyzjFile(Dropdowns.ZaoJia_PropertyXz dwgcSel, List<CostItem3> ListSelzhys)
        {
            // Each call writes into a new folder named with a fresh GUID under the root directory
            // and the AutoSaveFileXm path.
            string filefullname = DirHelper.RootDir + ZaoJiaConstants.AutoSaveFileXm + Guid.NewGuid().ToString();
            Directory.CreateDirectory(filefullname);
            // The file name is the first project entry's name plus a fixed suffix, passed through
            // GetInvalidPath, with the extension taken from the software settings.
            string s = Common.Extensions.StringExtension.GetInvalidPath(Xmpro.gGcList[0].Mc + "提取清单定额");
            filefullname = filefullname + "\\" + s + "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
            // The new project's gGcList is built in a fixed order: project clone, parent clone,
            // then unit clone. The code below reads the unit at index 2.
            var xmpro_right = new XmProject_Data(true);
            var xmpro = Xmpro;
            //工程信息
            this.CopyFileInfo(xmpro, xmpro_right);
            //项目信息
            ZaoJia_Property dwgc_xmxx = Xmpro.gGcList[0].Clone(false);//项目深度复制一下
            xmpro_right.gGcList.Add(dwgc_xmxx);
            ZaoJia_Property dwgc_dwgcxx = dwgcSel.UnitProject.Parent.Clone(false);
            xmpro_right.gGcList.Add(dwgc_dwgcxx);//上级工程深度复制一下
            xmpro_right.gGcList.Add(dwgcSel.UnitProject.Clone(false));
            // A calculator is created if the new project has none, because UpdateDWGCZJ and CalAll
            // run on it below.
            if (xmpro_right.cal == null)
            {
                xmpro_right.cal = new CostCalculator(xmpro_right);
            }
            xmpro_right.cal.UpdateDWGCZJ();
            ZaoJia_Property dwgc = xmpro_right.gGcList[2];
            // The copied unit gets a new GUID, so it differs from the source unit that TiaoZhengQd
            // compares it with.
            dwgc.GcGuid = Guid.NewGuid().ToString();
            dwgc.SetValue(ZaoJiaConstants.CatalogShowStrGcxx, ZaoJiaConstants.StrGczj, s);
            if (dwgc.dwgc_data == null)
            {
                // If the copied unit's data cannot be loaded, an empty path is returned. The
                // folder created above stays in place.
                if (!GcOpenSave.DeserializeDWGC(dwgc, false, false, true))
                {
                    return "";
                }
            }
            // Everything under the first XmlbQdMx row is removed, and deep copies of the chosen
            // items are inserted right after that row.
            var FirstQd = dwgc.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == ZaoJiaConstants.XmlbQdMx);
            if (FirstQd != null)
            {
                List<CostItem3> ListZhysTemp = new List<CostItem3>();
                this.GetAllZhysList(FirstQd, ListZhysTemp);
                dwgc.dwgc_data.gZhys.gDicFbfx.RemoveAll(h => ListZhysTemp.Contains(h));

                var ListZhysSel = Common.Helpers.EntityHelper.DeepCopyObjectWithSerializable(ListSelzhys);
                dwgc.dwgc_data.gZhys.gDicFbfx.InsertRange(dwgc.dwgc_data.gZhys.gDicFbfx.IndexOf(FirstQd) + 1, ListZhysSel);
                foreach (var item in ListZhysSel)
                {
                    // Each inserted copy gets the next value of the unit's Ysid counter. Bzbh and
                    // BzXs are cleared on the copies only; the passed-in items keep Bzbh and their
                    // source Ysid, which TiaoZhengQd uses to find the source rows.
                    dwgc.dwgc_data.Ysid++;
                    item.Ysid = dwgc.dwgc_data.Ysid;
                    item.Bzbh = "";
                    item.BzXs = "";
                }
                // gDicDjCsxm keeps only the rows whose Fbcch is -1.
                dwgc.dwgc_data.gZhys.gDicDjCsxm.RemoveAll(h => !(h.Fbcch == -1));
                GcDataInitial.SortQd(ListZhysSel);
            }
            // Parent and child links are arranged before TiaoZhengQd, which reads the Children of
            // target rows, and the unit is recalculated afterwards.
            GcDataArrange.ChuliParentAndChildrenZhys(dwgc);
            this.TiaoZhengQd(xmpro_right, dwgc, ListSelzhys);
            xmpro_right.cal.CalAll(dwgc.GcGuid, false, false);
            // A unit that is not open is saved on its own and released before the project file is
            // written.
            if (!dwgc.IsDwgcOpen)
            {
                GcOpenSave.SerializeDWGC(xmpro_right, dwgc, false, false, true);
                dwgc.dwgc_data?.Dispose();
                dwgc.dwgc_data = null;
            }
            // An empty string signals failure, here and at the earlier load step; otherwise the
            // full file path is returned.
            if (!GcOpenSave.SerializeXmProject(filefullname, xmpro_right, false, false, false))
            {
                return "";
            }
            return filefullname;
        }

        /// <summary>
        /// 设置文件信息
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private bool CopyFileInfo(XmProject_Data a, XmProject_Data b)
        {
            // The new project takes the source's m_fileinfo and is marked with IsXm false. The
            // method always returns true.
            b.m_fileinfo = a.m_fileinfo;
            b.IsXm = false;
            return true;
        }
        #endregion
        #region 调整清单
        /// <summary>
        /// 调整清单
        /// </summary>
        /// <param name="xmpro_right">被添加的项目</param>
        /// <param name="gc">被添加的单位</param>
        /// <param name="ListCurrentQd">被添加的清单</param>
        public void TiaoZhengQd(XmProject_Data xmpro_right, ZaoJia_Property gc, List<CostItem3> ListCurrentQd)
        {
            // The whole body runs in one try block. Any exception shows a message and ends the
            // method, and changes made before it stay in place.
            try
            {
                List<int> sortnew = new List<int>();//原始子目ID
                int j = 0;//插入位置
                GcDataOperate CmdCurGCMX = new GcDataOperate();
                List<CostItem3> AddZhys = new List<CostItem3>(); // 临时集合
                List<CostItem> AddDezc = new List<CostItem>(); // 临时集合
                List<CostItem3> listZhysSel = new List<CostItem3>();//来源清单的子目
                List<CostItem> listDezcSel = new List<CostItem>();//来源子目的人材机
                ZaoJia_Property dwgcLeft = null;//选择的单位工程
                //当前工程
                ZaoJia_Property dwgcRight = gc;
                List<CostItem3> listSelQd = new List<CostItem3>();//要替换子目的清单
                //记录清单列表
                List<CostItem3> listSelQdSource = dwgcRight.dwgc_data.gZhys.gDicFbfx.ToList();

                var list = new List<CostItem3>();//新增的子目

                decimal curGlfl = 0.0000m, curLrfl = 0.0000m;
                List<ZaoJia_Property> listDwgc = null;//所有来源单位工程列表
                // Source units come from estimate-marked entries in ListXmTree when IsNeedInZj is
                // set, otherwise from every Xmpro unit with Lb == 3.
                if(IsNeedInZj)
                {
                    listDwgc = ListXmTree.Where(h => h.IsInEstimate == true).Select(h => h.UnitProject).ToList();
                }
                else
                {
                    listDwgc = Xmpro.gGcList.Where(h => h.Lb == 3).ToList();
                }
                List<CostItem> listDezcReturn = new List<CostItem>();  //存放人材机集合
                if (listDwgc.Any())//有单位工程被选择中
                {
                    // Only items with IsSel set are used; GetZhysList_Tyzj sets IsSel on the kept
                    // items.
                    foreach (var zhysLeft in ListCurrentQd.Where(h => h.IsSel).ToList())//按清单取子目
                    {
                        CostItem3 firstQd = null;
                        listZhysSel.Clear();
                        listDezcSel.Clear();
                        dwgcLeft = null;
                        // The source unit is found by the item's Bzbh, and items with no matching
                        // unit are skipped.
                        var qdleft = listDwgc.FirstOrDefault(h => h.GcGuid == zhysLeft.Bzbh);//取得清单所在工程
                        if (qdleft == null)
                            continue;
                        dwgcLeft = qdleft;
                        if (qdleft.dwgc_data == null)
                        {
                            // A load failure ends the whole method without a message.
                            if (!GcOpenSave.DeserializeDWGC(qdleft, false, false, true))
                            {
                                return;
                            }
                        }

                        //取得来源工程中的清单及其子目
                        firstQd = qdleft.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Ysid == zhysLeft.Ysid);
                        // The source row is found by Ysid in the source unit, and its direct
                        // children and their ListRcj rows become the content to copy.
                        if (firstQd != null)
                        {
                            listZhysSel.AddRange(firstQd.Children);
                            foreach (var item in firstQd.Children)
                            {
                                listDezcSel.AddRange(item.ListRcj);
                            }
                        }
                        listSelQd.Clear();
                        listSelQd.AddRange(GetNewListSelQd(listSelQdSource, firstQd));
                        // When source and target are the same unit, the source row is taken out so
                        // it is not overwritten with its own children.
                        if (dwgcRight.GcGuid == dwgcLeft.GcGuid)
                        {
                            listSelQd.RemoveAll(h => h.Ysid == firstQd.Ysid);
                        }
                        listSelQd.ForEach(s => listSelQdSource.Remove(s));
                        // Set for each source item and read by SetFL_FromQfid when rates are
                        // applied to each new entry.
                        isCopyJJCX = GcFuctionHelper.IsDuplicateProject(dwgcRight, dwgcLeft);
                        // The target takes the source's Jsgs only when both units have the same
                        // StrJsgz value.
                        bool isSameJsgs = dwgcLeft.GetValue(ZaoJiaConstants.CatalogShowStrGcxx, ZaoJiaConstants.StrJsgz) == dwgcRight.GetValue(ZaoJiaConstants.CatalogShowStrGcxx, ZaoJiaConstants.StrJsgz);
                        foreach (var itemSelQd in listSelQd)
                        {
                            sortnew.Clear();
                            // Fresh deep copies are made for each target, so targets never share
                            // entry or resource objects.
                            AddZhys = Common.Helpers.EntityHelper.DeepCopyObjectWithSerializable(listZhysSel);
                            AddDezc = EntityHelper.DeepCopyObjectWithSerializable(listDezcSel);
                            var listDezcTemp = AddDezc.ToList();
                            // j starts right after the target row and moves past each inserted
                            // entry, so entries keep their source order.
                            j = dwgcRight.dwgc_data.gZhys.gDicFbfx.IndexOf(itemSelQd) + 1;
                            //删除原有子目
                            foreach (var item in itemSelQd.Children)
                            {
                                // Existing entries under the target are taken out of the bill
                                // list, and ShanChuDYJL runs for each one.
                                dwgcRight.dwgc_data.gZhys.gDicFbfx.Remove(item);
                                CmdCurGCMX.ShanChuDYJL(dwgcRight, item, null);
                            }
                            if (isSameJsgs)
                            {
                                itemSelQd.Jsgs = firstQd.Jsgs;
                            }
                            #region 计算增加的数量比
                            // Example: source and target both without IsBzj, with source Yssl 4
                            // and target Yssl 10, give a ratio of 2.5; an entry with Yssl 3 then
                            // becomes 7.5.
                            decimal count = GetSlRatio(firstQd, itemSelQd);
                            #endregion
                            foreach (var RcjItem in AddZhys)//按子目取人材机
                            {
                                // sortnew holds the old Ysid values in the same order as AddZhys,
                                // so position i maps an old id to AddZhys[i]'s new id.
                                sortnew.Add(RcjItem.Ysid);
                                dwgcRight.dwgc_data.Ysid++;
                                int newYsid = dwgcRight.dwgc_data.Ysid;
                                // Resource rows with the entry's old Ysid are moved to the new one
                                // and dropped from the temp list, so a later entry whose old id
                                // equals an already assigned new id does not pick them up again.
                                var dezcTempList = listDezcTemp.Where(h => h.Ysid == RcjItem.Ysid).ToList();
                                listDezcTemp.RemoveAll(h => dezcTempList.Contains(h));
                                foreach (var itemDezc in dezcTempList)
                                {
                                    itemDezc.Ysid = newYsid;
                                }
                                RcjItem.Ysid = newYsid;
                                RcjItem.ListGclJss.Clear();//清除掉
                                //子目工程量需要按比例进行调整
                                if (count != 1)
                                {
                                    // A ratio of exactly 1 leaves quantities as they are.
                                    // Otherwise Yssl and Cysl are rounded to the precisions set in
                                    // the software settings.
                                    RcjItem.Yssl = (RcjItem.Yssl * count).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                                    RcjItem.Cysl = (RcjItem.Yssl * RcjItem.Zhxs).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeCySl);
                                }
                                RcjItem.Jsjs = count;
                                dwgcRight.dwgc_data.gZhys.gDicFbfx.Insert(j, RcjItem);
                                // Glffl and Lrfl are saved before SetFL_FromQfid and written back
                                // after it, so any value it assigns to these two fields is
                                // discarded.
                                curGlfl = RcjItem.Glffl;
                                curLrfl = RcjItem.Lrfl;
                                SetFL_FromQfid(xmpro_right, RcjItem, dwgcRight, null);
                                RcjItem.Glffl = curGlfl;
                                RcjItem.Lrfl = curLrfl;
                                j = dwgcRight.dwgc_data.gZhys.gDicFbfx.IndexOf(RcjItem) + 1;
                            }
                            //最后重新调整关联子目ID
                            List<CostItem3> listChange_GLY = AddZhys.Where(h => h.Ysid_Gl != 0 || h.Glxs != 0).ToList();
                            if (listChange_GLY.Any())
                            {
                                foreach (var itemZygj in listChange_GLY)
                                {
                                    if (sortnew.IndexOf(itemZygj.Ysid_Gl) >= 0)
                                    {
                                        itemZygj.Ysid_Gl = AddZhys[sortnew.IndexOf(itemZygj.Ysid_Gl)].Ysid;
                                    }
                                    else
                                    {
                                        itemZygj.Ysid_Gl = 0;
                                        itemZygj.Glxs = 0;
                                    }
                                }
                            }
                            listDezcReturn.AddRange(AddDezc);
                            // Only entries with Fbcch 0 are kept for the final arrangement and the
                            // quantity pass below.
                            list.AddRange(AddZhys.Where(h => h.Fbcch == 0));
                        }
                    }
                }

                // Distinct key tuples of the copied resource rows, price fields included, which
                // are used for the price copy below.
                var group = listDezcReturn.GroupBy(dezc => new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.RcjLb, dezc.RcjLbMx, dezc.Xxj, dezc.Hsdj, dezc.Csdj, dezc.Sjfl, dezc.IsLock }).Select(g => new { g.Key }).ToList();

                CmdCurGCMX.ResetYsidGlAndAdd(dwgcRight, listDezcReturn);
                //调整顺序
                GcDataArrange.ChuliParentAndChildrenZhys(dwgcRight);
                GcDataArrange.ChuliDezc(xmpro_right, dwgcRight, list);
                #region 人材机汇总
                // Summary rows matching on the six identity fields take their price fields and
                // lock flag from the source rows. If two source keys share those six fields but
                // differ in price, the row is joined to both and the later one in group order
                // wins.
                if (IsCopyXxj)
                {
                    var rachz = dwgcRight.dwgc_data.gGchz.gDicRcjHz;
                    var bjRacHz = rachz.Join(group, rcjhz => new { rcjhz.Bh, rcjhz.Mc, rcjhz.Dw, rcjhz.Dej, rcjhz.RcjLb, rcjhz.RcjLbMx },
                   dezcKey => new { dezcKey.Key.Bh, dezcKey.Key.Mc, dezcKey.Key.Dw, dezcKey.Key.Dej, dezcKey.Key.RcjLb, dezcKey.Key.RcjLbMx }, (rcjhz, dezcKey) => new { rcjhz, dezcKey }).ToList();
                    foreach (var item in bjRacHz)
                    {
                        item.rcjhz.Xxj = item.dezcKey.Key.Xxj;
                        item.rcjhz.Hsdj = item.dezcKey.Key.Hsdj;
                        item.rcjhz.Csdj = item.dezcKey.Key.Csdj;
                        item.rcjhz.Sjfl = item.dezcKey.Key.Sjfl;
                        item.rcjhz.IsLock = item.dezcKey.Key.IsLock;
                    }
                    // The lock list is rebuilt from copies of the summary rows that are now
                    // locked.
                    dwgcRight.dwgc_data.gGchz.gDicRcjLock.Clear();
                    dwgcRight.dwgc_data.gGchz.gDicRcjLock.AddRange(Common.Helpers.EntityHelper.DeepCopyObjectWithSerializable(rachz.Where(h => h.IsLock).ToList()));
                }
                #endregion
                #region 已经添加清单显示设置
                // IsCopyJss follows the visibility of the ZT_GCMC_Col column: a missing or hidden
                // column turns it off.
                var colSelSets = GlobalZaoJia.gSet.UserDef.QdxmColSet.FirstOrDefault(h => h.Key == REG_TKSB_ZONG.ZT_GCMC_Col);
                bool IsYjtjSel = true;
                if (colSelSets == null || colSelSets.Visible == false)
                {
                    IsYjtjSel = false;
                }
                IsCopyJss = IsYjtjSel;
                #endregion
                foreach (var amt in list)
                {
                    if (IsCopyJss)
                    {
                        amt.Jsjs = 0;
                        // Quantity is evaluated again only when the calculation string refers to
                        // _P_ParentGcl and the parent passes IsLittleQd.
                        if (amt.Gcljss.IndexOf(ZaoJiaConstants._P_ParentGcl, StringComparison.Ordinal) >= 0 && GcDataInitial.IsLittleQd(amt.Parent, false))
                        {
                            // Cysl is computed from the string, formatted through GetGCLFormat
                            // with Cgdw, and Yssl is then derived again from the formatted Cysl as
                            // Cysl / Zhxs.
                            amt.Cysl = GetCalcSl(amt, amt.Gcljss);
                            amt.Yssl = amt.Cysl / amt.Zhxs;
                            amt.Cysl = GcFuctionHelper.GetGCLFormat(amt.Cysl, amt.Cgdw, true);
                            amt.Yssl = amt.Cysl / amt.Zhxs;
                        }
                    }
                    else
                    {
                        amt.Gcljss = "";
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("添加清单失败:" + ex.Message + "\r\n本次添加清单失败!", "清风造价", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        /// <summary>
        /// 按计算式计算工程量,父清单工程量取自父节点
        /// </summary>
        private decimal GetCalcSl(CostItem3 a, string strGcljss)
        {
            try
            {
                // Older spellings of the parent token are first rewritten to the current one. The
                // parent's Cysl is substituted in invariant culture, so the decimal separator is
                // "." in every locale. Any exception yields 0.
                string strExp = strGcljss.Replace(ZaoJiaConstants._P_ParentGclOld, ZaoJiaConstants._P_ParentGcl);
                if (strExp.IndexOf(ZaoJiaConstants._P_ParentGcl, StringComparison.Ordinal) >= 0 && a.Fbcch == 0)
                {
                    if (a.Parent != null)
                    {
                        if (GcDataInitial.IsLittleQd(a.Parent, false))
                        {
                            strExp = calcengine.ReplaceCalcString(strExp, ZaoJiaConstants._P_ParentGcl, a.Parent.Cysl.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
                return calcengine.EvaluateComplex(strExp);
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// 获取与来源清单相同的清单列表(按选择的比较列)
        /// </summary>
        /// <param name="listSelQdSource"></param>
        /// <param name="zhysLeft"></param>
        /// <returns></returns>
        private List<CostItem3> GetNewListSelQd(List<CostItem3> listSelQdSource, CostItem3 zhysLeft)
        {
            // Each column enabled in ListBool must match and disabled columns are ignored; if none
            // is enabled, every row passing IsLittleQd matches. KzjDj is compared as a decimal
            // value here.
            int intQdnum = GcFuctionHelper.GetCodeOffset(zhysLeft.Bh, 9);//取得清单编号
            return listSelQdSource.Where(h => GcDataInitial.IsLittleQd(h, false) &&
            (ListBool[0] ? h.Bh.Left(intQdnum) == zhysLeft.Bh.Left(intQdnum) : true) &&
            (ListBool[1] ? GcFuctionHelper.GetZhysParentMc(h) == GcFuctionHelper.GetZhysParentMc(zhysLeft) : true) &&
            (ListBool[2] ? h.Qdtz == zhysLeft.Qdtz : true) &&
            (ListBool[3] ? h.Dw == zhysLeft.Dw : true) &&
            (ListBool[4] ? h.KzjDj == zhysLeft.KzjDj : true) &&
            (ListBool[5] ? GcFuctionHelper.GetZhysParentBh(h) == GcFuctionHelper.GetZhysParentBh(zhysLeft) : true) &&
            (ListBool[6] ? h.Mc == zhysLeft.Mc : true)
            ).ToList();
        }
        /// <summary>
        /// 按比例取得数量
        /// </summary>
        private decimal GetSlRatio(CostItem3 a, CostItem3 b)
        {
            // Ratio rules: source Yssl 0 gives 0; both IsBzj gives 1; only the source IsBzj gives
            // b.Yssl; only b IsBzj gives 1 / a.Yssl; neither gives b.Yssl / a.Yssl; a null b gives
            // 0. Example: source without IsBzj and Yssl 4, target IsBzj, gives 0.25.
            decimal decimalCons = 0.0000m;
            //b为选中行,a为来源清单
            if (a.IsBzj)//如果是主材
            {
                if (a.Yssl == 0)
                {
                    decimalCons = 0;
                }
                else if (b != null && b.IsBzj)//主材
                {
                    decimalCons = 1;
                }
                else if (b != null && b.IsBzj == false)//定额
                {
                    decimalCons = b.Yssl;
                }
            }
            else if (a.IsBzj == false)//定额
            {
                if (a.Yssl == 0)
                {
                    decimalCons = 0;
                }
                else if (b != null && b.IsBzj)//主材
                {
                    decimalCons = 1 / a.Yssl;
                }
                else if (b != null && b.IsBzj == false)//定额
                {
                    decimalCons = b.Yssl / a.Yssl;
                }
            }
            return decimalCons;
        }
        public void SetFL_FromQfid(XmProject_Data xmpro, CostItem3 zhys, ZaoJia_Property dwgc, UndoRedoData cmd)
        {
            if(isCopyJJCX) //来源工程判定为相同时不重设费率
            {
                return;
            }
            // Rates are set only for entries whose Fbcch is 0.
            if (zhys.Fbcch != 0) return;
            GcDataInitial.SetFL_FromQfid(xmpro, dwgc, zhys, cmd);
        }
        #endregion
        //来源工程判定标记,为真时不重设费率
        bool isCopyJJCX = false;
    }
}
