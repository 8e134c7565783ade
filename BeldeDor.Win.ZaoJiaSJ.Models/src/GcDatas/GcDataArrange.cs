/*
 * Keeps a unit project's price data consistent. It rebuilds parent/child links for the project
 * tree (ZaoJia_Property by Lb, ZaoJia_GC_Gcljss by Cch) and for line items (ZaoJia_GC_Zhys), and
 * arranges each item's ZaoJia_GC_Dezc rows into parent, pb-child and sibling chains. It adds
 * missing ZaoJia_GC_RcjHz summary rows keyed on Bh, Mc, Dw and Dej. The price methods convert
 * among Xxj, Csdj, Hsdj and Dej with rate Sjfl, taking the direction from the JSFF setting and the
 * formula from the YGZSLTZ setting, both read from xmpro.gGcList[0]. ChuliDezc shows the order the
 * code needs: links are rebuilt first, because SummarizeRcjHz filters on PbParent and Children,
 * and SummarizeRcjHz then initializes prices through InitialYgzDj before it adds rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJiaSJ.Models.UndoRedos;
using BeldeDor.Win.ZaoJia.Common.Extensions;


namespace BeldeDor.Win.ZaoJiaSJ.Models.GcDatas
{
    /// <summary>
    /// Static helpers with no state of their own. Every method changes the objects it is given, or
    /// the collections under dwgc_data, in place; only the lookup and rate helpers return values.
    /// </summary>
    public class GcDataArrange
    {
        /// <summary>
        /// 初始化分部分项的ParentAndChildren
        /// </summary>
        /// <param name="zaojia_property"></param>
        public static void ChuliParentAndChildrenFbFx(ZaoJia_Property zaojia_property)
        {
            // Links are cleared on every item first so that the shared rebuild below starts from
            // an empty tree; Children is cleared in place, so the same collection object is kept.
            foreach (ZaoJia_GC_Zhys item in zaojia_property.dwgc_data.gZhys.gDicFbfx)
            {
                item.Parent = null;
                item.Children.Clear();
            }

            // The rebuild is delegated to Dwgc_Data.ResetChildAndParent with 0 as its first
            // argument, the same call the other two Chuli methods make.
            Dwgc_Data.ResetChildAndParent(0, zaojia_property.dwgc_data.gZhys.gDicFbfx);
        }
        /// <summary>
        /// 初始化造价文件相关项目的ParentAndChildren
        /// </summary>
        /// <param name="zaojia_property"></param>
        public static void ChuliParentAndChildrenZhys(ZaoJia_Property zaojia_property)
        {
            // Union merges the three collections and drops repeated references, so an item held in
            // more than one of them is cleared once; the rebuild below still runs separately on
            // each collection.
            var resultall = zaojia_property.dwgc_data.gZhys.gDicFbfx.Union(zaojia_property.dwgc_data.gZhys.gDicZjCsxm).Union(zaojia_property.dwgc_data.gZhys.gDicDjCsxm);
            foreach (ZaoJia_GC_Zhys item in resultall)
            {
                item.Parent = null;
                item.Children.Clear();
            }
            // Order matters: all three lists are cleared before any is rebuilt, so clearing a
            // later list can never undo links already built for an earlier one.
            Dwgc_Data.ResetChildAndParent(0, zaojia_property.dwgc_data.gZhys.gDicFbfx);
            Dwgc_Data.ResetChildAndParent(0, zaojia_property.dwgc_data.gZhys.gDicZjCsxm);
            Dwgc_Data.ResetChildAndParent(0, zaojia_property.dwgc_data.gZhys.gDicDjCsxm);
        }
        /// <summary>
        /// 初始化造价文件相关项目的ParentAndChildren
        /// </summary>
        /// <param name="ListZhys"></param>
        public static void ChuliParentAndChildren(ObservableCollection<ZaoJia_GC_Zhys> ListZhys)
        {
            // Same clear-then-rebuild pattern, applied to any list of line items the caller passes
            // rather than to the three dwgc_data collections.
            foreach (ZaoJia_GC_Zhys item in ListZhys)
            {
                item.Parent = null;
                item.Children.Clear();
            }
            Dwgc_Data.ResetChildAndParent(0, ListZhys);
        }

        /// <summary>
        /// 处理P_Children和p_Parent
        /// </summary>
        /// <param name="_ListDwgc">项目绑定列</param>
        public static void ResetChildAndParent(ObservableCollection<ZaoJia_Property> _ListDwgc)
        {

            // Builds a tree of up to three levels from a flat list and depends on its order: each
            // Lb 2 item goes under the last Lb 1 seen, and each Lb 3 item goes under the last Lb 2
            // seen since that Lb 1, or under the Lb 1 itself when there is none. For the Lb
            // sequence 1,2,3,3,1,3, the first two Lb 3 items go under the Lb 2 and the last goes
            // straight under the second Lb 1. Items with any other Lb, or that come before any
            // possible parent, stay as roots.
            ZaoJia_Property prop_gc = null;
            ZaoJia_Property prop_dw = null;
            ZaoJia_Property prop_fb = null;
            // Every item is cleared first because Items is only appended to below; without this, a
            // second call would add each child twice.
            foreach (ZaoJia_Property item in _ListDwgc)
            {
                item.Parent = null;
                item.Items.Clear();
            }

            foreach (ZaoJia_Property item in _ListDwgc)
            {
                if (item.Lb == 1)
                {
                    // A new Lb 1 item starts a new branch, so the remembered Lb 2 is dropped;
                    // otherwise a later Lb 3 could attach to an Lb 2 from the previous branch.
                    prop_gc = item;
                    prop_dw = null;
                    prop_fb = null;
                }
                if (item.Lb == 2)
                {
                    prop_dw = item;
                    prop_fb = null;
                    // An Lb 2 item that comes before any Lb 1 gets no parent, but it still becomes
                    // the parent for the Lb 3 items that follow it.
                    if (prop_gc != null)
                    {
                        item.Parent = prop_gc;
                        prop_gc.Items.Add(item);
                    }
                }
                if (item.Lb == 3)
                {
                    prop_fb = item;
                    // The nearest Lb 2 takes precedence; the Lb 1 is used only when no Lb 2 has
                    // been seen since it.
                    if (prop_dw != null)
                    {
                        item.Parent = prop_dw;
                        prop_dw.Items.Add(item);
                    }
                    else if (prop_gc != null)
                    {
                        item.Parent = prop_gc;
                        prop_gc.Items.Add(item);
                    }
                }
            }

        }

        /// <summary>
        /// 处理定额的孩子和兄弟的关系
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="zaojia_property"></param>
        /// <param name="zhys"></param>
        public static void ChuliDezc(XmProject_Data xmpro, ZaoJia_Property zaojia_property, ZaoJia_GC_Zhys zhys)
        {
            // Wraps the single item in a list so that the one-item and many-item calls share the
            // same code.
            List<ZaoJia_GC_Zhys> ListZhys = new List<ZaoJia_GC_Zhys>();
            ListZhys.Add(zhys);
            ChuliDezc(xmpro, zaojia_property, ListZhys);
        }
        /// <summary>
        /// 处理定额的孩子和兄弟的关系
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="zaojia_property"></param>
        /// <param name="ListZhys"></param>
        public static void ChuliDezc(XmProject_Data xmpro, ZaoJia_Property zaojia_property, List<ZaoJia_GC_Zhys> ListZhys)
        {
            // Links must be rebuilt before summarizing, because SummarizeRcjHz selects rows by
            // PbParent, Children and PbParent.PbParent, and this call sets them.
            InitialDezcParentAndChildren(zaojia_property, ListZhys);

            List<int> ListYsid = new List<int>();
            ListYsid = ListZhys.Select(h => h.Ysid).ToList();

            // Only Dezc rows whose Ysid matches one of the given items are summarized. With an
            // empty ListZhys nothing matches and SummarizeRcjHz gets an empty list. InitialDezcYgz
            // is passed as true, so these rows' prices are initialized before any summary row
            // copies them.
            List<ZaoJia_GC_Dezc> ListDezc = zaojia_property.dwgc_data.gZhys.gDicDezc.Where(h => ListYsid.Contains(h.Ysid)).ToList();

            List<ZaoJia_GC_Dezc> listdezc = ListDezc.ToList();
            GcDataArrange.SummarizeRcjHz(xmpro, zaojia_property, listdezc, true);
        }
        /// <summary>
        /// 初始化定额得相关关系
        /// </summary>
        /// <param name="ListZhys"></param>
        public static void InitialDezcParentAndChildren(ZaoJia_Property zaojia_property, List<ZaoJia_GC_Zhys> ListZhys)
        {
            // Rebuilds, for the given line items only, the Dezc structure the rest of this class
            // reads: each item's ListRcj, each row's DeParent, the pb link pair Children/PbParent,
            // and the Forward/Next chains. Rows are matched to items by Ysid, and rows belonging
            // to other items are not touched.
            List<int> ListYsid = new List<int>();
            ListYsid = ListZhys.Select(h => h.Ysid).ToList();

            List<ZaoJia_GC_Dezc> ListDezc = zaojia_property.dwgc_data.gZhys.gDicDezc.Where(h => ListYsid.Contains(h.Ysid)).ToList();

            // ListRcj is emptied because AddRange below appends to it; without this, a second call
            // would leave duplicates.
            foreach (ZaoJia_GC_Zhys item in ListZhys)
            {
                item.ListRcj.Clear();
            }

            // All five links are reset so that a row whose pb parent is gone does not keep an old
            // link. Children holds a single row here, not a collection.
            foreach (ZaoJia_GC_Dezc item in ListDezc)
            {
                item.DeParent = null;
                item.PbParent = null;
                item.Children = null;
                item.Next = null;
                item.Forward = null;
            }

            // Groups the rows by Ysid and joins the groups to the items by Ysid, giving each item
            // the list of its own rows. An item with no rows produces no join result and keeps an
            // empty ListRcj.
            var query = (from dezc in ListDezc
                         group dezc by new { dezc.Ysid } into g
                         select new { key = g.Key, listdercj = g.ToList() }).ToList();

            var jieguo = (from c1 in query
                          join c2 in ListZhys on new { c1.key.Ysid } equals new { c2.Ysid }
                          select new { c1.listdercj, c2 }).ToList();

            if (jieguo.Any())
            {
                foreach (var item in jieguo)
                {
                    item.c2.ListRcj.AddRange(item.listdercj);
                    // DeParent is set on every row in ListRcj after the add. Because ListRcj was
                    // cleared above, these are exactly the rows just added.
                    foreach (var EntityRcj in item.c2.ListRcj)
                    {
                        EntityRcj.DeParent = item.c2;
                    }
                }
            }

            // A row with RcjID_pb greater than zero points at the row of the same Ysid whose RcjID
            // equals that value, and the join finds the pair; the row pointed at becomes the pb
            // parent. Children holds one row, so when several rows point at the same parent, its
            // Children ends as the last pair visited, while each pointing row still gets its
            // PbParent.
            var queryPbCopy = ListDezc.Where(h => h.RcjID_pb > 0);
            var jieguoPbCopy = (from c1 in ListDezc
                                join c2 in queryPbCopy
                                  on new { c1.Ysid, Id = c1.RcjID } equals new { c2.Ysid, Id = c2.RcjID_pb }
                                select new { c1, c2 }).ToList();

            if (jieguoPbCopy.Any())
            {
                foreach (var item in jieguoPbCopy)
                {
                    item.c1.Children = item.c2;
                    item.c2.PbParent = item.c1;
                }
            }

            // prop holds the previous row while a chain is built and is reset to null after each
            // chain, so no chain continues across items or from the top-level rows into the pb
            // rows.
            ZaoJia_GC_Dezc prop = null;
            foreach (ZaoJia_GC_Zhys item in ListZhys)
            {
                if (item.ListRcj.Any())
                {
                    // First chain: rows without a pb parent, linked by Forward/Next in ListRcj
                    // order. For rows A, B, C this gives A.Forward null, A.Next B, B.Forward A,
                    // B.Next C, C.Forward B, and C.Next stays null from the reset above.
                    List<ZaoJia_GC_Dezc> query1 = item.ListRcj.Where(h => h.PbParent == null).ToList();
                    foreach (ZaoJia_GC_Dezc prop1 in query1)
                    {
                        prop1.Forward = prop;
                        if (prop != null)
                        {
                            prop.Next = prop1;
                        }
                        prop = prop1;
                    }
                    prop = null;

                    // For each row that has a pb child, its pb children are chained among
                    // themselves in ListRcj order, separately from the top-level chain. ListPb is
                    // a deferred query enumerated twice; both passes see the same rows because
                    // only Forward and Next change, not PbParent.
                    List<ZaoJia_GC_Dezc> query2 = item.ListRcj.Where(h => h.Children != null).ToList();
                    foreach (ZaoJia_GC_Dezc itemtemp in query2)
                    {
                        var ListPb = item.ListRcj.Where(h => h.PbParent == itemtemp);
                        foreach (var itempb in ListPb)
                        {
                            // Links are cleared before relinking so that the first pb child ends
                            // with Forward null and the last with Next null.
                            itempb.Forward = null;
                            itempb.Next = null;
                        }
                        foreach (var itempb in ListPb)
                        {
                            itempb.Forward = prop;
                            if (prop != null)
                            {
                                prop.Next = itempb;
                            }
                            prop = itempb;
                        }
                        prop = null;
                    }
                    prop = null;
                }
            }

        }

        /// <summary>
        /// 处理分部分项
        /// </summary>
        /// <param name="zaojia_property"></param>
        /// <param name="ListZhys"></param>
        public static void ChuliFbfxData(ZaoJia_Property zaojia_property, List<ZaoJia_GC_Zhys> ListZhys)
        {
            // Refills each given item's QdRcj with the gDicQdRcj rows of the same Ysid. The
            // grouping runs over the whole of gDicQdRcj, and the join keeps only groups whose Ysid
            // belongs to a given item; an item with no matching rows ends with an empty QdRcj.
            List<int> ListYsid = new List<int>();
            ListYsid = ListZhys.Select(h => h.Ysid).ToList();
            foreach (ZaoJia_GC_Zhys item in ListZhys)
            {
                // Emptied first because AddRange below appends.
                item.QdRcj.Clear();
            }
            var query = (from qdrcj in zaojia_property.dwgc_data.gZhys.gDicQdRcj
                         group qdrcj by new { qdrcj.Ysid } into g
                         select new { key = g.Key, listqdrcj = g.ToList() }).ToList();

            var jieguo = (from c1 in query
                          join c2 in ListZhys on new { c1.key.Ysid } equals new { c2.Ysid }
                          select new { c1.listqdrcj, c2 }).ToList();

            if (jieguo.Any())
            {
                foreach (var item in jieguo)
                {
                    item.c2.QdRcj.AddRange(item.listqdrcj);
                }
            }
        }
        /// <summary>
        /// 将定额的值就汇总到人材机汇总中
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="listDezc"></param>
        public static void SummarizeRcjHz(XmProject_Data xmpro, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listDezc, bool InitialDezcYgz = true)
        {
            // Adds ZaoJia_GC_RcjHz rows for the resources in listDezc that have no matching
            // summary row yet; existing rows are only looked up here, never changed. Rows whose
            // unit is a half-width or full-width percent sign are always skipped. When
            // InitialDezcYgz is true, InitialYgzDj runs first, so Dezc prices are set before any
            // new summary row copies them.
            if (InitialDezcYgz)
            {
                InitialYgzDj(xmpro, dwgc, listDezc);//初始化定额预估单价
            }

            //人材机
            var dezc_child_source1 = from dezc in listDezc
                                     where dezc.RcjLb == 1 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent == null && dezc.Children == null
                                     group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj, dezc.Dj_Tb } into g
                                     select new { result = g };
            // RcjLb 1 rows that are neither a pb parent nor a pb child are grouped by Bh, Mc, Dw,
            // Dej, Xxj and Dj_Tb. One summary row is added per group unless a row with the same
            // Bh, Mc, Dw, Dej and RcjLb 1 already exists. The lookup ignores Xxj and Dj_Tb, so
            // when two groups differ only in those fields, the group met first supplies Xxj and
            // TbDj, and the later group finds the row just added.
            foreach (var item in dezc_child_source1)
            {
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == item.result.Key.Bh && h.Mc == item.result.Key.Mc && h.Dw == item.result.Key.Dw && h.Dej == item.result.Key.Dej && h.RcjLb == 1);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz entity = new ZaoJia_GC_RcjHz
                    {
                        Bh = item.result.Key.Bh,
                        Mc = item.result.Key.Mc,
                        Dw = item.result.Key.Dw,
                        Dej = item.result.Key.Dej,
                        Xxj = item.result.Key.Xxj,
                        TbDj = item.result.Key.Dj_Tb,
                        RcjLb = 1
                    };
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(entity);
                }
            }

            // The condition reduces to !IsChaiFen && (PbParent != null || Children != null):
            // non-split RcjLb 1 rows that are pb children or pb parents. These rows are not
            // grouped; each is looked up with the same five-field key, and a row is added from its
            // own values when none exists.
            var dezc_child = listDezc.Where(dezc => dezc.RcjLb == 1 && dezc.Dw != "%" && dezc.Dw != "％" && (!(dezc.PbParent == null || dezc.IsChaiFen) || ((dezc.PbParent == null && dezc.Children != null && !dezc.IsChaiFen))));
            foreach (var result in dezc_child)
            {
                ZaoJia_GC_RcjHz entity = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == result.Bh && h.Mc == result.Mc && h.Dw == result.Dw && h.Dej == result.Dej && h.RcjLb == 1);
                if (entity == null)
                {
                    entity = new ZaoJia_GC_RcjHz
                    {
                        Bh = result.Bh,
                        Mc = result.Mc,
                        Dw = result.Dw,
                        Dej = result.Dej,
                        Xxj = result.Xxj,
                        TbDj = result.Dj_Tb,
                        RcjLb = result.RcjLb
                    };
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(entity);
                }
            }
            //材料
            var dezc_child_source2 = from dezc in listDezc
                                     where dezc.RcjLb == 2 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent == null && dezc.Children == null
                                     group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Hsdj, dezc.Sjfl, dezc.Csdj, dezc.Dj_Tb, dezc.RcjLbMx } into g
                                     select new { result = g };
            foreach (var item in dezc_child_source2)
            {
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == item.result.Key.Bh && h.Mc == item.result.Key.Mc && h.Dw == item.result.Key.Dw && h.Dej == item.result.Key.Dej && h.RcjLbMx == item.result.Key.RcjLbMx && h.RcjLb == 2);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz entity = new ZaoJia_GC_RcjHz
                    {
                        Bh = item.result.Key.Bh,
                        Mc = item.result.Key.Mc,
                        Dw = item.result.Key.Dw,
                        Dej = item.result.Key.Dej,
                        Hsdj = item.result.Key.Hsdj,
                        Sjfl = item.result.Key.Sjfl,
                        Csdj = item.result.Key.Csdj,
                        TbDj = item.result.Key.Dj_Tb,
                        RcjLb = 2,
                        RcjLbMx = item.result.Key.RcjLbMx,
                        IsZycl = true
                    };
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(entity);
                }
            }

            // Same reduced condition as for RcjLb 1: non-split rows that are pb children or pb
            // parents.
            var dezc_child2 = listDezc.Where(dezc => dezc.RcjLb == 2 && dezc.Dw != "%" && dezc.Dw != "％" && (!(dezc.PbParent == null || dezc.IsChaiFen) || ((dezc.PbParent == null && dezc.Children != null && !dezc.IsChaiFen))));
            foreach (var result in dezc_child2)
            {
                ZaoJia_GC_RcjHz entity = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == result.Bh && h.Mc == result.Mc && h.Dw == result.Dw && h.Dej == result.Dej && h.RcjLbMx == result.RcjLbMx && h.RcjLb == 2);
                if (entity == null)
                {
                    entity = new ZaoJia_GC_RcjHz
                    {
                        Bh = result.Bh,
                        Mc = result.Mc,
                        Dw = result.Dw,
                        Dej = result.Dej,
                        Hsdj = result.Hsdj,
                        Sjfl = result.Sjfl,
                        Csdj = result.Csdj,
                        TbDj = result.Dj_Tb,
                        RcjLb = result.RcjLb,
                        RcjLbMx = result.RcjLbMx,
                        IsZycl = true
                    };
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(entity);
                }
            }
            //施工机械
            var dezc_child_source3 = from dezc in listDezc
                                     where dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent == null && dezc.IsChaiFen
                                     group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Hsdj, dezc.Sjfl, dezc.Csdj, dezc.Dj_Tb, dezc.IsChaiFen } into g
                                     select new { result = g };
            foreach (var item in dezc_child_source3)
            {
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == item.result.Key.Bh && h.Mc == item.result.Key.Mc && h.Dw == item.result.Key.Dw && h.Dej == item.result.Key.Dej && h.IsChaiFen == item.result.Key.IsChaiFen && h.RcjLb == 3 && h.RcjLbMx == 0);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz entity = new ZaoJia_GC_RcjHz
                    {
                        Bh = item.result.Key.Bh,
                        Mc = item.result.Key.Mc,
                        Dw = item.result.Key.Dw,
                        Dej = item.result.Key.Dej,
                        Hsdj = item.result.Key.Hsdj,
                        Sjfl = item.result.Key.Sjfl,
                        Csdj = item.result.Key.Csdj,
                        TbDj = item.result.Key.Dj_Tb,
                        IsChaiFen = item.result.Key.IsChaiFen,
                        RcjLb = 3,
                        RcjLbMx = 0
                    };
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(entity);
                }
            }
            //施工机械
            var dezc_child_source4 = from dezc in listDezc
                                     where dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent == null && !dezc.IsChaiFen
                                     group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Hsdj, dezc.Sjfl, dezc.Csdj, dezc.Dj_Tb, dezc.IsChaiFen } into g
                                     select new { result = g };
            foreach (var item in dezc_child_source4)
            {
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == item.result.Key.Bh && h.Mc == item.result.Key.Mc && h.Dw == item.result.Key.Dw && h.Dej == item.result.Key.Dej && h.IsChaiFen == item.result.Key.IsChaiFen && h.RcjLb == 3 && h.RcjLbMx == 0);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz entity = new ZaoJia_GC_RcjHz
                    {
                        Bh = item.result.Key.Bh,
                        Mc = item.result.Key.Mc,
                        Dw = item.result.Key.Dw,
                        Dej = item.result.Key.Dej,
                        Hsdj = item.result.Key.Hsdj,
                        Sjfl = item.result.Key.Sjfl,
                        Csdj = item.result.Key.Csdj,
                        TbDj = item.result.Key.Dj_Tb,
                        IsChaiFen = item.result.Key.IsChaiFen,
                        RcjLb = 3,
                        RcjLbMx = 0
                    };
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(entity);
                }
            }
            //施工机械

            var dezc_child_source5 = from dezc in listDezc.Where(dezc => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent != null && dezc.IsChaiFen)
                                     select dezc;
            foreach (var result in dezc_child_source5)
            {
                ZaoJia_GC_RcjHz entity = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == result.Bh && h.Mc == result.Mc && h.Dw == result.Dw && h.Dej == result.Dej && h.IsChaiFen == result.IsChaiFen && h.RcjLb == 3 && h.RcjLbMx == 0);
                if (entity == null)
                {
                    entity = new ZaoJia_GC_RcjHz
                    {
                        Bh = result.Bh,
                        Mc = result.Mc,
                        Dw = result.Dw,
                        Dej = result.Dej,
                        Hsdj = result.Hsdj,
                        Sjfl = result.Sjfl,
                        Csdj = result.Csdj,
                        TbDj = result.Dj_Tb,
                        IsChaiFen = result.IsChaiFen,
                        RcjLb = result.RcjLb,
                        RcjLbMx = result.RcjLbMx
                    };
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(entity);
                }
            }
            //施工机械

            var dezc_child_source6 = from dezc in listDezc.Where(dezc => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent != null && !dezc.IsChaiFen)
                                     select dezc;
            foreach (var result in dezc_child_source6)
            {
                ZaoJia_GC_RcjHz entity = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == result.Bh && h.Mc == result.Mc && h.Dw == result.Dw && h.Dej == result.Dej && h.IsChaiFen == result.IsChaiFen && h.RcjLb == 3 && h.RcjLbMx == 0);
                if (entity == null)
                {
                    entity = new ZaoJia_GC_RcjHz
                    {
                        Bh = result.Bh,
                        Mc = result.Mc,
                        Dw = result.Dw,
                        Dej = result.Dej,
                        Hsdj = result.Hsdj,
                        Sjfl = result.Sjfl,
                        Csdj = result.Csdj,
                        TbDj = result.Dj_Tb,
                        RcjLb = result.RcjLb,
                        RcjLbMx = result.RcjLbMx,
                        IsChaiFen = result.IsChaiFen
                    };
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(entity);
                }
            }
            //施工机械(附件)
            var dezc_child_source7 = from dezc in listDezc
                                     where dezc.RcjLb == 3 && dezc.RcjLbMx != 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent != null && dezc.PbParent.PbParent == null && dezc.PbParent.IsChaiFen
                                     group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Hsdj, dezc.Sjfl, dezc.Csdj, dezc.Dj_Tb, dezc.RcjLbMx } into g
                                     select new { result = g };
            foreach (var item in dezc_child_source7)
            {
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == item.result.Key.Bh && h.Mc == item.result.Key.Mc && h.Dw == item.result.Key.Dw && h.Dej == item.result.Key.Dej && h.RcjLbMx == item.result.Key.RcjLbMx && h.RcjLb == 3);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz entity = new ZaoJia_GC_RcjHz
                    {
                        Bh = item.result.Key.Bh,
                        Mc = item.result.Key.Mc,
                        Dw = item.result.Key.Dw,
                        Dej = item.result.Key.Dej,
                        Hsdj = item.result.Key.Hsdj,
                        Sjfl = item.result.Key.Sjfl,
                        Csdj = item.result.Key.Csdj,
                        TbDj = item.result.Key.Dj_Tb,
                        IsChaiFen = false,
                        RcjLb = 3,
                        RcjLbMx = item.result.Key.RcjLbMx
                    };
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(entity);
                }
            }
            //施工机械(附件)

            var dezc_child_source8 = from dezc in listDezc.Where(dezc => dezc.RcjLb == 3 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.RcjLbMx != 0 && dezc.PbParent != null && dezc.PbParent.PbParent != null && dezc.PbParent.PbParent.PbParent == null)
                                     select dezc;
            foreach (var result in dezc_child_source8)
            {
                ZaoJia_GC_RcjHz entity = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == result.Bh && h.Mc == result.Mc && h.Dw == result.Dw && h.Dej == result.Dej && h.RcjLbMx == result.RcjLbMx && h.RcjLb == 3);
                if (entity == null)
                {
                    entity = new ZaoJia_GC_RcjHz
                    {
                        Bh = result.Bh,
                        Mc = result.Mc,
                        Dw = result.Dw,
                        Dej = result.Dej,
                        Hsdj = result.Hsdj,
                        Sjfl = result.Sjfl,
                        Csdj = result.Csdj,
                        TbDj = result.Dj_Tb,
                        IsChaiFen = false,
                        RcjLb = result.RcjLb,
                        RcjLbMx = result.RcjLbMx
                    };
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(entity);
                }
            }
        }
        /// <summary>
        /// 初始化定额实际费率问题，要不然后面可能会使用到没有初始化该值，导致软件后续出现问题
        /// </summary>
        /// <param name="listDezc"></param>
        public static void InitialYgzDj(XmProject_Data xmpro, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listDezc)
        {
            // Fills in missing prices on Dezc rows before they are summarized. Rows with Hsdj zero
            // that already match a summary row on Bh, Mc, Dw, Dej, RcjLb and RcjLbMx are removed
            // first by Except, so neither loop below touches them. Except also drops repeated
            // references in listDezc.
            var querydezcxxj = from dezc in listDezc
                               join r in dwgc.dwgc_data.gGchz.gDicRcjHz
                               on new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.RcjLb, dezc.RcjLbMx } equals new { r.Bh, r.Mc, r.Dw, r.Dej, r.RcjLb, r.RcjLbMx }
                               select new { c1 = dezc, c2 = r };
            var queryNext = querydezcxxj.Where(a => a.c1.Hsdj == decimal.Zero).ToList();
            var ListDezcNext = queryNext.Select(h => h.c1).ToList();
            List<ZaoJia_GC_Dezc> ListForDezc = listDezc.ToList();
            ListForDezc = ListForDezc.Except(ListDezcNext).ToList();
            // Only rows still at Hsdj zero are filled, and split rows with PbLb 3 are left alone.
            // Three paths follow: RcjLb 1, rows with no Sjfl yet, and rows that already have an
            // Sjfl.
            foreach (var dezc in ListForDezc.Where(h => h.Hsdj == decimal.Zero && (h.PbLb != 3 || !h.IsChaiFen)))
            {
                if (dezc.RcjLb == 1)
                {
                    // For RcjLb 1 with no Xxj, Dej becomes Hsdj, and mode 1 copies it to Csdj and
                    // Xxj and zeroes Sjfl. When Xxj is set, it is copied directly into both
                    // prices.
                    if (dezc.Xxj == decimal.Zero)
                    {
                        dezc.Hsdj = dezc.Dej;
                        UpdateOneDezcYgzdj(xmpro, dwgc, dezc, 1);
                    }
                    else
                    {
                        dezc.Csdj = dezc.Xxj;
                        dezc.Hsdj = dezc.Xxj;
                        dezc.Sjfl = decimal.Zero;
                    }
                }
                else if (dezc.Sjfl == decimal.Zero)
                {
                    // Sjfl is set first from the YGZSLTZ table, because the conversions called
                    // next compute with it. With no Xxj, Dej is taken as Xxj and mode 0 uses JSFF
                    // to decide whether Xxj is Csdj or Hsdj. With Xxj set, Xxj is treated as Hsdj
                    // and mode 1 derives Csdj.
                    InitialYgzDezcSjfl(xmpro, dezc);
                    if (dezc.Xxj == decimal.Zero)
                    {
                        dezc.Xxj = dezc.Dej;
                        UpdateOneDezcYgzdj(xmpro, dwgc, dezc, 0);
                    }
                    else
                    {
                        dezc.Hsdj = dezc.Xxj;
                        UpdateOneDezcYgzdj(xmpro, dwgc, dezc, 1);
                    }
                }
                else
                {
                    // When Sjfl is already set and there is no Xxj, the same mode 0 path applies.
                    // Otherwise Xxj is read as Csdj when JSFF matches 增值税一般计税, and mode 2 derives
                    // Hsdj; in any other case it is read as Hsdj, and mode 1 derives Csdj.
                    if (dezc.Xxj == decimal.Zero)
                    {
                        dezc.Xxj = dezc.Dej;
                        UpdateOneDezcYgzdj(xmpro, dwgc, dezc, 0);
                    }
                    else
                    {
                        if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
                        {
                            //加上税
                            dezc.Csdj = dezc.Xxj;
                            UpdateOneDezcYgzdj(xmpro, dwgc, dezc, 2);

                        }
                        else
                        {
                            //减去税
                            dezc.Hsdj = dezc.Xxj;
                            UpdateOneDezcYgzdj(xmpro, dwgc, dezc, 1);
                        }
                    }
                }
            }

            // Rows with a nonzero Sjfl whose Hsdj equals Csdj get Csdj recomputed from Hsdj by
            // mode 1. Split rows are skipped, and this pass also sees the rows the first loop just
            // filled.
            foreach (var dezc in ListForDezc.Where(h => h.Sjfl != decimal.Zero && h.Hsdj == h.Csdj && h.Hsdj != decimal.Zero && !h.IsChaiFen))
            {
                UpdateOneDezcYgzdj(xmpro, dwgc, dezc, 1);
            }
        }

        /// <summary>
        /// 将单条定额的值就汇总到人材机汇总中
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="zaojia_property"></param>
        /// <param name="Dezc"></param>
        public static void UpdateRcjHzFromDezc(XmProject_Data xmpro, ZaoJia_Property zaojia_property, ZaoJia_GC_Dezc Dezc)
        {
            // Single-row form; it always initializes prices first.
            List<ZaoJia_GC_Dezc> listDezc = new List<ZaoJia_GC_Dezc>();
            listDezc.Add(Dezc);
            GcDataArrange.SummarizeRcjHz(xmpro,zaojia_property,listDezc,true);
        }
        /// <summary>
        /// 将定额的值就汇总到人材机汇总中
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="zaojia_property"></param>
        /// <param name="listDezc"></param>
        public static void UpdateRcjHzFromDezc(XmProject_Data xmpro, ZaoJia_Property  zaojia_property, List<ZaoJia_GC_Dezc> listDezc, bool InitialDezcYgz = true)
        {
            // Passing InitialDezcYgz as false skips InitialYgzDj, for callers whose Dezc prices
            // are already set.
            GcDataArrange.SummarizeRcjHz(xmpro, zaojia_property, listDezc, InitialDezcYgz);

        }
        /// <summary>
        /// 将单条定额人材机的值，汇总到人材机汇总中
        /// </summary>
        /// <param name="zaojia_property"></param>
        /// <param name="Dezc"></param>
        /// <param name="cmd"></param>
        public static void UpdateRcjHzXxjFromDezc(ZaoJia_Property zaojia_property, ZaoJia_GC_Dezc Dezc, UndoRedoRcjHz cmd)
        {
            // Single-row entry to UpdateRcjXxj. cmd may be null, in which case no undo entry is
            // recorded.
            List<ZaoJia_GC_Dezc> listDezc = new List<ZaoJia_GC_Dezc>();
            listDezc.Add(Dezc);
            UpdateRcjXxj(zaojia_property, listDezc,cmd );
        }

       

        /// <summary>
        /// 更新人材机单价表的信息
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="listDezc"></param>
        /// <param name="cmd"></param>
        private static void UpdateRcjXxj(ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listDezc, UndoRedoRcjHz cmd)
        {
            // Unlike SummarizeRcjHz, this overwrites existing rows. Each Dezc row, except percent
            // units and RcjLbMx 12, is matched on Bh, Mc, Dw, Dej, RcjLbMx, IsChaiFen and RcjLb,
            // the same key IsExistRcjHz uses. A missing row is added with all four prices copied;
            // an existing row takes Xxj, Csdj, Hsdj and Sjfl from the Dezc row. Both paths set
            // EditFlag to 1.
            foreach (var item in listDezc.Where(h => h.Dw != "%" && h.Dw != "％" && h.RcjLbMx != 12))
            {
                ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == item.Bh && h.Mc == item.Mc && h.Dw == item.Dw && h.Dej == item.Dej && h.RcjLbMx == item.RcjLbMx && h.IsChaiFen == item.IsChaiFen && h.RcjLb == item.RcjLb);
                if (rcjhz == null)
                {
                    ZaoJia_GC_RcjHz rcj = new ZaoJia_GC_RcjHz();
                    rcj.Bh = item.Bh;
                    rcj.Mc = item.Mc;
                    rcj.Dw = item.Dw;
                    rcj.Dej = item.Dej;
                    rcj.Xxj = item.Xxj;
                    rcj.Csdj = item.Csdj;
                    rcj.Hsdj = item.Hsdj;
                    rcj.Sjfl = item.Sjfl;
                    rcj.IsChaiFen = item.IsChaiFen;
                    rcj.RcjLb = item.RcjLb;
                    rcj.RcjLbMx = item.RcjLbMx;
                    if(rcj.RcjLb == 2) rcj.IsZycl = true;
                    rcj.EditFlag = 1;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(rcj);
                }
                else
                {
                    // The undo entry is added before the fields named in ListZd are assigned. Keep
                    // that order, and keep ListZd in step with the assignments below when fields
                    // are added.
                    if (cmd != null)
                    {
                        List<string> ListZd = new List<string>();
                        ListZd.Add("Xxj");
                        ListZd.Add("Csdj");
                        ListZd.Add("Hsdj");
                        ListZd.Add("Sjfl");
                        cmd.AddData(ObjType.RcjHz, rcjhz, false, ListZd, Operate.Change, NeedCal.ParentAndChild);
                    }
                    rcjhz.Xxj = item.Xxj;
                    rcjhz.Csdj = item.Csdj;
                    rcjhz.Hsdj = item.Hsdj;
                    rcjhz.Sjfl = item.Sjfl;                    
                    rcjhz.EditFlag =1;
                }
            }
        }
        /// <summary>
        /// 获取定额的人材机的前缀
        /// </summary>
        /// <param name="StrZyBJ"></param>
        /// <returns></returns>
        public static string GetDekIDByZybj(string StrZyBJ)
        {
            // Returns the DekId of the first DeList entry whose Zybj matches, or an empty string
            // when none does. The other DeList lookups below follow the same first-match,
            // empty-on-miss rule.
            DeList entity = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.Zybj == StrZyBJ);
            if (entity != null)
            {
                return entity.DekId;
            }
            return "";
        }
        /// <summary>
        /// 获取定额的描述
        /// </summary>
        /// <param name="StrDekID"></param>
        /// <returns></returns>
        public static string GetDekMcByDekID(string StrDekID)
        {
            DeList entity = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekId == StrDekID);
            if (entity != null)
            {
                return entity.DekMc;
            }
            return "";
        }
        /// <summary>
        /// 获取choice选择框的人材机手册
        /// </summary>
        /// <param name="StrZyTz"></param>
        /// <returns></returns>
        public static string GetDekIDbyBm(string StrZyTz)
        {
            // Maps a two-digit code to a fixed Tzz value and returns the DekId of the first DeList
            // entry with that Tzz. Codes 02 and 05 share a value, and any code not listed returns
            // an empty string at once without searching.
            string StrTzz = string.Empty;
            switch (StrZyTz)
            {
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
                case "08":
                    StrTzz = "13GD";
                    break;
                case "10":
                    StrTzz = "18GL";
                    break;
                default:
                    break;
            }
            if (StrTzz == "") return "";
            DeList entity = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.Tzz == StrTzz);
            if (entity != null)
            {
                return entity.DekId;
            }
            return "";
        }
        /// <summary>
        /// 获取专业
        /// </summary>
        /// <param name="StrZyTz"></param>
        /// <returns></returns>
        public static string GetZyByBm(string StrZyTz)
        {
            // Maps the same codes as GetDekIDbyBm to a name instead; 02 and 05 give the same name,
            // and an unlisted code gives an empty string.
            string str = string.Empty;
            switch (StrZyTz)
            {
                case "01":
                    str = "土建";
                    break;
                case "02":
                    str = "园林";
                    break;
                case "03":
                    str = "安装";
                    break;
                case "04":
                    str = "市政";
                    break;
                case "05":
                    str = "园林";
                    break;
                case "08":
                    str = "轨道";
                    break;
                case "10":
                    str = "管廊";
                    break;
                default:
                    break;
            }
            return str;
        }
        /// <summary>
        /// 获取人材机手册
        /// </summary>
        /// <param name="strdemc"></param>
        /// <returns></returns>
        public static string GetDekIDbyMc(string strdemc)
        {
            DeList entity = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekMc == strdemc);
            if (entity != null)
            {
                return entity.DekId;
            }
            return "";
        }
        /// <summary>
        /// 获取choice选择框的人材机手册
        /// </summary>
        /// <param name="strZy"></param>
        /// <returns></returns>
        public static string GetDekIDbyZy(string strZy)
        {
            // Maps a name to a Zybj value, with some names sharing one value, then searches DeList
            // by Zybj. Unlike GetDekIDbyBm, there is no early return for an unlisted name; the
            // search runs with the variable's initial value.
            string StrZyBJ = "";
            switch (strZy)
            {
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
                case "管廊土建":
                    StrZyBJ = "18管廊";
                    break;
                case "管廊安装":
                    StrZyBJ = "18管廊";
                    break;

            }
            DeList entity = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.Zybj == StrZyBJ);
            if (entity != null)
            {
                return entity.DekId;
            }
            return "";
        }
        /// <summary>
        /// 获取定额的ZYBJ
        /// </summary>
        /// <param name="strDekID"></param>
        /// <returns></returns>
        public static string GetZyBjByDekID(string strDekID)
        {
            DeList entity = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekId == strDekID);
            if (entity != null)
            {
                return entity.Zybj;
            }
            return "";
        }
        /// <summary>
        /// 获取定额库是否已下载
        /// </summary>
        /// <param name="strDekId"></param>
        /// <returns></returns>
        public static bool IsDeFileExist(string strDekId)
        {
            // Returns the matching entry's Isxz; an unknown DekId gives false rather than an
            // error.
            DeList entity = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(h => h.DekId == strDekId);
            if (entity != null)
            {
                return entity.Isxz;
            }
            return false;
        }
        /// <summary>
        /// 处理P_Children和p_Parent
        /// </summary>
        /// <param name="_ListGcljss">流程跟下属关系的ListGcljss</param>
        public static void ResetChildAndParent(ObservableCollection<ZaoJia_GC_Gcljss> _ListGcljss)
        {

            // Same level-building rule as the ZaoJia_Property overload above, but keyed on Cch and
            // filling Children; Cch 1, 2 and 3 take the roles of Lb 1, 2 and 3, and list order
            // decides the parents in the same way.
            ZaoJia_GC_Gcljss prop_gc = null;
            ZaoJia_GC_Gcljss prop_dw = null;
            ZaoJia_GC_Gcljss prop_fb = null;
            foreach (ZaoJia_GC_Gcljss item in _ListGcljss)
            {
                item.Parent = null;
                item.Children.Clear();
            }

            foreach (ZaoJia_GC_Gcljss item in _ListGcljss)
            {
                if (item.Cch == 1)
                {
                    prop_gc = item;
                    prop_dw = null;
                    prop_fb = null;
                }
                if (item.Cch == 2)
                {
                    prop_dw = item;
                    prop_fb = null;
                    if (prop_gc != null)
                    {
                        item.Parent = prop_gc;
                        prop_gc.Children.Add(item);
                    }
                }
                if (item.Cch == 3)
                {
                    prop_fb = item;
                    if (prop_dw != null)
                    {
                        item.Parent = prop_dw;
                        prop_dw.Children.Add(item);
                    }
                    else if (prop_gc != null)
                    {
                        item.Parent = prop_gc;
                        prop_gc.Children.Add(item);
                    }
                }
            }
        }
        /// <summary>
        /// 判断是否已存在该条人材机
        /// </summary>
        /// <param name="dwgc">单位工程</param>
        /// <param name="Dezc">人材机</param>
        /// <returns>bool</returns>
        public static bool IsExistRcjHz(ZaoJia_Property dwgc, ZaoJia_GC_Dezc Dezc)
        {
            // Uses the seven-field key of UpdateRcjXxj, so a row that differs only in IsChaiFen or
            // RcjLbMx counts as not existing.
            ZaoJia_GC_RcjHz rcjhz = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h => h.Bh == Dezc.Bh && h.Mc == Dezc.Mc && h.Dw == Dezc.Dw && h.Dej == Dezc.Dej && h.RcjLbMx == Dezc.RcjLbMx && h.IsChaiFen == Dezc.IsChaiFen && h.RcjLb == Dezc.RcjLb);

            if (rcjhz != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 转换最主要的差价之更新汇总值
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="rcjhzNew"></param>
        /// <param name="NeedForce"></param>
        public static void TZRcjHzFromRcj(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz rcjhzNew, bool NeedForce, UndoRedoRcjHz cmd = null)
        {

            // rcjhzNew is normalized first: its Xxj becomes Csdj or Hsdj according to JSFF, and
            // the other price is derived, so the values copied below agree with each other. This
            // call also changes rcjhzNew itself.
            InitialOneRcjhzItem(xmpro, dwgc, rcjhzNew);

            // The match uses only Bh, Mc, Dw, Dej and RcjLb, so every row for that resource is
            // updated whatever its RcjLbMx and IsChaiFen. With NeedForce false, existing rows are
            // left as they are and nothing is added.
            var querydezcxxj = from r in dwgc.dwgc_data.gGchz.gDicRcjHz
                               where r.Bh == rcjhzNew.Bh && r.Mc == rcjhzNew.Mc && r.Dw == rcjhzNew.Dw && r.Dej == rcjhzNew.Dej && r.RcjLb == rcjhzNew.RcjLb
                               select r;

            if (querydezcxxj.Any())
            {
                if (NeedForce)
                {
                    foreach (var item in querydezcxxj)
                    {
                        if (cmd != null)
                        {
                            List<string> ListZd = new List<string>();
                            ListZd.Add("Xxj");
                            ListZd.Add("Csdj");
                            ListZd.Add("Hsdj");
                            ListZd.Add("Sjfl");
                            cmd.AddData(ObjType.RcjHz, item, false, ListZd, Operate.Change, NeedCal.ParentAndChild);
                        }
                        item.Xxj = rcjhzNew.Xxj;
                        item.Csdj = rcjhzNew.Csdj;
                        item.Hsdj = rcjhzNew.Hsdj;
                        item.Sjfl = rcjhzNew.Sjfl;
                    }
                }
            }
            else
            {
                // With no match, a new row is added from rcjhzNew. IsChaiFen is not copied, and
                // RcjLb 2 rows get IsZycl true, as elsewhere.
                ZaoJia_GC_RcjHz entity = new ZaoJia_GC_RcjHz
                {
                    Bh = rcjhzNew.Bh,
                    Mc = rcjhzNew.Mc,
                    Dw = rcjhzNew.Dw,
                    Dej = rcjhzNew.Dej,
                    Xxj = rcjhzNew.Xxj,
                    Csdj = rcjhzNew.Csdj,
                    Hsdj = rcjhzNew.Hsdj,
                    Sjfl = rcjhzNew.Sjfl,
                    RcjLb = rcjhzNew.RcjLb,
                    RcjLbMx = rcjhzNew.RcjLbMx
                };
                if (entity.RcjLb == 2) entity.IsZycl = true;
                dwgc.dwgc_data.gGchz.gDicRcjHz.Add(entity);
            }
        }
        /// <summary>
        /// 初始化单个定额实际费率
        /// </summary>
        /// <param name="item"></param>
        public static void InitialYgzDezcSjfl(XmProject_Data xmpro, ZaoJia_GC_Dezc item)
        {
            // Reads YGZSLTZ once and delegates to InitialYgzDezcSjfl_Src, which callers that
            // already hold the setting can call directly.
            string strYGZSLTZ = xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ");
            InitialYgzDezcSjfl_Src(strYGZSLTZ, item);

        }
        /// <summary>
        /// 初始化单个汇总
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="item"></param>
        public static void InitializeRcjHzTaxRate(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz item)
        {
            // Sets Sjfl on a summary row from a fixed table keyed on YGZSLTZ, with 13 and 6 as the
            // defaults when the setting matches none of the three values. RcjLb 2 and RcjLb
            // 3/RcjLbMx 11 rows get the first rate, RcjLb 3/RcjLbMx 0 rows the second, and RcjLb
            // 3/RcjLbMx 12 rows zero. RcjLb 1 and other RcjLbMx values are not touched.
            decimal ZCFeiLv = new decimal(13);
            decimal FLJ_Cl = new decimal(6);
            string strYGZSLTZ = xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ");

            if (strYGZSLTZ == "2019年4月1日后")
            {
                ZCFeiLv = new decimal(13);
                FLJ_Cl = new decimal(9);
            }
            if (strYGZSLTZ == "2018年5月1日后")
            {
                ZCFeiLv = new decimal(16);
                FLJ_Cl = new decimal(12);
            }
            if (strYGZSLTZ == "2018年5月1日前")
            {
                ZCFeiLv = new decimal(17);
                FLJ_Cl = new decimal(12);
            }
            if (item.RcjLb == 2)
            {
                item.Sjfl = ZCFeiLv;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 0)
            {
                item.Sjfl = FLJ_Cl;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 11)
            {
                item.Sjfl = ZCFeiLv;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 12)
            {
                item.Sjfl = decimal.Zero;
            }
            // Checked last so that it overrides the RcjLbMx 11 rate set above: a RcjLbMx 11 row
            // with the unit 工日 ends with Sjfl zero.
            if (item.RcjLb == 3 && item.RcjLbMx == 11 && item.Dw == "工日")
            {
                item.Sjfl = decimal.Zero;
            }
        }
        /// <summary>
        /// 初始化单个定额实际费率
        /// </summary>
        /// <param name="item"></param>
        public static void InitialYgzDezcSjfl_Src(string strYGZSLTZ, ZaoJia_GC_Dezc item)
        {
            // Same table as InitializeRcjHzTaxRate, applied to a Dezc row; a change to one table
            // must also be made to the other if rows and summaries are to agree. For example,
            // under the setting whose pair is 16 and 12, a RcjLb 3/RcjLbMx 0 row gets Sjfl 12.
            decimal ZCFeiLv = new decimal(13);
            decimal FLJ_Cl = new decimal(6);


            if (strYGZSLTZ == "2019年4月1日后")
            {
                ZCFeiLv = new decimal(13);
                FLJ_Cl = new decimal(9);
            }
            if (strYGZSLTZ == "2018年5月1日后")
            {
                ZCFeiLv = new decimal(16);
                FLJ_Cl = new decimal(12);
            }
            if (strYGZSLTZ == "2018年5月1日前")
            {
                ZCFeiLv = new decimal(17);
                FLJ_Cl = new decimal(12);
            }
           
            if (item.RcjLb == 2)
            {
                item.Sjfl = ZCFeiLv;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 0)
            {
                item.Sjfl = FLJ_Cl;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 11)
            {
                item.Sjfl = ZCFeiLv;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 12)
            {
                item.Sjfl = decimal.Zero;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 11 && item.Dw == "工日")
            {
                item.Sjfl = decimal.Zero;
            }
        }
        /// <summary>
        /// 计算人材机含税价或者不含税价(子目修改好后调用）
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="rcjhzitem"></param>
        public static void UpdateRcjXxj(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz rcjhzitem, int intLx = 0)
        {
            // Thin wrapper. intLx defaults to 0, which derives the prices from Xxj according to
            // JSFF.
            UpdateRcjXxj_Two(xmpro, dwgc, rcjhzitem, intLx);
        }
        /// <summary>
        /// 初始化单个人材机汇总
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="rcjhz"></param>
        private static void InitialOneRcjhzItem(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz rcjhz)
        {
            // When JSFF matches 增值税一般计税, Xxj is taken as Csdj and Hsdj is derived by mode 2;
            // otherwise Xxj is taken as Hsdj and Csdj is derived by mode 1. Either way,
            // UpdateRcjXxj_Two then resets Xxj from the price it started from and refreshes XHj,
            // Dwjc and Jchj.
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
            {
                rcjhz.Csdj = rcjhz.Xxj;
                UpdateRcjXxj(xmpro, dwgc, rcjhz, 2);
            }
            else
            {
                rcjhz.Hsdj = rcjhz.Xxj;
                UpdateRcjXxj(xmpro, dwgc, rcjhz, 1);
            }
        }

        /// <summary>
        /// 更新定额的预估单价之间的数据
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="dezc"></param>
        public static void UpdateOneDezcYgzdj(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Dezc dezc, int intLx)
        {
            // Thin wrapper around UpdateOneDezcYgzdj_Two, where the intLx modes are handled.
            UpdateOneDezcYgzdj_Two(xmpro, dwgc, dezc, intLx);
        }
        /// <summary>
        /// 清空定额的信息价、除税单价和含税单价
        /// </summary>
        /// <param name="dezc"></param>
        public static void ResetDezcPrices(ZaoJia_GC_Dezc dezc)
        {
            // Only the three prices are zeroed; Dej and Sjfl are kept. Hsdj zero is the condition
            // InitialYgzDj uses to choose rows to fill.
            dezc.Xxj = decimal.Zero;
            dezc.Hsdj = decimal.Zero;
            dezc.Csdj = decimal.Zero;
        }
        /// <summary>
        /// 利用转换关系，计算小数进位
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="rcjhz"></param>
        /// <param name="decDj"></param>
        /// <returns></returns>
        public static decimal GetRcjXxjAboutYgz(XmProject_Data xmpro, ZaoJia_GC_RcjHz rcjhz, decimal decDj)
        {
            // Applies mode 1 of CalHsOrCsDj_Two with the row's Sjfl, rounded to two decimals; a
            // YGZSLTZ value that matches no case returns zero.
            return CalHsOrCsDj_Two(xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ"), decDj, rcjhz.Sjfl, 1);
        }
        /// <summary>
        /// 更新定额的预估单价
        /// </summary>
        /// <param name="dezc"></param>
        /// <param name="intLx">当为0时查找实际费率，1查找实际费率</param>
        public static void UpdateDezcYgzDej(string strJsff, string strYgzsltz, ZaoJia_GC_Dezc dezc, int intLx)
        {
            // Converts Dej in place by Sjfl: intLx 1 divides it down, intLx 2 multiplies it up,
            // and any other intLx changes nothing; strJsff is not read. A zero Sjfl returns at
            // once, so RcjLb 1 rows have Sjfl reset only when it was nonzero. Example: RcjLb 3,
            // RcjLbMx 0, Dej 109, Sjfl 9 and intLx 1 give 109 / 1.09 = 100.00.
            string strZzssl = strYgzsltz;
            if (intLx == 1)
            {
                if (dezc.Sjfl == decimal.Zero)
                {
                    return;
                }
                if (dezc.RcjLb == 1)
                {
                    dezc.Sjfl = decimal.Zero;
                }
                if (dezc.RcjLb == 2)
                {
                    dezc.Dej = CalHsOrCsDj_Two(strZzssl, dezc.Dej, dezc.Sjfl, 1);
                }
                // RcjLbMx 0 and RcjLbMx 12 use a plain 1 + Sjfl/100 factor, rounded to 2 and 4
                // decimals respectively; RcjLb 2 and non-工日 RcjLbMx 11 rows use CalHsOrCsDj_Two
                // instead.
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                {
                    decimal Leiji = new decimal(1.00) + dezc.Sjfl / new decimal(100);
                    dezc.Dej = MathExtension.Round(dezc.Dej / Leiji, 2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日") //人工的不考虑
                {
                    dezc.Dej = CalHsOrCsDj_Two(strZzssl, dezc.Dej, dezc.Sjfl, 1);
                }
                // For RcjLbMx 11 rows with the unit 工日, Dej is kept and only Sjfl is cleared.
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw == "工日")//人工的不考虑
                {
                    dezc.Sjfl = decimal.Zero;
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                {
                    decimal Leiji = new decimal(1.00) + dezc.Sjfl / new decimal(100);
                    dezc.Dej = MathExtension.Round(dezc.Dej / Leiji, 4);
                }
            }
            if (intLx == 2)
            {
                if (dezc.Sjfl == decimal.Zero)
                {
                    return;
                }
                if (dezc.RcjLb == 1)
                {
                    dezc.Sjfl = decimal.Zero;
                }
                if (dezc.RcjLb == 2)
                {
                    dezc.Dej = CalHsOrCsDj_Two(strZzssl, dezc.Dej, dezc.Sjfl, 2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                {
                    decimal Leiji = new decimal(1.00) + dezc.Sjfl / new decimal(100);
                    dezc.Dej = MathExtension.Round(dezc.Dej * Leiji, 2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日") //人工的不考虑
                {
                    dezc.Dej = CalHsOrCsDj_Two(strZzssl, dezc.Dej, dezc.Sjfl, 2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw == "工日")//人工的不考虑
                {
                    dezc.Sjfl = decimal.Zero;
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                {
                    decimal Leiji = new decimal(1.00) + dezc.Sjfl / new decimal(100);
                    dezc.Dej = MathExtension.Round(dezc.Dej * Leiji, 4);
                }
            }
        }
        /// <summary>
        /// 更新人材机的预估单价
        /// </summary>
        /// <param name="dezc"></param>
        /// <param name="intLx">当为0时查找实际费率，1查找实际费率</param>
        public static void UpdateRcjHzPriceByTaxRate(string strJsff, string strYgzsltz, ZaoJia_GC_RcjHz dezc, int intLx)
        {
            // Same Dej conversion as UpdateDezcYgzDej, but for a summary row, and intLx 0 is
            // resolved first: RcjLb 1 rows just have Sjfl cleared, and other rows get 2 when JSFF
            // matches 增值税一般计税 and 1 otherwise. intLx 3 behaves as 1.
            string strZzssl = strYgzsltz;
            if (intLx == 0)
            {
                if (dezc.RcjLb == 1)
                {
                    dezc.Sjfl = decimal.Zero;
                    return;
                }
                else if(strJsff == EnumJSFF.增值税一般计税.GetHashCode().ToString())                    
                {
                    intLx = 2;
                }
                else 
                {
                    intLx = 1;
                }             
            }

            // After resolution the same rules apply: a zero Sjfl returns, then the per-category
            // factor divides Dej (intLx 1 or 3) or multiplies it (intLx 2).
            if (intLx == 1 || intLx == 3)
            {
                if (dezc.Sjfl == decimal.Zero)
                {
                    return;
                }
                if (dezc.RcjLb == 1)
                {
                    dezc.Sjfl = decimal.Zero;
                }
                if (dezc.RcjLb == 2)
                {
                    dezc.Dej = CalHsOrCsDj_Two(strZzssl, dezc.Dej, dezc.Sjfl, 1);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                {
                    decimal Leiji = new decimal(1.00) + dezc.Sjfl / new decimal(100);
                    dezc.Dej = MathExtension.Round(dezc.Dej / Leiji, 2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日") //人工的不考虑
                {
                    dezc.Dej = CalHsOrCsDj_Two(strZzssl, dezc.Dej, dezc.Sjfl, 1);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw == "工日")//人工的不考虑
                {
                    dezc.Sjfl = decimal.Zero;
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                {
                    decimal Leiji = new decimal(1.00) + dezc.Sjfl / new decimal(100);
                    dezc.Dej = MathExtension.Round(dezc.Dej / Leiji, 4);
                }
            }
            if (intLx == 2)
            {
                if (dezc.Sjfl == decimal.Zero)
                {
                    return;
                }
                if (dezc.RcjLb == 1)
                {
                    dezc.Sjfl = decimal.Zero;
                }
                if (dezc.RcjLb == 2)
                {
                    dezc.Dej = CalHsOrCsDj_Two(strZzssl, dezc.Dej, dezc.Sjfl, 2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                {
                    decimal Leiji = new decimal(1.00) + dezc.Sjfl / new decimal(100);
                    dezc.Dej = MathExtension.Round(dezc.Dej * Leiji, 2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日") //人工的不考虑
                {
                    dezc.Dej = CalHsOrCsDj_Two(strZzssl, dezc.Dej, dezc.Sjfl, 2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw == "工日")//人工的不考虑
                {
                    dezc.Sjfl = decimal.Zero;
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                {
                    decimal Leiji = new decimal(1.00) + dezc.Sjfl / new decimal(100);
                    dezc.Dej = MathExtension.Round(dezc.Dej * Leiji, 4);
                }
            }
        }
        /// <summary>
        /// 调整预估单价
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="listdezc"></param>
        public static void SetYgzDej(XmProject_Data xmpro, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listdezc, bool IsUpdateXxj = true)
        {
            // dwgc is only checked for null and is not used otherwise. When IsUpdateXxj is true,
            // Hsdj, Sjfl and Csdj are reloaded from the numbered price set that YGZSLTZ selects:
            // set 3 for two of the values, set 2 for a third, and the current fields otherwise.
            // Hsdj is then recomputed from Csdj and Sjfl for RcjLb 2 and non-工日 RcjLbMx 11 rows.
            if (dwgc == null) return;
            if (IsUpdateXxj)
            {
                string strYGZSLTZ = xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ");
                if (strYGZSLTZ == "2019年4月1日后" || strYGZSLTZ == "2025年2月1日后")
                {
                    foreach (var item in listdezc)
                    {
                        // The Dej set here is overwritten further down by Csdj or Hsdj, so its
                        // final value comes from the JSFF branch.
                        item.Dej = item.Hsdj3;
                        item.Hsdj = item.Hsdj3;
                        item.Sjfl = item.Sjfl3;
                        item.Csdj = item.Csdj3;
                        CalHsdjDezcFromDek(item, strYGZSLTZ);
                    }
                }
                else if (strYGZSLTZ == "2018年5月1日后")
                {
                    foreach (var item in listdezc)
                    {
                        item.Dej = item.Hsdj2;
                        item.Hsdj = item.Hsdj2;
                        item.Sjfl = item.Sjfl2;
                        item.Csdj = item.Csdj2;
                        CalHsdjDezcFromDek(item, strYGZSLTZ);
                    }
                }
                else
                {
                    foreach (var item in listdezc)
                    {
                        // These fields are assigned to themselves; in this branch only the Hsdj
                        // recomputation in CalHsdjDezcFromDek has any effect.
                        item.Hsdj = item.Hsdj;
                        item.Sjfl = item.Sjfl;
                        item.Csdj = item.Csdj;
                        CalHsdjDezcFromDek(item, strYGZSLTZ);
                    }
                }
            }
            // Dej follows JSFF: Csdj when it matches 增值税一般计税, Hsdj otherwise. This step must come
            // after the reload above so that it reads the recomputed Hsdj.
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
            {

                foreach (var item in listdezc)
                {
                    item.Dej = item.Csdj;
                }
            }
            else
            {

                foreach (var item in listdezc)
                {
                    item.Dej = item.Hsdj;
                }
            }
            // Xxj is set from the final Dej only when reloading, so with IsUpdateXxj false an
            // existing Xxj is kept while Dej still moves to Csdj or Hsdj.
            if (IsUpdateXxj)
            {
                foreach (var item in listdezc)
                {
                    item.Xxj = item.Dej;
                }
            }
        }
        /// <summary>
        /// 调整预估单价
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="RcjMx"></param>
        public static void SetYgzDej(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_De_RcjMx RcjMx)
        {
            // Single-RcjMx form of SetYgzDej, with UnitPrice in place of Dej and no Xxj. Here the
            // reload and the Hsdj recomputation always run, and a null RcjMx or dwgc returns with
            // no change.
            if (dwgc == null) return;
            if (RcjMx == null) return;
            string strYGZSLTZ = xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ");
            if (strYGZSLTZ == "2019年4月1日后" || strYGZSLTZ == "2025年2月1日后")
            {
                RcjMx.UnitPrice = RcjMx.Hsdj3;
                RcjMx.Hsdj = RcjMx.Hsdj3;
                RcjMx.Sjfl = RcjMx.Sjfl3;
                RcjMx.Csdj = RcjMx.Csdj3;
            }
            else if (strYGZSLTZ == "2018年5月1日后")
            {
                RcjMx.UnitPrice = RcjMx.Hsdj2;
                RcjMx.Hsdj = RcjMx.Hsdj2;
                RcjMx.Sjfl = RcjMx.Sjfl2;
                RcjMx.Csdj = RcjMx.Csdj2;
            }
            else
            {
                RcjMx.Hsdj = RcjMx.Hsdj;
                RcjMx.Sjfl = RcjMx.Sjfl;
                RcjMx.Csdj = RcjMx.Csdj;
            }
            CalHsdjDezcFromDek(RcjMx, strYGZSLTZ);
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
            {
                RcjMx.UnitPrice = RcjMx.Csdj;
            }
            else
            {
                RcjMx.UnitPrice = RcjMx.Hsdj;
            }
        }

        /// <summary>
        /// 单个执行定额价格调整
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="dezc"></param>
        /// <param name="intLx">intlx为0表示正向转换不调整Sjfl,为1表示调整Xxj不调整Hsdj,为2表示调整Hsdj不调整Xxj </param>
        public static void UpdateOneDezcYgzdj_Two(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Dezc dezc, int intLx)
        {

            // Keeps Xxj, Csdj and Hsdj of one Dezc row in step through Sjfl. intLx 0 reads Xxj:
            // RcjLb 1 rows copy it to both prices and zero Sjfl, while other rows put it into Csdj
            // (when JSFF matches 增值税一般计税) or Hsdj, recurse with 2 or 1, and return. intLx 1 or 3
            // derives Csdj from Hsdj, and intLx 2 derives Hsdj from Csdj. Finally, Xxj is reset to
            // Csdj or Hsdj according to JSFF.
            string strYgzsltz = xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ");
            if (intLx == 0)
            {
                if (dezc.RcjLb == 1)
                {
                    dezc.Csdj = dezc.Xxj;
                    dezc.Hsdj = dezc.Xxj;
                    dezc.Sjfl = decimal.Zero;
                }
                else
                {
                    // The recursive call ends with the final Xxj assignment, so returning right
                    // after it skips nothing still needed.
                    if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
                    {
                        dezc.Csdj = dezc.Xxj;
                        UpdateOneDezcYgzdj_Two(xmpro, dwgc, dezc, 2);
                    }
                    else
                    {
                        dezc.Hsdj = dezc.Xxj;
                        UpdateOneDezcYgzdj_Two(xmpro, dwgc, dezc, 1);
                    }
                    return;
                }
            }
                if (intLx == 1 || intLx==3)
                {
                    if (dezc.RcjLb == 1)
                    {
                        // RcjLb 1 rows carry no rate: all three prices become equal and Sjfl is
                        // cleared, whatever its previous value.
                        dezc.Csdj = dezc.Hsdj;
                        dezc.Xxj = dezc.Hsdj;
                        dezc.Sjfl = decimal.Zero;
                    }
                    if (dezc.RcjLb == 2)
                    {
                        dezc.Csdj = CalHsOrCsDj_Two(strYgzsltz, dezc.Hsdj, dezc.Sjfl, 1);
                    }
                    // Example for intLx 1: RcjLbMx 0, Hsdj 109 and Sjfl 9 give Csdj = Round(109 /
                    // 1.09, 2) = 100.00. RcjLbMx 12 uses the same factor rounded to 4 decimals, so
                    // Hsdj 113 at Sjfl 13 gives 100.0000.
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                    {
                        decimal Leiji = new decimal(1.00) + dezc.Sjfl / new decimal(100);
                        dezc.Csdj = MathExtension.Round(dezc.Hsdj / Leiji, 2);
                    }
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日") //人工的不考虑
                    {
                        dezc.Csdj = CalHsOrCsDj_Two(strYgzsltz, dezc.Hsdj, dezc.Sjfl, 1);
                    }
                    // RcjLbMx 11 rows with the unit 工日 are treated like RcjLb 1: no rate, and all
                    // prices equal. RcjLb 3 rows whose RcjLbMx is none of 0, 11 or 12 get no price
                    // change here, only the final Xxj reset.
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw == "工日")//人工的不考虑
                    {
                        dezc.Csdj = dezc.Hsdj;
                        dezc.Xxj = dezc.Hsdj;
                        dezc.Sjfl = decimal.Zero;
                    }
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                    {
                        decimal Leiji = new decimal(1.00) + dezc.Sjfl / new decimal(100);
                        dezc.Csdj = MathExtension.Round(dezc.Hsdj / Leiji, 4);
                    }
                }
                if (intLx == 2)
                {
                    if (dezc.RcjLb == 1)
                    {
                        dezc.Hsdj = dezc.Csdj;
                        dezc.Xxj = dezc.Csdj;
                        dezc.Sjfl = decimal.Zero;
                    }
                    if (dezc.RcjLb == 2)
                    {
                        dezc.Hsdj = CalHsOrCsDj_Two(strYgzsltz, dezc.Csdj, dezc.Sjfl, 2);
                    }
                    // Inverse of the intLx 1 step: Csdj 100 with Sjfl 9 gives Hsdj = Round(100 *
                    // 1.09, 2) = 109.00.
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                    {
                        decimal Leiji = new decimal(1.00) + dezc.Sjfl / new decimal(100);
                        dezc.Hsdj = MathExtension.Round(dezc.Csdj * Leiji, 2);
                    }
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日") //人工的不考虑
                    {
                        dezc.Hsdj = CalHsOrCsDj_Two(strYgzsltz, dezc.Csdj, dezc.Sjfl, 2);
                    }
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw == "工日")//人工的不考虑
                    {
                        dezc.Hsdj = dezc.Csdj;
                        dezc.Xxj = dezc.Csdj;
                        dezc.Sjfl = decimal.Zero;
                    }
                    if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                    {
                        decimal Leiji = new decimal(1.00) + dezc.Sjfl / new decimal(100);
                        dezc.Hsdj = MathExtension.Round(dezc.Csdj * Leiji, 4);
                    }
                }
            // Xxj mirrors whichever price JSFF treats as primary; for intLx 0 this leaves Xxj at
            // the value the call started from.
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
            {
                dezc.Xxj = dezc.Csdj;
            }
            else
            {
                dezc.Xxj = dezc.Hsdj;
            }
        }

        /// <summary>
        /// 单个汇总人材机的价格之间的调整
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="rcjhzitem"></param>
        /// <param name="intLx"></param>
        public static void UpdateRcjXxj_Two(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz rcjhzitem, int intLx = 0)
        {
            // Summary-row version of UpdateOneDezcYgzdj_Two, with the same intLx modes, followed
            // by refreshing the derived totals.
            string strYgzsltz = xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ");
            if (intLx == 0)
            {
                if (rcjhzitem.RcjLb == 1)
                {
                    rcjhzitem.Csdj = rcjhzitem.Xxj;
                    rcjhzitem.Hsdj = rcjhzitem.Xxj;
                    rcjhzitem.Sjfl = decimal.Zero;
                }
                else
                {
                    // As in the Dezc version, the recursive call refreshes Xxj and the totals
                    // itself, so returning right after it is enough.
                    if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
                    {
                        rcjhzitem.Csdj = rcjhzitem.Xxj;
                        UpdateRcjXxj_Two(xmpro, dwgc, rcjhzitem, 2);
                    }
                    else
                    {
                        rcjhzitem.Hsdj = rcjhzitem.Xxj;
                        UpdateRcjXxj_Two(xmpro, dwgc, rcjhzitem, 1);
                    }
                    return;
                }
            }
                // Same per-category rules and rounding as the Dezc version: RcjLbMx 0 to 2
                // decimals, RcjLbMx 12 to 4, and CalHsOrCsDj_Two for RcjLb 2 and non-工日 RcjLbMx 11
                // rows.
                if (intLx == 1 || intLx==3)
                {
                    if (rcjhzitem.RcjLb == 1)
                    {
                        rcjhzitem.Csdj = rcjhzitem.Hsdj;
                        rcjhzitem.Xxj = rcjhzitem.Hsdj;
                        rcjhzitem.Sjfl = decimal.Zero;
                    }
                    if (rcjhzitem.RcjLb == 2)
                    {
                        rcjhzitem.Csdj = CalHsOrCsDj_Two(strYgzsltz, rcjhzitem.Hsdj, rcjhzitem.Sjfl, 1);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 0)
                    {
                        decimal Leiji = new decimal(1.00) + rcjhzitem.Sjfl / new decimal(100);
                        rcjhzitem.Csdj = MathExtension.Round(rcjhzitem.Hsdj / Leiji, 2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && rcjhzitem.Dw != "工日") //人工的不考虑
                    {
                        rcjhzitem.Csdj = CalHsOrCsDj_Two(strYgzsltz, rcjhzitem.Hsdj, rcjhzitem.Sjfl, 1);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && rcjhzitem.Dw == "工日")//人工的不考虑
                    {
                        rcjhzitem.Csdj = rcjhzitem.Hsdj;
                        rcjhzitem.Xxj = rcjhzitem.Hsdj;
                        rcjhzitem.Sjfl = decimal.Zero;
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 12)
                    {
                        decimal Leiji = new decimal(1.00) + rcjhzitem.Sjfl / new decimal(100);
                        rcjhzitem.Csdj = MathExtension.Round(rcjhzitem.Hsdj / Leiji, 4);
                    }
                }
                if (intLx == 2)
                {
                    if (rcjhzitem.RcjLb == 1)
                    {
                        rcjhzitem.Hsdj = rcjhzitem.Csdj;
                        rcjhzitem.Xxj = rcjhzitem.Csdj;
                        rcjhzitem.Sjfl = decimal.Zero;
                    }
                    if (rcjhzitem.RcjLb == 2)
                    {
                        rcjhzitem.Hsdj = CalHsOrCsDj_Two(strYgzsltz, rcjhzitem.Csdj, rcjhzitem.Sjfl, 2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 0)
                    {
                        decimal Leiji = new decimal(1.00) + rcjhzitem.Sjfl / new decimal(100);
                        rcjhzitem.Hsdj = MathExtension.Round(rcjhzitem.Csdj * Leiji, 2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && rcjhzitem.Dw != "工日") //人工的不考虑
                    {
                        rcjhzitem.Hsdj = CalHsOrCsDj_Two(strYgzsltz, rcjhzitem.Csdj, rcjhzitem.Sjfl, 2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && rcjhzitem.Dw == "工日")//人工的不考虑
                    {
                        rcjhzitem.Hsdj = rcjhzitem.Csdj;
                        rcjhzitem.Xxj = rcjhzitem.Csdj;
                        rcjhzitem.Sjfl = decimal.Zero;
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 12)
                    {
                        decimal Leiji = new decimal(1.00) + rcjhzitem.Sjfl / new decimal(100);
                        rcjhzitem.Hsdj = MathExtension.Round(rcjhzitem.Csdj * Leiji, 4);
                    }
                }

            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
            {
                rcjhzitem.Xxj = rcjhzitem.Csdj;
            }
            else
            {
                rcjhzitem.Xxj = rcjhzitem.Hsdj;
            }
            // Once the prices settle, the totals are refreshed using the precision settings: XHj =
            // Xxj * Sl, Dwjc = Xxj - Dej, Jchj = XHj - DeHj. Example: Xxj 100, Sl 2.5, Dej 90 and
            // DeHj 225 give XHj 250, Dwjc 10 and Jchj 25. EditFlag is set to 1, as in
            // UpdateRcjXxj.
            rcjhzitem.XHj = MathExtension.Round(rcjhzitem.Xxj * rcjhzitem.Sl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
            rcjhzitem.Dwjc = MathExtension.Round(rcjhzitem.Xxj - rcjhzitem.Dej, GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
            rcjhzitem.Jchj = MathExtension.Round(rcjhzitem.XHj - rcjhzitem.DeHj, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
            rcjhzitem.EditFlag = 1;
        }
        /// <summary>
        /// 利用转换关系，计算小数进位
        /// </summary>
        /// <param name="intlx">intlx为1表示含税转不含税,intlx为2表示不含税转含税</param>
        /// <param name="decdj"></param>
        /// <param name="decSjfl"></param>
        /// <returns></returns>
        private static decimal CalHsOrCsDj_Two(string strZzssl, decimal decdj, decimal decSjfl, int intlx,bool IsRound = true)
        {
            // Converts a price by the rate decSjfl, with the formula chosen by strZzssl: callers
            // use intlx 1 to derive Csdj from Hsdj and intlx 2 for the reverse. A strZzssl that
            // matches no case, or an intlx other than 1 or 2, yields zero. The result is rounded
            // to two decimals unless IsRound is false, which ChangeHsdj passes to avoid rounding
            // between its two steps.
            decimal decselectdata = new decimal(0);

            switch (strZzssl)
            {
                case "2018年5月1日前":
                case "2025年2月1日后":
                    // First formula: price / (1.02 + 1.02 * s/100) * (1.02 + 0.02 * s/100). With s
                    // = 17 the divisor is 1.1934 and the multiplier 1.0234, so 119.34 becomes 100
                    // * 1.0234 = 102.34; intlx 2 reverses this.
                    if (intlx == 1)
                    {
                        decimal dec_temp_0 = new decimal(1.02) + new decimal(1.02) * decSjfl / new decimal(100);
                        decimal dec_temp_1 = new decimal(1.02) + new decimal(0.02) * decSjfl / new decimal(100);

                        decselectdata = decdj / dec_temp_0 * dec_temp_1;
                    }
                    if (intlx == 2)
                    {
                        decimal dec_temp_0 = new decimal(1.02) + new decimal(1.02) * decSjfl / new decimal(100);
                        decimal dec_temp_1 = new decimal(1.02) + new decimal(0.02) * decSjfl / new decimal(100);

                        decselectdata = decdj * dec_temp_0 / dec_temp_1;
                    }
                    break;
                case "2019年4月1日后":  
                case "2018年5月1日后":

                    // The second formula also uses a converted rate z from GetZHSJFL_Two (mode 2,
                    // default category): price / (1.02 + s/100 + 0.02 * z/100) * (1.02 + 0.02 *
                    // z/100). With s = 13 under a setting that maps 13 to 17, z = 17, so 115.34 /
                    // 1.1534 * 1.0234 = 102.34.
                    decimal zshsl = GetZHSJFL_Two(strZzssl, decSjfl, 2);

                    if (intlx == 1)
                    {
                        decimal dec_temp_0 = new decimal(1.02) + new decimal(0.02) * zshsl / new decimal(100);
                        decimal dec_temp_1 = new decimal(1.02) + decSjfl / new decimal(100) + new decimal(0.02) * zshsl / new decimal(100);

                        decselectdata = decdj / dec_temp_1 * dec_temp_0;
                    }
                    if (intlx == 2)
                    {
                        decimal dec_temp_0 = new decimal(1.02) + new decimal(0.02) * zshsl / new decimal(100);
                        decimal dec_temp_1 = new decimal(1.02) + decSjfl / new decimal(100) + new decimal(0.02) * zshsl / new decimal(100);

                        decselectdata = decdj / dec_temp_0 * dec_temp_1;
                    }
                    break;
                default:
                    break;
            }
            if (IsRound)
                decselectdata = MathExtension.Round(decselectdata, 2);
            return decselectdata;
        }

        /// <summary>
        /// 得到税金费率
        /// </summary>
        /// <param name="strZzssl">增值税率</param>
        /// <param name="decsl">税率</param>
        /// <param name="intlx">1表示税率按计税转换为折算,2表示按折算转为计税税率</param>
        /// <param name="rcjlb">人材机类别</param>
        /// <param name="rcjlbmx">人材机类别下属分类</param>
        /// <returns></returns>
        public static decimal GetZHSJFL_Two(string strZzssl, decimal decsl, int intlx, int rcjlb = 2, int rcjlbmx = -1)
        {
            // Maps a rate between its stored value and a base value, depending on strZzssl: intlx
            // 2 goes from stored to base, and intlx 1 from base to stored. Only the listed rates
            // change; any other rate, setting or intlx returns decsl unchanged. Each test compares
            // the original decsl, so mappings never chain: with intlx 1, a 17 becomes 13 and is
            // not then turned into 9.
            decimal decsltemp = decsl;
            // RcjLb 3 with RcjLbMx 0 has its own table. Callers must pass rcjlb and rcjlbmx to
            // reach it, because the defaults select the other table.
            if (rcjlb == 3 && rcjlbmx == 0)
            {
                switch (strZzssl)
                {
                    case "2018年5月1日后":
                        if (intlx == 1)
                        {
                            //2018年改革

                            if (decsl == new decimal(12))
                            {
                                //土建费率不变
                                decsltemp = new decimal(12);
                            }
                        }
                        else if (intlx == 2)
                        {
                            // Under this setting the RcjLb 3/RcjLbMx 0 table maps 12 to 12 in both
                            // directions, so the rate is kept.
                            if (decsl == new decimal(12))
                            {
                                //土建费率不变
                                decsltemp = new decimal(12);
                            }
                        }
                        break;
                    case "2019年4月1日后":
                    case "2025年2月1日后":
                        if (intlx == 1)
                        {
                            if (decsl == new decimal(12))
                            {
                                decsltemp = new decimal(9);
                            }

                        }
                        else if (intlx == 2)
                        {
                            if (decsl == new decimal(9))
                            {
                                decsltemp = new decimal(12);
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Default table: under one setting, 17 and 13 map to 16 and 10 with intlx 1 and
                // back again with intlx 2; under the other two settings, 17 and 13 map to 13 and 9
                // and back.
                switch (strZzssl)
                {
                    case "2018年5月1日后":
                        if (intlx == 1)
                        {
                            //2018年改革
                            if (decsl == new decimal(17))
                            {
                                decsltemp = new decimal(16);
                            }
                            if (decsl == new decimal(13))
                            {
                                decsltemp = new decimal(10);
                            }
                        }
                        else if (intlx == 2)
                        {
                            if (decsl == new decimal(16))
                            {
                                decsltemp = new decimal(17);
                            }
                            if (decsl == new decimal(10))
                            {
                                decsltemp = new decimal(13);
                            }

                        }
                        break;
                    case "2019年4月1日后":
                    case "2025年2月1日后":
                        if (intlx == 1)
                        {
                            if (decsl == new decimal(17))
                            {
                                decsltemp = new decimal(13);
                            }
                            if (decsl == new decimal(13))
                            {
                                decsltemp = new decimal(9);
                            }

                        }
                        else if (intlx == 2)
                        {
                            if (decsl == new decimal(13))
                            {
                                decsltemp = new decimal(17);
                            }
                            if (decsl == new decimal(9))
                            {
                                decsltemp = new decimal(13);
                            }
                        }
                        break;
                    default:
                        break;
                }

            }

            return decsltemp;
        }
        /// <summary>
        /// 更新预估单价
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="strZzssl_Old">原来的增值税率</param>
        /// <param name="dwgc"></param>
        /// <param name="ListDezc"></param>
        /// <param name="ListRcjhz"></param>
        public static void UpdateYgzZzsSlDejAndXxj_Two(XmProject_Data xmpro, string strZzssl_Old, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> ListDezc, List<ZaoJia_GC_RcjHz> ListRcjhz)
        {

            // Moves Dezc rows and summary rows from the old YGZSLTZ value to the current one. For
            // each row except RcjLb 1, GetSjflAnyOne finds the new Sjfl. Unless JSFF matches
            // 增值税一般计税, Dej is first converted using the old Sjfl; then Sjfl is replaced, and mode
            // 2 rederives Hsdj and Xxj from the unchanged Csdj. Dej must be converted before Sjfl
            // is overwritten, because the conversion reads item.Sjfl.
            string strYgzsltz = xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ");
            bool IsCalJf = xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString();
            decimal decSjfl = new decimal(0);
            foreach (ZaoJia_GC_Dezc item in ListDezc)
            {
                if (item.RcjLb == 1) continue;
                decSjfl = GetSjflAnyOne(strYgzsltz, strZzssl_Old, item.Sjfl, item.RcjLb, item.RcjLbMx);
                // RcjLb 2 and non-工日 RcjLbMx 11 rows use the default category in the conversion.
                // The RcjLbMx 12 and 0 branches below pass RcjLb 3 with their RcjLbMx and round to
                // 4 and 2 decimals. Rows of other categories, including 工日 ones, are not changed.
                if (item.RcjLb == 2 || (item.RcjLb == 3 && item.RcjLbMx == 11 && item.Dw != "工日"))
                {
                    if (!IsCalJf) item.Dej = MathExtension.Round(ChangeHsOrCsDj_Two(strYgzsltz, strZzssl_Old, item.Dej, item.Sjfl, 1, 2), 2);
                    item.Sjfl = decSjfl;
                    UpdateOneDezcYgzdj_Two(xmpro, dwgc, item, 2);
                }
                if (item.RcjLb == 3 && item.RcjLbMx == 12)
                {
                    if (!IsCalJf) item.Dej = MathExtension.Round(ChangeHsOrCsDj_Two(strYgzsltz, strZzssl_Old, item.Dej, item.Sjfl, 1, 3, item.RcjLbMx), 4);
                    item.Sjfl = decSjfl;
                    UpdateOneDezcYgzdj_Two(xmpro, dwgc, item, 2);
                }
                if (item.RcjLb == 3 && item.RcjLbMx == 0)
                {
                    if (!IsCalJf) item.Dej = MathExtension.Round(ChangeHsOrCsDj_Two(strYgzsltz, strZzssl_Old, item.Dej, item.Sjfl, 1, 3, item.RcjLbMx), 2);
                    item.Sjfl = decSjfl;
                    UpdateOneDezcYgzdj_Two(xmpro, dwgc, item, 2);
                }
            }

            // Same steps for summary rows, through UpdateRcjXxj_Two, so XHj, Dwjc and Jchj are
            // refreshed as well.
            foreach (ZaoJia_GC_RcjHz item in ListRcjhz)
            {
                if (item.RcjLb == 1) continue;
                decSjfl = GetSjflAnyOne(strYgzsltz, strZzssl_Old, item.Sjfl, item.RcjLb, item.RcjLbMx);
                if (item.RcjLb == 2 || (item.RcjLb == 3 && item.RcjLbMx == 11 && item.Dw != "工日"))
                {
                    if (!IsCalJf) item.Dej = MathExtension.Round(ChangeHsOrCsDj_Two(strYgzsltz, strZzssl_Old, item.Dej, item.Sjfl, 1, 2), 2);
                    item.Sjfl = decSjfl;
                    UpdateRcjXxj_Two(xmpro, dwgc, item, 2);
                }
                if (item.RcjLb == 3 && item.RcjLbMx == 12)
                {
                    if (!IsCalJf) item.Dej = MathExtension.Round(ChangeHsOrCsDj_Two(strYgzsltz, strZzssl_Old, item.Dej, item.Sjfl, 1, 3, item.RcjLbMx), 4);
                    item.Sjfl = decSjfl;
                    UpdateRcjXxj_Two(xmpro, dwgc, item, 2);
                }
                if (item.RcjLb == 3 && item.RcjLbMx == 0)
                {
                    if (!IsCalJf) item.Dej = MathExtension.Round(ChangeHsOrCsDj_Two(strYgzsltz, strZzssl_Old, item.Dej, item.Sjfl, 1, 3, item.RcjLbMx), 2);
                    item.Sjfl = decSjfl;
                    UpdateRcjXxj_Two(xmpro, dwgc, item, 2);
                }
            }
        }
        /// <summary>
        /// 按新旧增值税率转换单价
        /// </summary>
        /// <param name="strZzssl_New"></param>
        /// <param name="strZzssl_Old"></param>
        /// <param name="decdj"></param>
        /// <param name="decSjfl_Src"></param>
        /// <param name="intlx">1表示按税率转换,2表示直接取原单价</param>
        /// <param name="rcjlb"></param>
        /// <param name="rcjlbmx"></param>
        public static decimal ChangeHsOrCsDj_Two(string strZzssl_New, string strZzssl_Old, decimal decdj, decimal decSjfl_Src, int intlx, int rcjlb = 2, int rcjlbmx = -1)
        {
            // intlx 1 runs the full rate change in ChangeHsdj, intlx 2 returns decdj as it is, and
            // any other intlx returns zero.
            decimal decselectdata = new decimal(0);
            if (intlx == 1)
            {
                //补齐计算
                decselectdata = ChangeHsdj(strZzssl_New, strZzssl_Old, decdj, decSjfl_Src, rcjlb, rcjlbmx);
            }
            if (intlx == 2)
            {
                //直接计算
                decselectdata = decdj;
            }
            return decselectdata;
        }
        /// <summary>
        /// 税率转换主要的函数
        /// </summary>
        /// <param name="strZzssl_New"></param>
        /// <param name="strZzssl_Old"></param>
        /// <param name="decdj"></param>
        /// <param name="decSjfl_Src"></param>
        /// <param name="rcjlb"></param>
        /// <param name="rcjlbmx"></param>
        /// <returns></returns>
        private static decimal ChangeHsdj(string strZzssl_New, string strZzssl_Old, decimal decdj, decimal decSjfl_Src, int rcjlb = 2, int rcjlbmx = -1)
        {
            // Rebases a price from an old setting to a new one for RcjLb 2 and for RcjLb 3 with
            // RcjLbMx 12 or 0; any other category returns zero. The stored rate is first taken to
            // its base with the old setting's table, then to the new stored rate with the new
            // setting's table.
            decimal decselectdata = new decimal(0);

            if (strZzssl_New == "2025年2月1日后" || strZzssl_Old == "2025年2月1日后")
            {
                // When either setting is the one named in the test above, RcjLb 2 prices are
                // stripped with the old setting's formula and rebuilt with the new one, both
                // unrounded.
                if (rcjlb == 2)
                {
                    decimal decsltemp = GetZHSJFL_Two(strZzssl_Old, decSjfl_Src, 2);
                    decimal decslnew = GetZHSJFL_Two(strZzssl_New, decsltemp, 1);

                    decselectdata = CalHsOrCsDj_Two(strZzssl_Old, decdj, decSjfl_Src, 1, false);
                    decselectdata = CalHsOrCsDj_Two(strZzssl_New, decselectdata,decslnew, 2, false);
                }
                if (rcjlb == 3 && rcjlbmx == 12)
                {
                    decimal decsltemp = GetZHSJFL_Two(strZzssl_Old, decSjfl_Src, 2);
                    decimal decslnew = GetZHSJFL_Two(strZzssl_New, decsltemp, 1);
                    decimal Rcount = new decimal(1) + decSjfl_Src / new decimal(100);
                    decselectdata = decdj / Rcount;
                    Rcount = new decimal(1) + decslnew / new decimal(100);
                    decselectdata *= Rcount;
                }
                // Example: RcjLb 3/RcjLbMx 0, price 112 and stored rate 12, where the old setting
                // keeps 12 as the base and the new one maps 12 to 9: 112 / 1.12 * 1.09 = 109.
                if (rcjlb == 3 && rcjlbmx == 0)
                {
                    decimal decsltemp = GetZHSJFL_Two(strZzssl_Old, decSjfl_Src, 2, rcjlb, rcjlbmx);
                    decimal decslnew = GetZHSJFL_Two(strZzssl_New, decsltemp, 1, rcjlb, rcjlbmx);
                    decimal Rcount = new decimal(1) + decSjfl_Src / new decimal(100);
                    decselectdata = decdj / Rcount;
                    Rcount = new decimal(1) + decslnew / new decimal(100);
                    decselectdata *= Rcount;

                }
            }
            else
            {
                if (rcjlb == 2)
                {
                    //转计税
                    decimal decsltemp = GetZHSJFL_Two(strZzssl_Old, decSjfl_Src, 2);
                    // For other setting pairs, the price is divided by (src - base) / (1.02 * (1 +
                    // base)) + 1 and multiplied by the same expression using the new rate, with
                    // rates taken as fractions. When the new rate equals the stored one, the two
                    // factors cancel and the price is unchanged.
                    decimal decSjfl = (decSjfl_Src / new decimal(100) - decsltemp / new decimal(100)) / (new decimal(102) / new decimal(100) * (new decimal(1) + (decsltemp / new decimal(100)))) + new decimal(1);
                    decselectdata = decdj / decSjfl;
                    // 再转换
                    decimal decslnew = GetZHSJFL_Two(strZzssl_New, decsltemp, 1);
                    decSjfl = (decslnew / new decimal(100) - decsltemp / new decimal(100)) / (new decimal(102) / new decimal(100) * (new decimal(1) + (decsltemp / new decimal(100)))) + new decimal(1);
                    decselectdata *= decSjfl;
                }
                if (rcjlb == 3 && rcjlbmx == 12)
                {
                    //转计税
                    decimal decsltemp = GetZHSJFL_Two(strZzssl_Old, decSjfl_Src, 2);
                    // For RcjLb 3 the base rate cancels: dividing by (1 + src) / (1 + base) and
                    // multiplying by (1 + new) / (1 + base) equals price * (1 + new) / (1 + src),
                    // the same as the branch above apart from decimal rounding.
                    decimal Rcount = new decimal(1) + decSjfl_Src / new decimal(100);
                    decimal decSjfl = Rcount / (new decimal(1) + decsltemp / new decimal(100));
                    decselectdata = decdj / decSjfl;
                    // 再转换
                    decimal decslnew = GetZHSJFL_Two(strZzssl_New, decsltemp, 1);
                    Rcount = new decimal(1) + decslnew / new decimal(100);
                    decSjfl = Rcount / (new decimal(1) + decsltemp / new decimal(100));
                    decselectdata *= decSjfl;
                }
                if (rcjlb == 3 && rcjlbmx == 0)
                {
                    //转计税
                    decimal decsltemp = GetZHSJFL_Two(strZzssl_Old, decSjfl_Src, 2, rcjlb, rcjlbmx);
                    decimal Rcount = new decimal(1) + decSjfl_Src / new decimal(100);
                    decimal decSjfl = Rcount / (new decimal(1) + decsltemp / new decimal(100));
                    decselectdata = decdj / decSjfl;

                    // 再转换
                    decimal decslnew = GetZHSJFL_Two(strZzssl_New, decsltemp, 1, rcjlb, rcjlbmx);
                    Rcount = new decimal(1) + decslnew / new decimal(100);
                    decSjfl = Rcount / (new decimal(1) + decsltemp / new decimal(100));
                    decselectdata *= decSjfl;
                }
            }

            return decselectdata;
        }
        /// <summary>
        /// 得到转换后的税率
        /// </summary>
        /// <param name="strZzssl_New"></param>
        /// <param name="strZzssl_old"></param>
        /// <param name="decsl"></param>
        /// <param name="rcjlb"></param>
        /// <param name="rcjlbmx"></param>
        /// <returns></returns>
        public static decimal GetSjflAnyOne(string strZzssl_New, string strZzssl_old, decimal decsl, int rcjlb = 2, int rcjlbmx = -1)
        {
            // Takes the old stored rate to its base with the old setting (mode 2), then the base
            // to a stored rate with the new setting (mode 1). Example in the default table: 16,
            // under the setting that maps 16 to 17, moved to one that maps 17 to 13, gives 13. A
            // rate that neither table lists comes back unchanged.
            decimal decselectData = decsl;
            decimal decTemp = GetZHSJFL_Two(strZzssl_old, decsl, 2, rcjlb, rcjlbmx);
            decselectData = GetZHSJFL_Two(strZzssl_New, decTemp, 1, rcjlb, rcjlbmx);
            return decselectData;
        }
        /// <summary>
        /// 通过单位的定计算
        /// </summary>
        /// <param name="dezc"></param>
        /// <param name="strZzssl"></param>
        private static void CalHsdjDezcFromDek(ZaoJia_GC_Dezc dezc, string strZzssl)
        {
            // Recomputes Hsdj from Csdj and Sjfl (mode 2, rounded) only for RcjLb 2 and non-工日
            // RcjLbMx 11 rows; other rows keep their Hsdj, so SetYgzDej relies on the reloaded
            // Hsdj for them.
            if (dezc.RcjLb == 2)
            {
                dezc.Hsdj = CalHsOrCsDj_Two(strZzssl, dezc.Csdj, dezc.Sjfl, 2);
            }
            if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日") //人工的不考虑
            {
                dezc.Hsdj = CalHsOrCsDj_Two(strZzssl, dezc.Csdj, dezc.Sjfl, 2);
            }
        }
        /// <summary>
        /// 通过单位的定计算
        /// </summary>
        /// <param name="dezc"></param>
        /// <param name="strZzssl"></param>
        private static void CalHsdjDezcFromDek(ZaoJia_De_RcjMx dezc, string strZzssl)
        {
            // Same as the Dezc overload, but reads the unit from Unit instead of Dw.
            if (dezc.RcjLb == 2)
            {
                dezc.Hsdj = CalHsOrCsDj_Two(strZzssl, dezc.Csdj, dezc.Sjfl, 2);
            }
            if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Unit != "工日") //人工的不考虑
            {
                dezc.Hsdj = CalHsOrCsDj_Two(strZzssl, dezc.Csdj, dezc.Sjfl, 2);
            }
        }
    }
}
