/*
 * Static helpers that turn the flat lists of a unit project into linked structures and keep its
 * resource summary table in step with the quota resources. The Reset and Chuli methods walk
 * ordered lists, clear the old links and reattach each item to the nearest open item of a higher
 * level. ChuliDezc first ties each bill item to the quota resources that share its Ysid, pairs
 * resources by RcjID_pb and chains them through Forward and Next. It then hands them to
 * SummaryRcjHz, which can first fill missing prices through InitialYgzDj and then adds every
 * summary row that does not exist yet. The price helpers convert between Xxj, the tax-inclusive
 * Hsdj and the tax-exclusive Csdj using Sjfl and Cbffl, with the project's VAT method read from
 * the first entry of xmpro.gGcList. The class keeps no state of its own: it changes the objects it
 * is given and the collections of dwgc_data, and reads the global library list
 * GlobalZaoJia.gSet.DeData.DeList.
 */
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.PubInterface.GlobalVar;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.Models.GcDatas
{
    /// <summary>
    /// Every member is static and the class has no fields. The methods are linked only by the data
    /// they leave on the objects passed in, for example ListRcj, PbParent and Children, which
    /// InitialDezcParentAndChildren sets and SummaryRcjHz reads.
    /// </summary>
    public class GcDataArrange
    {

        /// <summary>
        /// 设置类型为“分部分项”id的已知设备父子关系
        /// </summary>
        public static void ChuliParentAndChildrenFbFx(ZaoJia_Property zaojia_property)
        {

            // Only gDicFbfx is reset here; the two measure lists keep their links. Because Parent
            // and Children are cleared on each item first, an item that the rebuild below does not
            // attach ends with no parent and no children, not with links from an earlier
            // arrangement.
            foreach (ZaoJia_GC_Zhys itemzhys in zaojia_property.dwgc_data.gZhys.gDicFbfx)
            {
                itemzhys.Parent = null;
                itemzhys.Children.Clear();
            }
            // The rebuild is passed to Dwgc_Data.ResetChildAndParent with 0 as its first argument
            // and the same list that was just cleared. ChuliParentAndChildrenZhys makes the same
            // call for this list.
            Dwgc_Data.ResetChildAndParent(0, zaojia_property.dwgc_data.gZhys.gDicFbfx);
        }

        /// <summary>
        /// 设置类型为“分部分项”,造价措施项目,单价措施项目。的已知设备父子关系
        /// </summary>
        public static void ChuliParentAndChildrenZhys(ZaoJia_Property zaojia_property)
        {
            // Union drops an item that appears in more than one of the three lists, so it is reset
            // only once.
            IEnumerable<ZaoJia_GC_Zhys> listC = zaojia_property.dwgc_data.gZhys.gDicFbfx.Union(zaojia_property.dwgc_data.gZhys.gDicZjCsxm).Union(zaojia_property.dwgc_data.gZhys.gDicDjCsxm);
            // The combined sequence is built lazily and read only by this loop, so the three lists
            // are cleared with the contents they hold at this moment.
            foreach (ZaoJia_GC_Zhys itemzhys in listC)
            {
                itemzhys.Parent = null;
                itemzhys.Children.Clear();
            }
            // Each list is rebuilt separately, so parents are found only within the same list.
            Dwgc_Data.ResetChildAndParent(0, zaojia_property.dwgc_data.gZhys.gDicFbfx);
            // The three rebuild calls run one after another on lists whose links were all cleared
            // above. Any link an item holds afterwards was therefore made by one of these calls.
            Dwgc_Data.ResetChildAndParent(0, zaojia_property.dwgc_data.gZhys.gDicZjCsxm);
            Dwgc_Data.ResetChildAndParent(0, zaojia_property.dwgc_data.gZhys.gDicDjCsxm);
        }

        /// <summary>
        /// 重设已知设备父子关系
        /// </summary>
        public static void ChuliParentAndChildren(System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Zhys> ListZhys)
        {
            // Unlike the two methods above, this one takes its list from the caller instead of
            // reading it from the unit project, and it clears and rebuilds only that list.
            foreach (ZaoJia_GC_Zhys itemzhys in ListZhys)
            {
                itemzhys.Parent = null;
                itemzhys.Children.Clear();
            }
            Dwgc_Data.ResetChildAndParent(0, ListZhys);
        }

        /// <summary>
        /// 重设单项工程父子关系
        /// </summary>
        public static void ResetChildAndParent(System.Collections.ObjectModel.ObservableCollection<ZaoJia_Property> _ListDwgc)
        {
            // h1, h2 and h3 hold the latest item seen at each level during the walk. They start
            // null, so items before the first level 1 have no parent to take. They are local, so
            // each call starts from an empty state.
            ZaoJia_Property h1 = null,h2=null,h3=null;
            foreach (ZaoJia_Property item1 in _ListDwgc)
            {
                // Both Parent and Items are cleared on every item before any item is attached.
                // Calling this twice on the same list therefore gives the same tree, and no child
                // is added a second time.
                item1.Parent = null;
                item1.Items.Clear();
            }
            foreach (ZaoJia_Property item1 in _ListDwgc)
            {
                // The flat list order defines the tree. Level 2 attaches to the last level 1, and
                // level 3 attaches to the last level 2, or to the last level 1 if there is none.
                // Items before the first level 1 stay roots, and Lb values outside 1–3 stay roots
                // without resetting the current parents.
                if (item1.Lb == 1)
                {
                    h1 = item1;  //第一级
                    // A new level 1 closes both lower levels. A level 3 item right after it then
                    // attaches to the new level 1, not to a level 2 left over from the previous
                    // branch.
                    h2 = null;
                    h3 = null;
                }
                if (item1.Lb == 2)
                {
                    // A new level 2 closes only level 3. h1 stays set, so sibling level 2 items
                    // all attach to the same level 1.
                    h2 = item1;
                    h3 = null;
                    if (h1!=null)
                    {
                        // A level 2 item that comes before any level 1 keeps Parent null and joins
                        // no Items list, so it appears as a root.
                        item1.Parent = h1;
                        h1.Items.Add(item1);//第二级
                    }
                }
                if (item1.Lb == 3)
                {
                    h3 = item1;
                    if (h2 != null)
                    {
                        // Example: items A to F with levels 1, 2, 3, 3, 2, 3 give A with children
                        // B and E, B with children C and D, and E with child F. The second level 2
                        // becomes the new parent for the last item.
                        item1.Parent = h2;
                        h2.Items.Add(item1);
                    }
                    else if (h1 != null)
                    {
                        // Example: a level 1 item followed directly by a level 3 item, with no
                        // level 2 between them, puts the level 3 item straight into the level 1
                        // item's Items.
                        item1.Parent = h1;
                        h1.Items.Add(item1);
                    }
                }
            }
        }
        /// <summary>
        /// 根据zhys中分配 定额的资源内容，更新汇总表资源的工日机具和材料数量
        /// </summary>
        public static void ChuliDezc(XmProject_Data xmpro,ZaoJia_Property zaojia_property,ZaoJia_GC_Zhys zhys)
        {
            // The single bill item is wrapped in a list so it goes through the same linking and
            // summarising as a batch. Only this item's ListRcj is rebuilt, and only its resources
            // are summarised.
            List<ZaoJia_GC_Zhys> ListZhys = new List<ZaoJia_GC_Zhys>();
            ListZhys.Add(zhys);
            ChuliDezc(xmpro, zaojia_property, ListZhys);
        }

        /// <summary>
        /// 根据zhys中分配定额的资源内容，更新汇总表资源的工日机具和材料数量,材料单价
        /// </summary>
        public static void ChuliDezc(XmProject_Data xmpro, ZaoJia_Property zaojia_property, List<ZaoJia_GC_Zhys> ListZhys)
        {
            // The links must be rebuilt first, because SummaryRcjHz filters on PbParent, Children
            // and IsChaiFen.
            InitialDezcParentAndChildren(zaojia_property, ListZhys);
            List<int> ListYsid = new List<int>(); 
            // The list starts empty and is replaced at once by the projected ids. Repeated Ysid
            // values are kept, but the filter below still selects each resource of gDicDezc at
            // most once.
            ListYsid = (from h in ListZhys select h.Ysid).ToList();//转换成科技ID列表
            // Only quota resources whose Ysid belongs to one of the given bill items are
            // summarised. Items of other bill items are not touched.
            List<ZaoJia_GC_Dezc> Source = (from h in zaojia_property.dwgc_data.gZhys.gDicDezc where ListYsid.Contains(h.Ysid) select h).ToList();//找到Ysid相同的记录
            // SourceP is a new list holding the same resource objects as Source. Price fields
            // changed in SummaryRcjHz are therefore changed on the resources stored in gDicDezc.
            List<ZaoJia_GC_Dezc> SourceP = (from source in Source select source ).ToList();
            // InitialDezcYgz keeps its default of true here. Resources without a tax-inclusive
            // price are priced first and only then looked up in the summary table.
            SummaryRcjHz(xmpro, zaojia_property, SourceP);
        }

        /// <summary>
        /// 设置分配定额父子关系v2
        /// </summary>
        public static void InitialDezcParentAndChildren(ZaoJia_Property zaojia_property, List<ZaoJia_GC_Zhys> ListZhys)
        {
            List<int> ListYsid = new List<int>();
            ListYsid = (from h in ListZhys select h.Ysid).ToList();//转换成已知设备编码
            // When called from ChuliDezc, this repeats the same Ysid filter, so both methods work
            // on the same set of resources.
            List<ZaoJia_GC_Dezc> Source = (from h in zaojia_property.dwgc_data.gZhys.gDicDezc where ListYsid.Contains(h.Ysid) select h).ToList();//找到Ysid相同的记录

            //初始化分配定额父子关系
            foreach (ZaoJia_GC_Zhys itemyszb in ListZhys)
            {
                // ListRcj is cleared before refilling. Without this, repeated calls would add the
                // same resources again.
                itemyszb.ListRcj.Clear();//用于生成工料机汇总表
            }
            foreach (ZaoJia_GC_Dezc itemDezc in Source)
            {
                // All link fields are reset before rebuilding. Otherwise links from an earlier
                // arrangement would survive for items that are no longer paired.
                itemDezc.PbParent = null;
                itemDezc.Children = null;
                itemDezc.Next = null;
                itemDezc.Forward = null;
            }

            //先将源数据按照Ysid分组
            var groupsingle = Source.GroupBy(dezc => new { dezc.Ysid }).Select(g => new { key = g.Key, listdercj = g.ToList() }).ToList(); ;

            //将已知设备数据和类型为“分部分项”的分组数据连接起来
            var SourceJoinIds = (from ysGroup in groupsingle
                                 join zhys in ListZhys
                                 on new { ysGroup.key.Ysid } equals new { zhys.Ysid }
                                 select new
                                 {
                                     listdercj = ysGroup.listdercj,
                                     zhys = zhys

                                 }).ToList();

            //设置类型为“分部分项”的已知设备的ListRcj值
            if (SourceJoinIds.Any())
            {
                // If the same bill item object appears twice in ListZhys, it joins its group twice
                // and AddRange runs twice for it. Two bill items with the same Ysid each receive
                // the whole group, so one resource then sits in both ListRcj lists.
                foreach (var itemSource in SourceJoinIds)
                {
                    itemSource.zhys.ListRcj.AddRange(itemSource.listdercj);
                    foreach (ZaoJia_GC_Dezc itemrcj in itemSource.zhys.ListRcj)
                    {
                        // DeParent points each resource back to its bill item. The loop covers the
                        // item's whole ListRcj, which was cleared above and so holds only
                        // resources added in this call. A resource shared by two bill items keeps
                        // whichever item was handled last.
                        itemrcj.DeParent = itemSource.zhys;
                    }
                }
            }


            //找到父子对应关系成对的定额条目
            var Ids2 = Source.Where(h => h.RcjID_pb > 0);
            // A resource whose RcjID_pb equals another resource's RcjID under the same Ysid
            // becomes that resource's child.
            var SourcePbParentChild = (from parent in Source
                                       join child in Ids2
                                       on new { parent.Ysid, parent.RcjID } equals new { child.Ysid, RcjID = child.RcjID_pb }
                                       select new
                                       {
                                           parent = parent,
                                           child = child

                                       }).ToList();

            //设置父子关系
            if (SourcePbParentChild.Any())
            {
                // Example: under Ysid 7, a resource with RcjID 5 and another with RcjID 9 and
                // RcjID_pb 5 form one pair. The first gets Children set to the second, and the
                // second gets PbParent set to the first. A resource can be a parent and a child at
                // once, which gives the deeper levels that SummaryRcjHz examines.
                foreach (var itemParentChildren in SourcePbParentChild)
                {
                    // Children holds a single reference. If several items point to the same
                    // parent, the parent keeps only the last one joined, while every child still
                    // gets its PbParent.
                    itemParentChildren.parent.Children = itemParentChildren.child;
                    itemParentChildren.child.PbParent = itemParentChildren.parent;
                }
            }
            //根据父子记录设置前后代关系
            ZaoJia_GC_Dezc itemtempForward = null;
            // itemtempForward holds the previous resource of the chain being built and is set back
            // to null after every chain. The first resource of each chain keeps Forward null, and
            // the last keeps Next null because Next was cleared on every resource above.
            foreach (ZaoJia_GC_Zhys itemyszb in ListZhys)
            {
                // A bill item with no resources is skipped and builds no chain.
                if (itemyszb.ListRcj.Any())
                {
                    // Top-level resources of one bill item are chained through Forward/Next in
                    // list order. The chain is restarted for each bill item, so chains never cross
                    // bill items.
                    List<ZaoJia_GC_Dezc> ListrcbyPF = itemyszb.ListRcj.Where(h => h.PbParent == null).ToList();//父的定额
                    // Example: top-level resources A, B and C in list order give A.Next = B,
                    // B.Forward = A, B.Next = C and C.Forward = B. A.Forward and C.Next stay null.
                    foreach (ZaoJia_GC_Dezc itemrcj in ListrcbyPF)
                    {
                        itemrcj.Forward = itemtempForward;
                        if (itemtempForward != null)
                        {
                            itemtempForward.Next = itemrcj;
                        }
                        itemtempForward = itemrcj;
                    }
                    itemtempForward = null;
                    // Children holds a single reference, so this selects the resources matched as
                    // a parent at least once. All of their children are then found through
                    // PbParent below, not through Children.
                    List<ZaoJia_GC_Dezc> ListrcPFByPP = itemyszb.ListRcj.Where(h => h.Children != null).ToList();//找父职
                    foreach(ZaoJia_GC_Dezc itemtemp in ListrcPFByPP)
                    {
                        // This query is lazy and runs twice: once to clear the links, once to
                        // relink. It gives the same items both times because it filters only on
                        // PbParent, which the loops do not change.
                        IEnumerable<ZaoJia_GC_Dezc> Listrcbyfromzf = itemyszb.ListRcj.Where(h => h.PbParent == itemtemp);
                        foreach (ZaoJia_GC_Dezc itemzffu in Listrcbyfromzf)
                        {
                            itemzffu.Forward = null;
                            itemzffu.Next = null;
                        }
                        foreach (ZaoJia_GC_Dezc itemzffu in Listrcbyfromzf)
                        {
                            // Children of one parent form their own chain, separate from the
                            // top-level chain and from other parents' chains.
                            itemzffu.Forward = itemtempForward;
                            if (itemtempForward != null)
                            {
                                itemtempForward.Next = itemzffu;
                            }
                            itemtempForward = itemzffu;
                        }
                        itemtempForward = null;
                    }
                    itemtempForward = null;
                }
            }
        }
        #region 处理分部分项对应的人材机定额
        /// <summary>
        /// Unlike InitialDezcParentAndChildren, this only hands out resources. Each given bill item
        /// gets every gDicQdRcj entry that shares its Ysid, with no pairing, no chaining and no
        /// back link, and the summary step is not called.
        /// </summary>
        public static void ChuliFbfxData(ZaoJia_Property zaojia_property, List<ZaoJia_GC_Zhys> ListZhys)
        {
            List<int> ListYsid = new List<int>();
            ListYsid = (from h in ListZhys select h.Ysid).ToList();//转换成科技ID列表
            //先将人材机按照源数据按照Ysid分组
            var groupsingle = zaojia_property.dwgc_data.gZhys.gDicQdRcj.GroupBy(dezc => new { dezc.Ysid }).Select(g => new { key = g.Key, listqdrcj = g.ToList() }).ToList(); ;

            //清空数据
            foreach (ZaoJia_GC_Zhys itemyszb in ListZhys)
            {
                // QdRcj is cleared on every given item, including items with no matching group, so
                // such items end with an empty list.
                itemyszb.QdRcj.Clear();//用于生成工料机汇总表
            }
            //对于分部分项，按照Ysid，为已知设备分配相关人材机数据
            var SourceJoinIds = (from ysGroup in groupsingle
                                 join zhys in ListZhys
                                 on new { ysGroup.key.Ysid } equals new { zhys.Ysid }
                                 select new
                                 {
                                     listqdrcj = ysGroup.listqdrcj,
                                     zhys = zhys

                                 }).ToList();

            //设置类型为“分部分项”的已知设备的QdRcj值
            if (SourceJoinIds.Any())
            {
                foreach (var itemSource in SourceJoinIds)
                {
                    // Bill items that are not in ListZhys are not touched, even though the
                    // grouping above covers all gDicQdRcj entries of the unit project.
                    itemSource.zhys.QdRcj.AddRange(itemSource.listqdrcj);
                }
            }
        }
        #endregion

        /// <summary>
        /// 操作定额资源汇总表
        /// </summary>
        public static void SummaryRcjHz(XmProject_Data xmpro, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listDezc,bool InitialDezcYgz=true)
        {
            #region 计算预估值部分
            // InitialYgzDj runs before the grouping, so the prices it sets are the ones grouped
            // on. When InitialDezcYgz is false, the resources' prices are used as they are and
            // only missing summary rows are added.
            if (InitialDezcYgz)
            {
                InitialYgzDj(xmpro, dwgc, listDezc);
            }
            #endregion

            // SummaryRcjHz only adds missing summary rows. It never updates prices or removes
            // rows, so stale rows survive a re-run.
            var regroup = (from dezc in listDezc.Where(dezc => dezc.RcjLb == 1 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent == null && dezc.Children == null)
                           group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej,dezc.Xxj }
                               into g
                               select new { result = g.Key, @group = g });
            //人工增加
            foreach (var itemresult in regroup)
            {
                // Percent-unit resources never reach this loop. Example: two labour resources with
                // the same code, name, unit and Dej but Xxj 100 and 120 form two groups, because
                // Xxj is part of the grouping. The first adds a row with Xxj 100. The second finds
                // that row, since Xxj is not in the lookup, and adds nothing.
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == itemresult.result.Bh && h.Mc == itemresult.result.Mc && h.Dw == itemresult.result.Dw && h.Dej == itemresult.result.Dej && h.RcjLb == 1);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz NewRcjhz = new ZaoJia_GC_RcjHz();
                    NewRcjhz.Bh = itemresult.result.Bh;
                    NewRcjhz.Mc = itemresult.result.Mc;
                    NewRcjhz.Dw = itemresult.result.Dw;
                    NewRcjhz.Dej = itemresult.result.Dej;
                    NewRcjhz.Xxj = itemresult.result.Xxj;
                    // Only Xxj is carried over for labour rows. Hsdj, Csdj, Sjfl and Cbffl keep
                    // the defaults of ZaoJia_GC_RcjHz.
                    NewRcjhz.RcjLb = 1;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjhz);
                }
            }

            #region 处理父子记录对应的汇总记录
            // Labour items that take part in a parent/child pair and are not split are added one
            // by one, not grouped. A duplicate is caught by the lookup against rows already added
            // in this call.
            var resultParent = from dezc in listDezc.Where(dezc => dezc.RcjLb == 1 && dezc.Dw != "%" && dezc.Dw != "％" && ((dezc.PbParent != null && dezc.IsChaiFen == false) || ((dezc.PbParent == null && dezc.Children != null && dezc.IsChaiFen == false))))
                               select dezc;
            // Pair members are handled here: children, and top-level resources that have a child,
            // in both cases only when IsChaiFen is false. A top-level resource with neither link
            // was handled by the grouped pass above, and split pair members get no labour row
            // here.
            foreach (var itemresult in resultParent)
            {
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == itemresult.Bh && h.Mc == itemresult.Mc && h.Dw == itemresult.Dw && h.Dej == itemresult.Dej && h.RcjLb == 1);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz NewRcjhz = new ZaoJia_GC_RcjHz();
                    NewRcjhz.Bh = itemresult.Bh;
                    NewRcjhz.Mc = itemresult.Mc;
                    NewRcjhz.Dw = itemresult.Dw;
                    NewRcjhz.Dej = itemresult.Dej;
                    NewRcjhz.Xxj = itemresult.Xxj;
                    // RcjLb is copied from the resource, and the filter fixes it at 1, so the row
                    // looks the same as one from the grouped pass.
                    NewRcjhz.RcjLb = itemresult.RcjLb;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjhz);
                }
            }

            #endregion

            // Category 2 rows are also keyed by RcjLbMx, so the same material with a different
            // sub-category gets its own summary row. These rows are marked IsZycl.
            var regroup1 = (from dezc in listDezc.Where(dezc => dezc.RcjLb == 2 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent == null && dezc.Children == null)
                            group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Hsdj, dezc.Sjfl, dezc.Cbffl, dezc.Csdj, dezc.RcjLbMx }
                               into g
                            select new { result = g.Key, @group = g });
            //周转材料增加
            foreach (var itemresult in regroup1)
            {
                // Hsdj, Sjfl, Cbffl and Csdj are part of the grouping but not of the lookup. When
                // two groups differ only in these prices, the first group handled sets the row's
                // prices and the second adds nothing.
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == itemresult.result.Bh && h.Mc == itemresult.result.Mc && h.Dw == itemresult.result.Dw && h.Dej == itemresult.result.Dej && h.RcjLbMx == itemresult.result.RcjLbMx && h.RcjLb == 2);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz NewRcjhz = new ZaoJia_GC_RcjHz();
                    NewRcjhz.Bh = itemresult.result.Bh;
                    NewRcjhz.Mc = itemresult.result.Mc;
                    NewRcjhz.Dw = itemresult.result.Dw;
                    NewRcjhz.Dej = itemresult.result.Dej;
                    NewRcjhz.Hsdj = itemresult.result.Hsdj;
                    NewRcjhz.Sjfl = itemresult.result.Sjfl;
                    NewRcjhz.Cbffl = itemresult.result.Cbffl;
                    NewRcjhz.Csdj = itemresult.result.Csdj;
                    NewRcjhz.RcjLb = 2;
                    NewRcjhz.RcjLbMx = itemresult.result.RcjLbMx;
                    NewRcjhz.IsZycl = true;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjhz);
                }
            }
            #region 处理父子记录对应的汇总记录
            // This is the same selection of pair members as in the labour region, for category 2,
            // matched with RcjLbMx as in the grouped material pass.
            var resultParentZy = from dezc in listDezc.Where(dezc => dezc.RcjLb == 2 && dezc.Dw != "%" && dezc.Dw != "％" && ((dezc.PbParent != null && dezc.IsChaiFen == false) || ((dezc.PbParent == null && dezc.Children != null && dezc.IsChaiFen == false))))
                               select dezc;
            foreach (var itemresult in resultParentZy)
            {
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == itemresult.Bh && h.Mc == itemresult.Mc && h.Dw == itemresult.Dw && h.Dej == itemresult.Dej && h.RcjLbMx == itemresult.RcjLbMx && h.RcjLb == 2);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz NewRcjhz = new ZaoJia_GC_RcjHz();
                    NewRcjhz.Bh = itemresult.Bh;
                    NewRcjhz.Mc = itemresult.Mc;
                    NewRcjhz.Dw = itemresult.Dw;
                    NewRcjhz.Dej = itemresult.Dej;
                    NewRcjhz.Hsdj = itemresult.Hsdj;
                    NewRcjhz.Sjfl = itemresult.Sjfl;
                    NewRcjhz.Cbffl = itemresult.Cbffl;
                    NewRcjhz.Csdj = itemresult.Csdj;
                    NewRcjhz.RcjLb = itemresult.RcjLb;
                    NewRcjhz.RcjLbMx = itemresult.RcjLbMx;
                    NewRcjhz.IsZycl = true;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjhz);
                }
            }

            #endregion


            // Category 3 general machinery is split into two passes by IsChaiFen. IsChaiFen is
            // part of the lookup key, so split and unsplit copies of the same machine are kept as
            // separate rows.
            var regroup2 = (from dezc in listDezc.Where(dezc => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent == null && dezc.IsChaiFen == true)
                            group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Hsdj, dezc.Sjfl, dezc.Cbffl, dezc.Csdj, dezc.IsChaiFen }
                               into g
                            select new { result = g.Key, @group = g });
            //一般机械增加
            foreach (var itemresult in regroup2)
            {
                // Top-level split machines are selected on PbParent null alone, so a split machine
                // that has a child is included as well; its child is handled in the split child
                // pass below.
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == itemresult.result.Bh && h.Mc == itemresult.result.Mc && h.Dw == itemresult.result.Dw && h.Dej == itemresult.result.Dej && h.IsChaiFen == itemresult.result.IsChaiFen && h.RcjLb == 3 && h.RcjLbMx == 0);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz NewRcjhz = new ZaoJia_GC_RcjHz();
                    NewRcjhz.Bh = itemresult.result.Bh;
                    NewRcjhz.Mc = itemresult.result.Mc;
                    NewRcjhz.Dw = itemresult.result.Dw;
                    NewRcjhz.Dej = itemresult.result.Dej;
                    NewRcjhz.Hsdj = itemresult.result.Hsdj;
                    NewRcjhz.Sjfl = itemresult.result.Sjfl;
                    NewRcjhz.Cbffl = itemresult.result.Cbffl;
                    NewRcjhz.Csdj = itemresult.result.Csdj;
                    NewRcjhz.IsChaiFen = itemresult.result.IsChaiFen;
                    NewRcjhz.RcjLb = 3;
                    NewRcjhz.RcjLbMx = 0;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjhz);
                }
            }

            // Unsplit top-level machines with sub-category 0 are grouped and matched exactly as in
            // the split pass; only the IsChaiFen value differs.
            var regroup3 = (from dezc in listDezc.Where(dezc => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent == null && dezc.IsChaiFen == false)
                            group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Hsdj, dezc.Sjfl, dezc.Cbffl, dezc.Csdj, dezc.IsChaiFen }
                               into g
                            select new { result = g.Key, @group = g });
            //一般机械增加
            foreach (var itemresult in regroup3)
            {
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == itemresult.result.Bh && h.Mc == itemresult.result.Mc && h.Dw == itemresult.result.Dw && h.Dej == itemresult.result.Dej && h.IsChaiFen == itemresult.result.IsChaiFen && h.RcjLb == 3 && h.RcjLbMx == 0);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz NewRcjhz = new ZaoJia_GC_RcjHz();
                    NewRcjhz.Bh = itemresult.result.Bh;
                    NewRcjhz.Mc = itemresult.result.Mc;
                    NewRcjhz.Dw = itemresult.result.Dw;
                    NewRcjhz.Dej = itemresult.result.Dej;
                    NewRcjhz.Hsdj = itemresult.result.Hsdj;
                    NewRcjhz.Sjfl = itemresult.result.Sjfl;
                    NewRcjhz.Cbffl = itemresult.result.Cbffl;
                    NewRcjhz.Csdj = itemresult.result.Csdj;
                    NewRcjhz.IsChaiFen = itemresult.result.IsChaiFen;
                    NewRcjhz.RcjLb = 3;
                    NewRcjhz.RcjLbMx = 0;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjhz);
                }
            }

            #region 处理父子记录对应的汇总记录
            // Split machine children with sub-category 0 are added one at a time, keyed on the
            // same fields as the grouped machine passes. A machine already added by a grouped pass
            // with the same key is not added again.
            var resultParentJxFh = from dezc in listDezc.Where(dezc => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent != null && dezc.IsChaiFen == true)
                               select dezc;
            foreach (var itemresult in resultParentJxFh)
            {
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == itemresult.Bh && h.Mc == itemresult.Mc && h.Dw == itemresult.Dw && h.Dej == itemresult.Dej && h.IsChaiFen == itemresult.IsChaiFen && h.RcjLb == 3 && h.RcjLbMx == 0);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz NewRcjhz = new ZaoJia_GC_RcjHz();
                    NewRcjhz.Bh = itemresult.Bh;
                    NewRcjhz.Mc = itemresult.Mc;
                    NewRcjhz.Dw = itemresult.Dw;
                    NewRcjhz.Dej = itemresult.Dej;
                    NewRcjhz.Hsdj = itemresult.Hsdj;
                    NewRcjhz.Sjfl = itemresult.Sjfl;
                    NewRcjhz.Cbffl = itemresult.Cbffl;
                    NewRcjhz.Csdj = itemresult.Csdj;
                    NewRcjhz.IsChaiFen = itemresult.IsChaiFen;
                    NewRcjhz.RcjLb = itemresult.RcjLb;
                    NewRcjhz.RcjLbMx = itemresult.RcjLbMx;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjhz);
                }
            }
            // Unsplit machine children with sub-category 0 are handled here. The new row takes
            // IsChaiFen false from the resource, so it can share a row with an unsplit top-level
            // machine of the same identity.
            var resultParentJx = from dezc in listDezc.Where(dezc => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent != null && dezc.IsChaiFen == false)
                                   select dezc;
            foreach (var itemresult in resultParentJx)
            {
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == itemresult.Bh && h.Mc == itemresult.Mc && h.Dw == itemresult.Dw && h.Dej == itemresult.Dej && h.IsChaiFen == itemresult.IsChaiFen && h.RcjLb == 3 && h.RcjLbMx == 0);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz NewRcjhz = new ZaoJia_GC_RcjHz();
                    NewRcjhz.Bh = itemresult.Bh;
                    NewRcjhz.Mc = itemresult.Mc;
                    NewRcjhz.Dw = itemresult.Dw;
                    NewRcjhz.Dej = itemresult.Dej;
                    NewRcjhz.Hsdj = itemresult.Hsdj;
                    NewRcjhz.Sjfl = itemresult.Sjfl;
                    NewRcjhz.Cbffl = itemresult.Cbffl;
                    NewRcjhz.Csdj = itemresult.Csdj;
                    NewRcjhz.RcjLb = itemresult.RcjLb;
                    NewRcjhz.RcjLbMx = itemresult.RcjLbMx;
                    NewRcjhz.IsChaiFen = itemresult.IsChaiFen;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjhz);
                }
            }

            #endregion



            // This pass covers sub-category machinery whose direct parent is a top-level, split
            // item. Each row is stored with IsChaiFen false, whatever the item holds.
            var regroup4 = (from dezc in listDezc.Where(dezc => dezc.RcjLb == 3 && dezc.RcjLbMx != 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent != null && dezc.PbParent.PbParent == null && dezc.PbParent.IsChaiFen==true)
                            group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Hsdj, dezc.Sjfl, dezc.Cbffl, dezc.Csdj, dezc.RcjLbMx }
                               into g
                            select new { result = g.Key, @group = g });
            //建筑机械增加
            foreach (var itemresult in regroup4)
            {
                // Only resources whose parent is top level and split are selected; a child of an
                // unsplit top-level item is left out of this pass. The lookup omits IsChaiFen, so
                // a match is found whether the existing row is marked split or not.
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == itemresult.result.Bh && h.Mc == itemresult.result.Mc && h.Dw == itemresult.result.Dw && h.Dej == itemresult.result.Dej && h.RcjLbMx == itemresult.result.RcjLbMx && h.RcjLb == 3);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz NewRcjhz = new ZaoJia_GC_RcjHz();
                    NewRcjhz.Bh = itemresult.result.Bh;
                    NewRcjhz.Mc = itemresult.result.Mc;
                    NewRcjhz.Dw = itemresult.result.Dw;
                    NewRcjhz.Dej = itemresult.result.Dej;
                    NewRcjhz.Hsdj = itemresult.result.Hsdj;
                    NewRcjhz.Sjfl = itemresult.result.Sjfl;
                    NewRcjhz.Cbffl = itemresult.result.Cbffl;
                    NewRcjhz.Csdj = itemresult.result.Csdj;
                    NewRcjhz.IsChaiFen = false;
                    NewRcjhz.RcjLb = 3;
                    NewRcjhz.RcjLbMx = itemresult.result.RcjLbMx;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjhz);
                }
            }
            #region 处理父子记录对应的汇总记录
            // This pass covers items exactly two levels below a top-level item. Deeper levels
            // match neither this pass nor the one above and get no summary row.
            var resultParentJxSg = from dezc in listDezc.Where(dezc => dezc.RcjLb == 3 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.RcjLbMx != 0 && dezc.PbParent != null && dezc.PbParent.PbParent != null && dezc.PbParent.PbParent.PbParent==null)
                               select dezc;
            // This uses the same key as the pass above, so a resource found at both depths with
            // the same identity gets one row. Unlike the pass above, the split flag of the
            // ancestors is not checked here.
            foreach (var itemresult in resultParentJxSg)
            {
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == itemresult.Bh && h.Mc == itemresult.Mc && h.Dw == itemresult.Dw && h.Dej == itemresult.Dej && h.RcjLbMx == itemresult.RcjLbMx && h.RcjLb == 3);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz NewRcjhz = new ZaoJia_GC_RcjHz();
                    NewRcjhz.Bh = itemresult.Bh;
                    NewRcjhz.Mc = itemresult.Mc;
                    NewRcjhz.Dw = itemresult.Dw;
                    NewRcjhz.Dej = itemresult.Dej;
                    NewRcjhz.Hsdj = itemresult.Hsdj;
                    NewRcjhz.Sjfl = itemresult.Sjfl;
                    NewRcjhz.Cbffl = itemresult.Cbffl;
                    NewRcjhz.Csdj = itemresult.Csdj;
                    NewRcjhz.IsChaiFen = false;
                    NewRcjhz.RcjLb = itemresult.RcjLb;
                    NewRcjhz.RcjLbMx = itemresult.RcjLbMx;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjhz);
                }
            }

            #endregion

        }

        /// <summary>
        /// 计算分配定额预估值对应的单价
        /// </summary>
        /// <param name="dwgc">单位工程</param>
        /// <param name="listDezc">分配定额列表</param>
        public static void InitialYgzDj(XmProject_Data xmpro, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listDezc)
        {

            // The join uses anonymous-type equality over six fields. A zero-price item is left out
            // of the defaulting below only if a summary row with the same identity already exists.
            var matchedPairs = (from dezc in listDezc
                         join rcjhz in dwgc.dwgc_data.gGchz.gDicRcjHz
                         on new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej,dezc.RcjLb,dezc.RcjLbMx } equals new { rcjhz.Bh, rcjhz.Mc, rcjhz.Dw, rcjhz.Dej, rcjhz.RcjLb, rcjhz.RcjLbMx }
                         where dezc.Hsdj == 0
                         select new { dezc = dezc, rcjhz = rcjhz }).ToList();

            // Except uses the default equality of ZaoJia_GC_Dezc and returns each remaining
            // element once, so a resource listed twice in listDezc is priced once. Matched items,
            // those with a zero price and an existing summary row, drop out of both loops below.
            var matchedDezc = matchedPairs.Select(h => h.dezc).ToList();//更新含税单价=0的值
            var otherDezc = listDezc.ToList();//未含税单价的其它数据
            otherDezc = otherDezc.Except(matchedDezc).ToList();

            // Items with PbLb 3 that are split keep a zero price here.
            foreach (ZaoJia_GC_Dezc item in otherDezc.Where(h=>h.Hsdj==0 && (!(h.PbLb==3 && h.IsChaiFen==true))))
            {
                // Example: labour with Hsdj 0, Xxj 0 and Dej 80 gets Hsdj 80. Type 1 then sets
                // Csdj and Xxj to 80 and zeroes Sjfl and Cbffl.
                if (item.RcjLb == 1)
                {
                    // Xxj 0 means neither side has a price, so the quota price Dej becomes the
                    // tax-inclusive price.
                    if (item.Xxj==0)//代表 分配的 定额中的人材机汇总中,无单价的人材机
                    {
                        item.Hsdj = item.Dej;//设置成一般计税含税单价
                        UpdateOneDezcYgzdj(xmpro, dwgc, item, 1);
                    }
                    else
                    {   //代表 定额人材机汇总里有单价,但分配定额里面没有单价
                        //修改为定额汇总中的人材机信息中，取单价补入到分配定额中
                        item.Csdj = item.Xxj;
                        // No conversion call follows in this branch, so Xxj keeps its value.
                        // Example: Xxj 95 gives Csdj 95 and Hsdj 95, with both rates zero.
                        item.Hsdj = item.Xxj;//设置成一般计税含税单价
                        item.Sjfl = 0;
                        item.Cbffl = 0;
                    }
                }
                else
                {
                    if (item.Sjfl==0)
                    {//代表  为分配定额覆盖定额人材机汇总信息
                        // Non-labour items with a zero tax rate have their rate initialised before
                        // pricing. Otherwise the conversion below would leave both prices equal.
                        InitialYgzDezcSjfl(xmpro,item);
                        if (item.Xxj == 0)
                        {
                            // With no Xxj, the quota price Dej becomes Xxj, and type 0 splits it
                            // into the two prices according to the project's VAT method.
                            item.Xxj = item.Dej;
                            UpdateOneDezcYgzdj(xmpro, dwgc, item, 0);
                        }
                        else
                        {
                            // Here Xxj is taken as the tax-inclusive price whatever the VAT
                            // method; only the branch with a nonzero rate below checks the method.
                            item.Hsdj = item.Xxj;
                            UpdateOneDezcYgzdj(xmpro, dwgc, item, 1);
                        }
                    }
                    else
                    {
                        if (item.Xxj==0)
                        {
                            // Example: a material with Sjfl 13, Xxj 0 and Dej 100 gets Xxj 100.
                            // Type 0 then gives Csdj 100 and Hsdj 113.00 under general VAT, and
                            // otherwise Hsdj 100 and Csdj 88.50. Xxj then follows the price that
                            // the method uses.
                            item.Xxj = item.Dej;
                            UpdateOneDezcYgzdj(xmpro, dwgc, item, 0);
                        }
                        else
                        {
                            // Under general VAT, Xxj is taken as the tax-exclusive price.
                            // Otherwise it is taken as the tax-inclusive price, and the other
                            // price is derived from it.
                            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
                            {
                                // Example: Xxj 100 and Sjfl 13 under general VAT give Csdj 100 and
                                // then Hsdj 113.00. Xxj is set back to Csdj, which is 100.
                                item.Csdj = item.Xxj;
                                UpdateOneDezcYgzdj(xmpro, dwgc, item, 2);
                            }
                            else
                            {
                                item.Hsdj = item.Xxj;
                                UpdateOneDezcYgzdj(xmpro, dwgc, item, 1);
                            }
                        }
                    }
                }
            }

            //更新税费数据
            foreach (ZaoJia_GC_Dezc item in otherDezc.Where(h=> h.Sjfl != 0 && h.Hsdj==h.Csdj && h.Hsdj!=0 && !(h.IsChaiFen==true)))
            {
                // The filter is lazy and runs after the loop above, so it sees the prices set
                // there. It catches taxed, unsplit items whose two prices are still equal and
                // derives Csdj again from Hsdj. Example: a material with Hsdj 113, Csdj 113 and
                // Sjfl 13 ends with Csdj 100.00.
                UpdateOneDezcYgzdj(xmpro, dwgc, item, 1);
            }
        }

        #region 汇总处理

        /// <summary>
        /// 根据分配定额内容更新分配定额相关汇总资源数据（现信价，含税单价等）
        /// </summary>
        public static void TZRcjHzFromDezc(XmProject_Data xmpro, ZaoJia_Property zaojia_property, ZaoJia_GC_Dezc Dezc)
        {
            // A single resource goes through the whole summary step with InitialDezcYgz at its
            // default, so it can be priced before its row is looked up.
            List<ZaoJia_GC_Dezc> listDezc = new List<ZaoJia_GC_Dezc>();
            listDezc.Add(Dezc);
            SummaryRcjHz(xmpro, zaojia_property, listDezc);
        }

        /// <summary>
        /// 根据分配定额内容更新分配定额相关汇总资源数据（现信价，含税单价等）
        /// </summary>
        public static void TZRcjHzFromDezc(XmProject_Data xmpro, ZaoJia_Property zaojia_property, List<ZaoJia_GC_Dezc> listDezc,bool InitialDezcYgz=true)
        {
            // Passing false skips the price defaulting in SummaryRcjHz and only adds missing rows.
            SummaryRcjHz(xmpro, zaojia_property, listDezc, InitialDezcYgz);
        }

        /// <summary>
        /// 根据分配定额中现信价和含税单价的修改来更新人材机汇总表
        /// </summary>
        public static void UpdateRcjHzXxjFromDezc(XmProject_Data xmpro, ZaoJia_Property zaojia_property, ZaoJia_GC_Dezc Dezc, BeldeDor.WPF.ZaoJia.Models.UndoRedos.UndoRedoRcjHz cmd)
        {
            // Unlike TZRcjHzFromDezc, this path overwrites the prices of an existing row with the
            // resource's own prices. It does no conversion and no price defaulting.
            List<ZaoJia_GC_Dezc> listDezc = new List<ZaoJia_GC_Dezc>();
            listDezc.Add(Dezc);
            UpdateRcjXxj(xmpro, zaojia_property, listDezc,cmd);
        }

        private static void UpdateRcjXxj(XmProject_Data xmpro, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listDezc,
            BeldeDor.WPF.ZaoJia.Models.UndoRedos.UndoRedoRcjHz cmd)
        {
            // Percent-unit rows are skipped in both ASCII and full-width form, as is sub-category
            // 12. The match key here includes RcjLbMx and IsChaiFen, unlike TZRcjHzFromRcj.
            foreach (var result in listDezc.Where(h => h.Dw != "%" && h.Dw != "％" && !(h.RcjLbMx==12)))
            {
                // FirstOrDefault takes the first row with this key, so only one row is updated
                // even when several share the key. TZRcjHzFromRcj, by contrast, updates every row
                // that matches its shorter key.
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == result.Bh && h.Mc == result.Mc && h.Dw == result.Dw && h.Dej == result.Dej && h.RcjLbMx == result.RcjLbMx && h.IsChaiFen == result.IsChaiFen && h.RcjLb == result.RcjLb);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz NewRcjhz = new ZaoJia_GC_RcjHz();
                    NewRcjhz.Bh = result.Bh;
                    NewRcjhz.Mc = result.Mc;
                    NewRcjhz.Dw = result.Dw;
                    NewRcjhz.Dej = result.Dej;
                    // A new row copies the resource's prices as they stand. Nothing is converted
                    // here, so the row's Hsdj and Csdj agree with each other only as far as the
                    // resource's do.
                    NewRcjhz.Xxj = result.Xxj;
                    NewRcjhz.Csdj = result.Csdj;
                    NewRcjhz.Hsdj = result.Hsdj;
                    NewRcjhz.Sjfl = result.Sjfl;
                    NewRcjhz.Cbffl = result.Cbffl;
                    NewRcjhz.IsChaiFen = result.IsChaiFen;
                    NewRcjhz.RcjLb = result.RcjLb;
                    NewRcjhz.RcjLbMx = result.RcjLbMx;
                    if (NewRcjhz.RcjLb == 2) NewRcjhz.IsZycl = true;
                    // New rows get EditFlag 1 as well as updated ones, so every row this method
                    // touches carries the flag.
                    NewRcjhz.EditFlag = 1;

                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjhz);
                }
                else
                {
                    // cmd may be null. In that case the change is applied without undo data.
                    if (cmd != null)
                    {
                        // The snapshot is taken before the assignments below, so undo restores the
                        // previous prices. Cbffl is changed but is not in the recorded list.
                        cmd.AddData(BeldeDor.WPF.ZaoJia.Models.UndoRedos.ObjType.RcjHz, rcjhz, false, new List<string> { "Xxj", "Csdj", "Hsdj", "Sjfl" }, BeldeDor.WPF.ZaoJia.Models.UndoRedos.Operate.Change, BeldeDor.WPF.ZaoJia.Models.UndoRedos.NeedCal.ParentAndChild);

                    }
                    rcjhz.Xxj = result.Xxj;
                    rcjhz.Csdj = result.Csdj;
                    rcjhz.Hsdj = result.Hsdj;
                    rcjhz.Sjfl = result.Sjfl;
                    rcjhz.Cbffl = result.Cbffl;
                    rcjhz.EditFlag = 1;
                }
            }
        }

        /// <summary>
        /// 获取定额编码中的定额库编码
        /// </summary>
        public static string GetDekIDByZybj(string StrZyBJ)
        {
            // The first library in the global list with a matching Zybj wins, and an unknown
            // marker gives an empty string.
            DeList OutDeList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.Zybj == StrZyBJ);
            if (OutDeList != null)
            {
                return OutDeList.DekId;
            }
            else
                return "";
        }

        /// <summary>
        /// 获取当前定额库名称
        /// </summary>
        public static string GetDekMcByDekID(string StrDekID)
        {
            // This is the same lookup keyed on DekId. The name of the first match is returned, or
            // an empty string.
            DeList OutDeList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekId == StrDekID);
            if (OutDeList != null)
            {
                return OutDeList.DekMc;
            }
            else
                return "";
        }

        /// <summary>
        /// 根据定额编码中的定额专业用TzZ替代ZyBj
        /// </summary>
        public static string GetDekIDbyBm(string StrZyTz)
        {
            string StrTzz = "";
            // Codes "02" and "05" lead to the same library. Any other code returns an empty string
            // without a lookup.
            switch (StrZyTz)
            {
                // The code is compared as an exact string, so values such as "1" or " 01" match no
                // case.
                case "01":
                    StrTzz = "14TJ";
                    break;
                case "02":
                    StrTzz = "07YL";
                    break;
                case "03":
                    StrTzz = "14AZ";
                    break;
                case "04":
                    StrTzz = "14SZ";
                    break;
                case "05":
                    StrTzz = "07YL";
                    break;
                default:
                    break;
            }
            // An unrecognised code and a recognised code whose library is missing from the list
            // both end with an empty string, so the two cases look the same to the caller.
            if (StrTzz == "")
                return "";
            else
            {
                // This lookup uses the Tzz field, not Zybj as GetDekIDByZybj does, and the first
                // library with that Tzz wins.
                DeList OutDeList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.Tzz == StrTzz);
                if (OutDeList != null)
                {
                    return OutDeList.DekId;
                }
                else
                    return "";
            }

        }
        /// <summary>
        /// 后去定额名称对应的id
        /// </summary>
        public static string GetDekIDbyMc(string strdemc)
        {
            // The library name must match exactly as stored. The first match's id is returned, or
            // an empty string.
            DeList OutDeList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekMc == strdemc);
            if (OutDeList != null)
            {
                return OutDeList.DekId;
            }
            else
                return "";
        }

        /// <summary>
        /// 根据项目专业标记获取对应的id值
        /// </summary>
        public static string GetDekIDbyZy(string strZy)
        {
            string StrZyBJ = "";
            // The specialty name must match exactly. Any other text, including an empty string,
            // takes the default branch, so every call leads to a lookup.
            switch (strZy)
            {
                // 土建 and 装饰 share a library. An unknown specialty falls back to the same value as
                // 公路.
                case "土建":
                    StrZyBJ = "14土";
                    break;
                case "装饰":
                    StrZyBJ = "14土";
                    break;
                case "安装":
                    StrZyBJ = "14安";
                    break;
                case "市政":
                    StrZyBJ = "14市";
                    break;
                case "园林":
                    StrZyBJ = "07园";
                    break;
                case "修缮土建":
                    StrZyBJ = "09修土";
                    break;
                case "修缮安装":
                    StrZyBJ = "09修安";
                    break;
                case "修缮加固":
                    StrZyBJ = "09修固";
                    break;
                case "轨道":
                    StrZyBJ = "13轨道";
                    break;
                case "水利":
                    StrZyBJ = "17水预";
                    break;
                case "公路":
                    StrZyBJ = "19预算";
                    break;
                default:
                    StrZyBJ = "19预算";
                    break;
            }
            // An empty string comes back only when the chosen marker is not in the global list.
            DeList OutDeList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.Zybj == StrZyBJ);
            if (OutDeList != null)
            {
                return OutDeList.DekId;
            }
            else
                return "";
        }

        /// <summary>
        /// This is the reverse of GetDekIDByZybj: it returns the Zybj of the first library with the
        /// given id, or an empty string.
        /// </summary>
        public static string GetZyBjByDekID(string strDekID)
        {
            DeList OutDeList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekId == strDekID);
            if (OutDeList != null)
            {
                return OutDeList.Zybj;
            }
            else
                return "";
        }

        /// <summary>
        /// 判断定额文件是否在软件中
        /// </summary>
        public static bool IsDeFileExist(string strDekId)
        {
            // An id that appears more than once is judged by its first entry only.
            DeList OutDeList = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekId == strDekId);
            if (OutDeList != null)
            {
                // A library listed but marked not present returns false, the same as an unknown
                // id.
                return OutDeList.Isxz;
            }
            else
                return false;
        }

        /// <summary>
        /// 重设计算明细的父子关系
        /// </summary>
        public static void ResetChildAndParent(System.Collections.ObjectModel.ObservableCollection<ZaoJia_GC_Gcljss> _ListGcljss)
        {
            // The cursors are local, so each call starts fresh. As with the ZaoJia_Property
            // overload, a row of level 2 or 3 at the head of the list stays a root.
            ZaoJia_GC_Gcljss h1 = null,h2=null,h3=null;
            foreach (ZaoJia_GC_Gcljss item1 in _ListGcljss)
            {
                // Children are cleared on every row before any row is attached, so repeated calls
                // do not add rows twice.
                item1.Parent = null;
                item1.Children.Clear();
            }
            foreach (ZaoJia_GC_Gcljss item1 in _ListGcljss)
            {
                // The same rule applies with Cch as the level: the nearest earlier parent of a
                // higher level is used.
                if (item1.Cch == 1)
                {
                    h1 = item1;
                    h2 = null;
                    h3 = null;
                }
                if (item1.Cch == 2)
                {
                    h2 = item1;
                    h3 = null;
                    if (h1!=null)
                    {
                        item1.Parent = h1;
                        h1.Children.Add(item1);
                    }
                }
                if (item1.Cch == 3)
                {
                    h3 = item1;
                    if (h2 != null)
                    {
                        // Example: rows A to D with Cch 1, 3, 2, 3 give A with children B and C,
                        // and C with child D. B attaches to A because no level 2 was open yet.
                        item1.Parent = h2;
                        h2.Children.Add(item1);
                    }
                    else if (h1 != null)
                    {
                        item1.Parent = h1;
                        h1.Children.Add(item1);
                    }
                }
            }
        }

        /// <summary>
        /// 重设定额章节的父子关系
        /// </summary>
        public static void ResetChildAndParentOldDe(System.Collections.ObjectModel.ObservableCollection<ZaoJia_De_Dwgj> _ListGcljss)
        {
            // There is one cursor per level. Setting a node at level n clears the cursors for
            // levels n+1 to 7, so a later, deeper node can attach only within the current branch.
            ZaoJia_De_Dwgj h1 = null, h2 = null, h3 = null, h4 = null, h5 = null, h6 = null, h7 = null;
            foreach (ZaoJia_De_Dwgj item1 in _ListGcljss)
            {
                item1.Parent = null;
                item1.Children.Clear();
            }
            foreach (ZaoJia_De_Dwgj item1 in _ListGcljss)
            {
                // Each level clears all deeper cursors. A node attaches to the nearest open
                // ancestor, skipping missing levels. Example: a level 4 node directly after a
                // level 1 node becomes its child. Levels outside 1–7 stay roots.
                if (item1.Level == 1)
                {
                    h1 = item1;
                    h2 = null;
                    h3 = null;
                    h4 = null;
                    h5 = null;
                    h6 = null;
                    h7 = null;
                }
                if (item1.Level == 2)
                {
                    h2 = item1;
                    h3 = null;
                    h4 = null;
                    h5 = null;
                    h6 = null;
                    h7 = null;
                    if (h1 != null)
                    {
                        item1.Parent = h1;
                        h1.Children.Add(item1);
                    }
                }
                // Example: after levels 1, 2, 3, 4, a second level 3 clears h4 to h7. The next
                // level 4 then attaches to that second level 3, not to the first.
                if (item1.Level == 3)
                {
                    h3 = item1;
                    h4 = null;
                    h5 = null;
                    h6 = null;
                    h7 = null;
                    if (h2 != null)
                    {
                        item1.Parent = h2;
                        h2.Children.Add(item1);
                    }
                    else if (h1 != null)
                    {
                        item1.Parent = h1;
                        h1.Children.Add(item1);
                    }
                }
                if (item1.Level == 4)
                {
                    h4 = item1;
                    h5 = null;
                    h6 = null;
                    h7 = null;
                    if (h3 != null)
                    {
                        item1.Parent = h3;
                        h3.Children.Add(item1);
                    }
                    else if (h2 != null)
                    {
                        item1.Parent = h2;
                        h2.Children.Add(item1);
                    }
                    else if (h1 != null)
                    {
                        item1.Parent = h1;
                        h1.Children.Add(item1);
                    }
                }
                if (item1.Level == 5)
                {
                    h5 = item1;
                    h6 = null;
                    h7 = null;
                    if (h4 != null)
                    {
                        item1.Parent = h4;
                        h4.Children.Add(item1);
                    }
                    else if (h3 != null)
                    {
                        item1.Parent = h3;
                        h3.Children.Add(item1);
                    }
                    else if (h2 != null)
                    {
                        item1.Parent = h2;
                        h2.Children.Add(item1);
                    }
                    else if (h1 != null)
                    {
                        item1.Parent = h1;
                        h1.Children.Add(item1);
                    }
                }
                if (item1.Level == 6)
                {
                    h6 = item1;
                    h7 = null;
                    if (h5 != null)
                    {
                        item1.Parent = h5;
                        h5.Children.Add(item1);
                    }
                    else if (h4 != null)
                    {
                        item1.Parent = h4;
                        h4.Children.Add(item1);
                    }
                    else if (h3 != null)
                    {
                        item1.Parent = h3;
                        h3.Children.Add(item1);
                    }
                    else if (h2 != null)
                    {
                        item1.Parent = h2;
                        h2.Children.Add(item1);
                    }
                    else if (h1 != null)
                    {
                        item1.Parent = h1;
                        h1.Children.Add(item1);
                    }
                }
                // Example: levels 1, 2, 5 and 7 give a single chain. The level 5 node skips the
                // missing levels 3 and 4 and attaches to the level 2 node, and the level 7 node
                // attaches to the level 5 node.
                if (item1.Level == 7)
                {
                    h7 = item1;
                    if (h6 != null)
                    {
                        item1.Parent = h6;
                        h6.Children.Add(item1);
                    }
                    else if (h5 != null)
                    {
                        item1.Parent = h5;
                        h5.Children.Add(item1);
                    }
                    else if (h4 != null)
                    {
                        item1.Parent = h4;
                        h4.Children.Add(item1);
                    }
                    else if (h3 != null)
                    {
                        item1.Parent = h3;
                        h3.Children.Add(item1);
                    }
                    else if (h2 != null)
                    {
                        item1.Parent = h2;
                        h2.Children.Add(item1);
                    }
                    else if (h1 != null)
                    {
                        item1.Parent = h1;
                        h1.Children.Add(item1);
                    }
                }
            }
        }

        /// <summary>
        /// 判断RcjHz中是否存在与Dezc相当的记录
        /// </summary>
        public static bool IsExistRcjHz(ZaoJia_Property dwgc, ZaoJia_GC_Dezc Dezc)
        {
            // The identity is seven fields, including RcjLbMx and IsChaiFen. This is the same key
            // UpdateRcjXxj uses.
            ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == Dezc.Bh && h.Mc == Dezc.Mc && h.Dw == Dezc.Dw && h.Dej == Dezc.Dej && h.RcjLbMx == Dezc.RcjLbMx && h.IsChaiFen == Dezc.IsChaiFen && h.RcjLb == Dezc.RcjLb);
            // Any match gives true; the number of rows that share the key is not checked.
            if (rcjhz != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 实时将人材机Rcjhz记录同步到汇总信息中
        /// </summary>
        public static void TZRcjHzFromRcj(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz rcjhzNew, bool NeedForce,BeldeDor.WPF.ZaoJia.Models.UndoRedos.UndoRedoRcjHz cmd=null)
        {
            // This mutates the caller's rcjhzNew first: Csdj or Hsdj is set from Xxj and the other
            // prices are re-derived. Only after that are its values copied into the matching
            // summary rows.
            InitialOneRcjhzItem(xmpro,dwgc, rcjhzNew);
            // The match ignores RcjLbMx and IsChaiFen, so every summary row with the same code,
            // name, unit, quota price and category is overwritten, whatever its sub-category.
            List<ZaoJia_GC_RcjHz> rcjhzs = (from h in dwgc.dwgc_data.gGchz.gDicRcjHz
                                            where (h.Bh == rcjhzNew.Bh && h.Mc == rcjhzNew.Mc && h.Dw == rcjhzNew.Dw && h.Dej == rcjhzNew.Dej && h.RcjLb == rcjhzNew.RcjLb)
                                            select h).ToList();
            // When nothing matches, a new row is added whatever NeedForce is. NeedForce therefore
            // decides only whether rows that already exist are overwritten.
            if (rcjhzs.Any())
            {
                // When NeedForce is false and a match exists, nothing is changed. The existing row
                // keeps its prices.
                if (NeedForce)
                {
                    // Every matching row gets the same prices, so rows with different
                    // sub-categories or split flags end up priced alike.
                    foreach(ZaoJia_GC_RcjHz item in rcjhzs)
                    {
                        // cmd defaults to null. Without it the rows change and no undo data is
                        // kept.
                        if (cmd != null)
                        {
                            cmd.AddData(BeldeDor.WPF.ZaoJia.Models.UndoRedos.ObjType.RcjHz, item, false, new List<string> { "Xxj", "Csdj", "Hsdj","Sjfl" }, BeldeDor.WPF.ZaoJia.Models.UndoRedos.Operate.Change, BeldeDor.WPF.ZaoJia.Models.UndoRedos.NeedCal.ParentAndChild);
                        }
                        item.Xxj = rcjhzNew.Xxj;
                        // Undo data is recorded before the fields change, so the snapshot holds
                        // the old prices. Only the four listed fields are recorded, even though
                        // Cbffl is overwritten as well.
                        item.Csdj = rcjhzNew.Csdj;
                        item.Hsdj = rcjhzNew.Hsdj;
                        item.Sjfl = rcjhzNew.Sjfl;
                        item.Cbffl = rcjhzNew.Cbffl;
                    }
                }
            }
            else
            {
                // IsChaiFen is not copied into a new row, so the row keeps the default value of
                // ZaoJia_GC_RcjHz.
                ZaoJia_GC_RcjHz NewRcjhz = new ZaoJia_GC_RcjHz();
                // The new row takes RcjLbMx from the input, even though the lookup above did not
                // compare it.
                NewRcjhz.Bh = rcjhzNew.Bh;
                NewRcjhz.Mc = rcjhzNew.Mc;
                NewRcjhz.Dw = rcjhzNew.Dw;
                NewRcjhz.Dej = rcjhzNew.Dej;
                NewRcjhz.Xxj = rcjhzNew.Xxj;
                NewRcjhz.Csdj = rcjhzNew.Csdj;
                NewRcjhz.Hsdj = rcjhzNew.Hsdj;
                NewRcjhz.Sjfl = rcjhzNew.Sjfl;
                NewRcjhz.Cbffl = rcjhzNew.Cbffl;
                NewRcjhz.RcjLb = rcjhzNew.RcjLb;
                NewRcjhz.RcjLbMx = rcjhzNew.RcjLbMx;
                // Category 2 rows are marked IsZycl, as in the other places that add summary rows.
                if (NewRcjhz.RcjLb == 2) NewRcjhz.IsZycl = true;
                dwgc.dwgc_data.gGchz.gDicRcjHz.Add(NewRcjhz);
            }
        }

        /// <summary>
        /// 初始化定额的税率
        /// </summary>
        public static void InitialYgzDezcSjfl(XmProject_Data xmpro,ZaoJia_GC_Dezc item)
        {
        }

        /// <summary>
        /// 初始化汇总中人材机的税率 
        /// </summary>
        public static void InitialYgzRcjHzSjfl(XmProject_Data xmpro, ZaoJia_GC_RcjHz item)
        {

        }

        /// <summary>
        /// This method shares its name with the private overload that takes a list of resources;
        /// this one converts the prices of a single summary row. intLx defaults to 0, which treats
        /// Xxj as the edited price.
        /// </summary>
        public static void UpdateRcjXxj(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz rcjhzitem, int intLx = 0)
        {
            UpdateRcjXxj_Two(xmpro, dwgc, rcjhzitem, intLx);
        }

        /// <summary>
        /// 将已知的单价同步到汇总中，并转换成含税单价，降低含税单价赋值给税前单价
        /// </summary>
        private static void InitialOneRcjhzItem(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz rcjhz)
        {
            // gGcList must hold at least one element, because index 0 is read without a check. The
            // same holds wherever the project VAT method or rate setting is read.
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
            {
                // Example: under general VAT, a material row with Xxj 100 and Sjfl 13 gets Csdj
                // 100 and then Hsdj 113.00, and Xxj stays 100.
                rcjhz.Csdj = rcjhz.Xxj;
                UpdateRcjXxj(xmpro, dwgc, rcjhz, 2);
            }
            else
            {
                // Otherwise, Xxj 113 with Sjfl 13 gives Hsdj 113 and Csdj 100.00, and Xxj stays
                // 113.
                rcjhz.Hsdj = rcjhz.Xxj;
                UpdateRcjXxj(xmpro, dwgc, rcjhz, 1);
            }

        }

        /// <summary>
        /// 根据修改的现信价更新单个分配定额应估值对应的单价。
        /// </summary>
        public static void UpdateOneDezcYgzdj(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Dezc dezc, int intLx)
        {
            // intLx is passed on unchanged: 0 for Xxj, 1 or 3 for Hsdj, 2 for Csdj. Other values
            // skip the conversion, but Xxj is still reset from the prices at the end.
            UpdateOneDezcYgzdj_Two(xmpro, dwgc, dezc, intLx);
        }

        /// <summary>
        /// 初化Dezc的数值
        /// </summary>
        public static void InitialDezcXxjCsjHsj(ZaoJia_GC_Dezc dezc)
        {
            // All three prices are cleared together, so InitialYgzDj will treat this item as
            // unpriced.
            dezc.Xxj = 0;
            dezc.Hsdj = 0;
            dezc.Csdj = 0;
        }

        /// <summary>
        /// 根据de文件，更新sv文件中的数据
        /// </summary>
        public static void UpdateDeRcjFromDek(XmProject_Data xmpro, ZaoJia_De_RcjMx rcjhzitem, int intLx = 0)
        {
            // The category tests are separate ifs, not else-ifs, but no two of them can hold for
            // the same record, so at most one branch runs. A category 3 record with a sub-category
            // other than 0, 11 or 12 has no price converted.
            switch (intLx)
            {
                // Type 3 is handled exactly like type 1.
                case 1://含税单价
                case 3:
                    if (rcjhzitem.ResourceCategory == 1)
                    {
                        // Labour records take the price over one to one and lose both rates, the
                        // same rule as labour among the bill resources.
                        rcjhzitem.MeasureUnitPrice = rcjhzitem.TaxInclusivePrice;
                        rcjhzitem.TaxRate = 0;
                        rcjhzitem.OverheadRate = 0;
                    }

                    if (rcjhzitem.ResourceCategory == 2)
                    {
                        // Category 2 and sub-category 11 (non-labour units) divide out the tax and
                        // add back tax times the overhead share. Example: TaxInclusivePrice 113,
                        // TaxRate 13, OverheadRate 50 gives 1.13 and 1 + 0.5 × 0.13 = 1.065, so
                        // 113 / 1.13 × 1.065 = 106.50.
                        decimal decade = 1 + rcjhzitem.TaxRate / 100;
                        decimal decadel = 1 + rcjhzitem.OverheadRate / 100 * rcjhzitem.TaxRate / 100;
                        rcjhzitem.MeasureUnitPrice = (rcjhzitem.TaxInclusivePrice / decade * decadel).Round(2);
                    }
                    if (rcjhzitem.ResourceCategory == 3 && rcjhzitem.ResourceSubCategory == 0)
                    {
                        decimal decade = 1 + rcjhzitem.TaxRate / 100;
                        // Example: TaxInclusivePrice 113 and TaxRate 13 give 113 / 1.13 = 100.00.
                        // OverheadRate plays no part for sub-category 0.
                        rcjhzitem.MeasureUnitPrice = (rcjhzitem.TaxInclusivePrice / decade).Round(2);
                    }
                    if (rcjhzitem.ResourceCategory == 3 && rcjhzitem.ResourceSubCategory == 11 && rcjhzitem.Unit != "工日" && rcjhzitem.Unit != "工时")
                    {
                        decimal decade = 1 + rcjhzitem.TaxRate / 100;
                        decimal decadel = 1 + rcjhzitem.OverheadRate / 100 * rcjhzitem.TaxRate / 100;
                        rcjhzitem.MeasureUnitPrice = (rcjhzitem.TaxInclusivePrice / decade * decadel).Round(2);
                    }
                    // Labour-type units (工日/工时) under sub-category 11 carry no tax. The price
                    // passes through unchanged, and both rates are zeroed so later conversions
                    // stay one-to-one.
                    if (rcjhzitem.ResourceCategory == 3 && rcjhzitem.ResourceSubCategory == 11 && (rcjhzitem.Unit == "工日" || rcjhzitem.Unit == "工时"))
                    {
                        rcjhzitem.MeasureUnitPrice = rcjhzitem.TaxInclusivePrice;
                        rcjhzitem.UnitPrice = rcjhzitem.TaxInclusivePrice;
                        rcjhzitem.TaxRate = 0;
                        rcjhzitem.OverheadRate = 0;
                    }
                    if (rcjhzitem.ResourceCategory == 3 && rcjhzitem.ResourceSubCategory == 12)
                    {
                        decimal decade = 1 + rcjhzitem.TaxRate / 100;
                        // Sub-category 12 keeps 4 decimal places. The other taxed categories keep
                        // 2.
                        rcjhzitem.MeasureUnitPrice = (rcjhzitem.TaxInclusivePrice / decade).Round(4);
                    }
                    break;
                case 2://除税单价
                    if (rcjhzitem.ResourceCategory == 1)
                    {
                        rcjhzitem.TaxInclusivePrice = rcjhzitem.MeasureUnitPrice;
                        rcjhzitem.TaxRate = 0;
                        rcjhzitem.OverheadRate = 0;
                    }

                    if (rcjhzitem.ResourceCategory == 2)
                    {
                        // This is the inverse of the tax-inclusive case. Example: 106.50 × 1.13 /
                        // 1.065 = 113.00.
                        decimal decade = 1 + rcjhzitem.TaxRate / 100;
                        decimal decadel = 1 + rcjhzitem.OverheadRate / 100 * rcjhzitem.TaxRate / 100;
                        rcjhzitem.TaxInclusivePrice = (rcjhzitem.MeasureUnitPrice * decade / decadel).Round(2);
                    }
                    if (rcjhzitem.ResourceCategory == 3 && rcjhzitem.ResourceSubCategory == 0)
                    {
                        decimal decade = 1 + rcjhzitem.TaxRate / 100;
                        // Example: MeasureUnitPrice 100 and TaxRate 13 give 113.00.
                        rcjhzitem.TaxInclusivePrice = (rcjhzitem.MeasureUnitPrice * decade).Round(2);
                    }
                    if (rcjhzitem.ResourceCategory == 3 && rcjhzitem.ResourceSubCategory == 11 && rcjhzitem.Unit != "工日" && rcjhzitem.Unit != "工时")
                    {
                        decimal decade = 1 + rcjhzitem.TaxRate / 100;
                        decimal decadel = 1 + rcjhzitem.OverheadRate / 100 * rcjhzitem.TaxRate / 100;
                        rcjhzitem.TaxInclusivePrice = (rcjhzitem.MeasureUnitPrice * decade / decadel).Round(2);
                    }
                    if (rcjhzitem.ResourceCategory == 3 && rcjhzitem.ResourceSubCategory == 11 && (rcjhzitem.Unit == "工日" || rcjhzitem.Unit == "工时"))
                    {
                        rcjhzitem.TaxInclusivePrice = rcjhzitem.MeasureUnitPrice;
                        rcjhzitem.TaxRate = 0;
                        rcjhzitem.OverheadRate = 0;
                    }
                    if (rcjhzitem.ResourceCategory == 3 && rcjhzitem.ResourceSubCategory == 12)
                    {
                        decimal decade = 1 + rcjhzitem.TaxRate / 100;
                        // Example: MeasureUnitPrice 88.4956 and TaxRate 13 give 100.000028, which
                        // is stored as 100.0000.
                        rcjhzitem.TaxInclusivePrice = (rcjhzitem.MeasureUnitPrice * decade).Round(4);
                    }
                    break;
                default:
                    break;
            }
            // UnitPrice always ends up as the tax-inclusive price, whichever field was edited.
            // Types 0 and other values change nothing but this line.
            rcjhzitem.UnitPrice = rcjhzitem.TaxInclusivePrice;
        }

        /// <summary>
        /// 获取RcjHz含税单价对应的现信价，该函数针对YGZ
        /// </summary>
        public static decimal GetRcjXxjAboutYgz(XmProject_Data xmpro, ZaoJia_GC_RcjHz rcjhz, decimal decDj)
        {
            // Example: decDj 113, Sjfl 13, Cbffl 50 gives 113 / 1.13 × 1.065 = 106.50. A zero tax
            // rate returns decDj unchanged, rounded to 2 places.
            decimal decade = 1 + rcjhz.Sjfl / 100;
            // Sjfl and Cbffl are percentages written as whole numbers, so 13 means 13 percent. The
            // second factor adds back Cbffl percent of the tax rate.
            decimal decadel = 1 + rcjhz.Cbffl / 100 * rcjhz.Sjfl / 100;
            decimal decsum = (decDj / decade * decadel).Round(2);
            return decsum;
        }

        /// <summary>
        /// 设置分配定额预估值中的单价字段
        /// </summary>
        public static void SetYgzDej(XmProject_Data xmpro, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listdezc,bool IsUpdateXxj=true)
        {
            // A null unit project leaves the items untouched, and an empty listdezc changes
            // nothing.
            if (dwgc == null) return;

            //代表作为初始化操作，需要更新现信价
            if (IsUpdateXxj)
            {
                // The stored rate set (3, 2, or current) is chosen from the project's rate
                // setting. Only when IsUpdateXxj is true are the working prices replaced.
                if (xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ") == EnumSgwj.财税2019年39号.GetHashCode().ToString())//综合
                {
                    foreach (ZaoJia_GC_Dezc item in listdezc)
                    {
                        // Example: Hsdj3 113, Sjfl3 13 and Csdj3 100 under general VAT leave the
                        // item with Hsdj 113, Sjfl 13, Csdj 100 and, after the step below, Dej
                        // 100.
                        item.Hsdj = item.Hsdj3;
                        item.Sjfl = item.Sjfl3;
                        item.Csdj = item.Csdj3;
                    }
                }
                else if (xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ") == EnumSgwj.财税2018年32号.GetHashCode().ToString())//2018年税率
                {
                    foreach (ZaoJia_GC_Dezc item in listdezc)
                    {
                        // The suffix-2 fields hold the second stored rate set. Both stored sets
                        // are copied as they are, with no conversion between them.
                        item.Hsdj = item.Hsdj2;
                        item.Sjfl = item.Sjfl2;
                        item.Csdj = item.Csdj2;
                    }
                }
                else//软件税率
                {
                    foreach (ZaoJia_GC_Dezc item in listdezc)
                    {
                        item.Hsdj = item.Hsdj;
                        item.Sjfl = item.Sjfl;
                        item.Csdj = item.Csdj;
                    }
                }
            }
            // Dej follows the tax-exclusive price under general VAT, otherwise the tax-inclusive
            // price.
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
            {
                // When IsUpdateXxj is false, only this step runs, so Dej is derived again from the
                // prices already on the items. Xxj is not touched anywhere in this method.
                foreach (ZaoJia_GC_Dezc item in listdezc)
                {
                    item.Dej = item.Csdj;
                }
            }
            else
            {
                foreach (ZaoJia_GC_Dezc item in listdezc)
                {
                    item.Dej = item.Hsdj;
                }
            }
        }

        public static void SetYgzDej(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_De_RcjMx RcjMx)
        {
            // Unlike the list overload, this one always copies the stored rate set; there is no
            // flag to skip that step.
            if (dwgc == null) return;
            if (RcjMx == null) return;
            if (xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ") == EnumSgwj.财税2019年39号.GetHashCode().ToString())//综合
            {
                RcjMx.TaxInclusivePrice = RcjMx.TaxInclusivePrice3;
                RcjMx.TaxRate = RcjMx.TaxRate3;
                RcjMx.MeasureUnitPrice = RcjMx.MeasureUnitPrice3;
            }
            else if (xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ") == EnumSgwj.财税2018年32号.GetHashCode().ToString())//2018年税率
            {
                RcjMx.TaxInclusivePrice = RcjMx.TaxInclusivePrice2;
                RcjMx.TaxRate = RcjMx.TaxRate2;
                RcjMx.MeasureUnitPrice = RcjMx.MeasureUnitPrice2;
            }
            else//软件税率
            {
                RcjMx.TaxInclusivePrice = RcjMx.TaxInclusivePrice;
                RcjMx.TaxRate = RcjMx.TaxRate;
                RcjMx.MeasureUnitPrice = RcjMx.MeasureUnitPrice;
            }

            // UnitPrice follows the same rule as Dej in the list overload.
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
            {
                // Example: MeasureUnitPrice2 100 and TaxInclusivePrice2 113 under the second
                // setting give UnitPrice 100 under general VAT, and 113 otherwise.
                RcjMx.UnitPrice = RcjMx.MeasureUnitPrice;
            }
            else
            {
                RcjMx.UnitPrice = RcjMx.TaxInclusivePrice;
            }
        }

        /// <summary>
        /// 将税率换成综合税率
        /// </summary>
        public static decimal GetZHSJFL(decimal decsl, int intlx)
        {
            // Example: (17, 1) gives 16 and (13, 1) gives 10. (16, 0) gives 17 and (10, 2) gives
            // 13, because any type other than 1 uses the reverse map. (13, 0) stays 13.
            decimal decback = decsl;
            if (intlx == 1)
            {
                // Type 1 maps 17 to 16 and 13 to 10. Any other type maps back the other way. Other
                // rates are returned unchanged, so a 16 given to type 1 stays 16.
                if (decsl == 17)
                {
                    decback = 16;
                }
                if (decsl == 13)
                {
                    decback = 10;
                }
            }
            else
            {
                if (decsl == 16)
                {
                    decback = 17;
                }
                if (decsl == 10)
                {
                    decback = 13;
                }
            }
            return decback;
        }
        /// <summary>
        /// 根据定额中修改的Hsdj或Cshdj或Xxj字段更新依赖的其它两个字段。
        /// </summary>
        /// <param name="intLx">0：更新了现信价，1：更新了含税单价，2：更新了除税单价</param>
        public static void UpdateOneDezcYgzdj_Two(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Dezc dezc, int intLx)
        {
            // Type 0 (Xxj edited) is turned into a type 2 or type 1 edit, depending on the
            // project's VAT method, so the switch below does the actual conversion. Labour (RcjLb
            // 1) takes Xxj for both prices and stays type 0, so the switch skips it.
            if (intLx == 0)
            {
                if (dezc.RcjLb == 1)
                {
                    // Example: labour with Xxj 80 gets Csdj 80, Hsdj 80 and Sjfl 0, while Cbffl
                    // keeps its old value.
                    dezc.Csdj = dezc.Xxj; dezc.Hsdj = dezc.Xxj; dezc.Sjfl = 0;
                }
                else
                {
                    if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
                    {
                        dezc.Csdj = dezc.Xxj;
                        intLx = 2;
                    }
                    else
                    {
                        dezc.Hsdj = dezc.Xxj;
                        intLx = 1;
                    }
                }
            }
            // Category 3 with a sub-category other than 0, 11 or 12 matches no branch in either
            // case. Its prices stay as given, and only Xxj is reset below.
            switch (intLx)
            {

                case 1://含税单价
                case 3:
                    if (dezc.RcjLb == 1)
                    {
                        // Labour carries no tax, and both rates are zeroed, so any later
                        // conversion of this resource gives back the same price.
                        dezc.Csdj = dezc.Hsdj;
                        dezc.Xxj = dezc.Hsdj;
                        dezc.Sjfl = 0;
                        dezc.Cbffl = 0;

                    }

                    if (dezc.RcjLb == 2)
                    {
                        // Tax-inclusive to tax-exclusive. Example: Hsdj 100, Sjfl 13 gives 100 /
                        // 1.13 = 88.4955…, which is stored as 88.50.
                        decimal decade = 1 + dezc.Sjfl / 100;
                        dezc.Csdj = (dezc.Hsdj / decade).Round(2);
                    }
                    // Example: a machine with Hsdj 226 and Sjfl 13 gets Csdj 200.00.
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                    {
                        decimal decade = 1 + dezc.Sjfl / 100;
                        dezc.Csdj = (dezc.Hsdj / decade).Round(2);
                    }
                    // For sub-category 11, this divides out the tax alone, without the Cbffl
                    // factor that UpdateDeRcjFromDek applies to the same sub-category of a library
                    // record.
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日" && dezc.Dw != "工时")
                    {
                        decimal decade = 1 + dezc.Sjfl / 100;
                        dezc.Csdj = (dezc.Hsdj / decade).Round(2);
                    }
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && (dezc.Dw == "工日" || dezc.Dw == "工时"))
                    {
                        dezc.Csdj = dezc.Hsdj;
                        dezc.Xxj = dezc.Hsdj;
                        dezc.Sjfl = 0;
                        dezc.Cbffl = 0;
                    }
                    // Example: Hsdj 100 and Sjfl 13 give 88.4956 here, to four places, against
                    // 88.50 for category 2.
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                    {
                        decimal decade = 1 + dezc.Sjfl / 100;
                        dezc.Csdj = (dezc.Hsdj / decade).Round(4);
                    }
                    break;
                case 2://除税单价
                    if (dezc.RcjLb == 1)
                    {
                        dezc.Hsdj = dezc.Csdj;
                        dezc.Xxj = dezc.Csdj;
                        dezc.Sjfl = 0;
                        dezc.Cbffl = 0;

                    }

                    if (dezc.RcjLb == 2)
                    {
                        // Tax-exclusive to tax-inclusive. Example: Csdj 100, Sjfl 13 gives 113.00.
                        // Converting back and forth can drift by rounding, because each direction
                        // rounds separately.
                        decimal decade = 1 + dezc.Sjfl / 100;
                        dezc.Hsdj = (dezc.Csdj * decade).Round(2);
                    }
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                    {
                        decimal decade = 1 + dezc.Sjfl / 100;
                        // Example: a machine with Csdj 200 and Sjfl 13 gets Hsdj 226.00.
                        dezc.Hsdj = (dezc.Csdj * decade).Round(2);
                    }
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日" && dezc.Dw != "工时")
                    {
                        decimal decade = 1 + dezc.Sjfl / 100;
                        dezc.Hsdj = (dezc.Csdj * decade).Round(2);
                    }
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && (dezc.Dw == "工日" || dezc.Dw == "工时"))
                    {
                        dezc.Hsdj = dezc.Csdj;
                        dezc.Xxj = dezc.Csdj;
                        dezc.Sjfl = 0;
                        dezc.Cbffl = 0;
                    }
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                    {
                        decimal decade = 1 + dezc.Sjfl / 100;
                        dezc.Hsdj = (dezc.Csdj * decade).Round(4);
                    }
                    break;
                default:
                    break;
            }
            // Xxj is always overwritten at the end. Under general VAT it follows the tax-exclusive
            // price, otherwise the tax-inclusive price, whatever type was passed.
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
            {
                // Example: a material edited to Hsdj 113 with Sjfl 13 under general VAT ends with
                // Csdj 100.00 and Xxj 100.00, so Xxj does not keep a tax-inclusive value here.
                dezc.Xxj = dezc.Csdj;
            }
            else
            {
                dezc.Xxj = dezc.Hsdj;
            }

        }

        /// <summary>
        /// 将汇总表中的值，修改为现信价和除税单价，更新其它字段的值
        /// </summary>
        /// <param name="intLx">0：现信价，1：含税单价，2：除税单价</param>
        public static void UpdateRcjXxj_Two(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz rcjhzitem, int intLx = 0)
        {
            // Same conversion as UpdateOneDezcYgzdj_Two, applied to a summary row. Unlike that
            // method, labour here also zeroes Cbffl.
            if (intLx == 0)
            {
                if (rcjhzitem.RcjLb == 1)
                {
                    rcjhzitem.Csdj = rcjhzitem.Xxj; rcjhzitem.Hsdj = rcjhzitem.Xxj; rcjhzitem.Sjfl = 0; rcjhzitem.Cbffl = 0;
                }
                else
                {
                    if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
                    {
                        rcjhzitem.Csdj = rcjhzitem.Xxj;
                        intLx = 2;
                    }
                    else
                    {
                        rcjhzitem.Hsdj = rcjhzitem.Xxj;
                        intLx = 1;
                    }
                }

            }
            // The branches match UpdateOneDezcYgzdj_Two one for one, so a resource and a summary
            // row with the same prices and rates convert to the same values.
            switch (intLx)
            {

                case 1://含税单价
                case 3:
                    if (rcjhzitem.RcjLb == 1)
                    {
                        rcjhzitem.Csdj = rcjhzitem.Hsdj;
                        rcjhzitem.Xxj = rcjhzitem.Hsdj;
                        rcjhzitem.Sjfl = 0;
                        rcjhzitem.Cbffl = 0;

                    }
                    if (rcjhzitem.RcjLb == 2)
                    {
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        // Example: Hsdj 113 and Sjfl 13 give Csdj 100.00.
                        rcjhzitem.Csdj = (rcjhzitem.Hsdj / decade).Round(2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 0)
                    {
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        rcjhzitem.Csdj = (rcjhzitem.Hsdj / decade).Round(2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && rcjhzitem.Dw != "工日" && rcjhzitem.Dw != "工时")
                    {
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        rcjhzitem.Csdj = (rcjhzitem.Hsdj / decade).Round(2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && (rcjhzitem.Dw == "工日" || rcjhzitem.Dw == "工时"))
                    {
                        rcjhzitem.Csdj = rcjhzitem.Hsdj;
                        rcjhzitem.Xxj = rcjhzitem.Hsdj;
                        rcjhzitem.Sjfl = 0;
                        rcjhzitem.Cbffl = 0;
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 12)
                    {
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        rcjhzitem.Csdj = (rcjhzitem.Hsdj / decade).Round(4);
                    }
                    break;
                case 2://除税单价
                    if (rcjhzitem.RcjLb == 1)
                    {
                        rcjhzitem.Hsdj = rcjhzitem.Csdj;
                        rcjhzitem.Xxj = rcjhzitem.Csdj;
                        rcjhzitem.Sjfl = 0;
                        rcjhzitem.Cbffl = 0;

                    }
                    if (rcjhzitem.RcjLb == 2)
                    {
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        rcjhzitem.Hsdj = (rcjhzitem.Csdj * decade).Round(2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 0)
                    {
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        // Example: Csdj 200 and Sjfl 13 give Hsdj 226.00.
                        rcjhzitem.Hsdj = (rcjhzitem.Csdj * decade).Round(2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && rcjhzitem.Dw != "工日" && rcjhzitem.Dw != "工时")
                    {
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        rcjhzitem.Hsdj = (rcjhzitem.Csdj * decade).Round(2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && (rcjhzitem.Dw == "工日" || rcjhzitem.Dw == "工时"))
                    {
                        rcjhzitem.Hsdj = rcjhzitem.Csdj;
                        rcjhzitem.Xxj = rcjhzitem.Csdj;
                        rcjhzitem.Sjfl = 0;
                        rcjhzitem.Cbffl = 0;
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 12)
                    {
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        rcjhzitem.Hsdj = (rcjhzitem.Csdj * decade).Round(4);
                    }
                    break;
                default:
                    break;
            }
            // Xxj is set here, before the totals below read it, so XHj and Dwjc are based on the
            // converted price.
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
            {
                rcjhzitem.Xxj = rcjhzitem.Csdj;
            }
            else
            {
                rcjhzitem.Xxj = rcjhzitem.Hsdj;
            }
            // The derived totals are recomputed from the new Xxj. Example: Xxj 106.5 and Sl 10
            // gives XHj 1065. With Dej 100, Dwjc is 6.5. Jchj depends on DeHj, which must already
            // be current.
            rcjhzitem.XHj = (rcjhzitem.Xxj * rcjhzitem.Sl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
            // Dwjc is rounded with the resource price precision, and XHj and Jchj with the total
            // precision. Both precisions come from global settings, so the stored values depend on
            // them.
            rcjhzitem.Dwjc = (rcjhzitem.Xxj - rcjhzitem.Dej).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
            rcjhzitem.Jchj = (rcjhzitem.XHj - rcjhzitem.DeHj).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);

            // EditFlag 1 marks the row as edited by price sync. The same flag is set in
            // UpdateRcjXxj.
            rcjhzitem.EditFlag = 1;
        }
        #endregion

    }
}
