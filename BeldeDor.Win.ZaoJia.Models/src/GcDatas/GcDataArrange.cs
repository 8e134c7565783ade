using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Data;

#if WPF
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
#endif

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.GcDatas
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.GcDatas
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.GcDatas
#else
namespace BeldeDor.WPF.ZaoJia.Models.GcDatas
#endif
{
    /// <summary>
    /// 【造价软件专用类】工程数据整理方式汇总
    /// </summary>
    public partial class GcDataArrange
    {
        /// <summary>Which price changed, as the intLx of UpdateRcjXxj and UpdateOneDezcYgzdj: 0 消耗价, 1 含税价,
        /// 2 除税价, 3 locate only.</summary>
        public static class ProjectDataType
        {
            public const int Xxz = 0, Hsdj = 1, Csdj = 2, Wz = 3;
        }

        #region 根据 依数id 分配 分部分项 的父级和子集
        /// <summary>
        /// 根据 依数id 分配 分部分项 的父级和子集
        /// </summary>
        public static void ChuliParentAndChildrenFbFx(ZaoJia_Property zaojia_property)
        {
            // Links are cleared first, because ResetChildAndParent only adds links and would
            // otherwise keep stale children.
            foreach (ZaoJia_GC_Zhys mem in zaojia_property.dwgc_data.gZhys.gDicFbfx)
            {
                mem.Parent = null;
                mem.Children.Clear();
            }

            Dwgc_Data.ResetChildAndParent(0, zaojia_property.dwgc_data.gZhys.gDicFbfx);
        }
        #endregion

        #region 根据 依数id 分配 所有依数项 的父级和子集
        /// <summary>
        /// 根据 依数id 分配 所有依数项 的父级和子集
        /// </summary>
        public static void ChuliParentAndChildrenZhys(ZaoJia_Property zaojia_property)
        {
            // Union merges the three lists and drops equal items, so an item present in two of
            // them is cleared once. Each list is then rebuilt from root 0 separately.
            IEnumerable<ZaoJia_GC_Zhys> all_zhys = zaojia_property.dwgc_data.gZhys.gDicFbfx
                                            .Union(zaojia_property.dwgc_data.gZhys.gDicZjCsxm)
                                            .Union(zaojia_property.dwgc_data.gZhys.gDicDjCsxm);

            foreach (ZaoJia_GC_Zhys mem in all_zhys)
            {
                mem.Parent = null;
                mem.Children.Clear();
            }

            Dwgc_Data.ResetChildAndParent(0, zaojia_property.dwgc_data.gZhys.gDicFbfx);
            Dwgc_Data.ResetChildAndParent(0, zaojia_property.dwgc_data.gZhys.gDicZjCsxm);
            Dwgc_Data.ResetChildAndParent(0, zaojia_property.dwgc_data.gZhys.gDicDjCsxm);
        }
        #endregion

        #region 根据 依数id 分配 所有依数项 的父级和子集
        /// <summary>
        /// 根据 依数id 分配 所有依数项 的父级和子集
        /// </summary>
        public static void ChuliParentAndChildren(ObservableCollection<ZaoJia_GC_Zhys> ListZhys)
        {
            foreach (ZaoJia_GC_Zhys item in ListZhys)
            {
                item.Parent = null;
                item.Children.Clear();
            }
            Dwgc_Data.ResetChildAndParent(0, ListZhys);
        }
        #endregion

        #region 梳理 工程造价 类型 数据
        /// <summary>
        /// 根据 单位工程 的 Lb 梳理 Parent 和 Items
        /// </summary>
        public static void ResetChildAndParent(ObservableCollection<ZaoJia_Property> _ListDwgc)
        {
            ZaoJia_Property parent = null;
            ZaoJia_Property child = null;
            ZaoJia_Property child2 = null;

            ZaoJia_Property lchcl;

            #region 遍历整理 父类 和 子类 解决 绑定树形 无法刷新的问题
            // All links are cleared before rebuilding so that a bound tree view sees the change.
            // Order matters: Lb 1 starts a branch, Lb 2 attaches to the latest Lb 1, and Lb 3
            // attaches to the latest Lb 2, or to the latest Lb 1 when none follows it. Items
            // before the first Lb 1 stay unattached, and other Lb values are ignored.
            foreach (ZaoJia_Property item in _ListDwgc)
            {
                lchcl = item;
                lchcl.Parent = null;
                lchcl.Items.Clear();
            }

            foreach (ZaoJia_Property item in _ListDwgc)
            {
                lchcl = item;
                if (lchcl.Lb == 1)
                {
                    parent = lchcl;
                    // A new Lb 1 forgets the previous Lb 2, so a following Lb 3 attaches directly
                    // to this Lb 1.
                    child = null;
                    child2 = null;
                }
                if (lchcl.Lb == 2)
                {
                    child = lchcl;
                    child2 = null;
                    if (parent != null)
                    {
                        lchcl.Parent = parent;
                        parent.Items.Add(lchcl);
                    }
                }
                if (lchcl.Lb == 3)
                {
                    child2 = lchcl;
                    if (child != null)
                    {
                        lchcl.Parent = child;
                        child.Items.Add(lchcl);
                    }
                    else if (parent != null)
                    {
                        lchcl.Parent = parent;
                        parent.Items.Add(lchcl);
                    }
                }
            }
            #endregion
        }
        #endregion

        #region 【工程信息】的工具实现

        /// <summary>
        /// 分部分项修改【单位】【工程量】后处理定额子目、人材机信息
        /// </summary>
        public static void ChuliDezc(XmProject_Data xmpro, ZaoJia_Property zaojia_property, ZaoJia_GC_Zhys zhys)
        {
            List<ZaoJia_GC_Zhys> ListZhys = new List<ZaoJia_GC_Zhys>();
            ListZhys.Add(zhys);

            ChuliDezc(xmpro, zaojia_property, ListZhys);
        }
        /// <summary>
        /// 分部分项修改【单位】【工程量】后处理定额子目、人材机信息
        /// </summary>
        public static void ChuliDezc(XmProject_Data xmpro, ZaoJia_Property zaojia_property, List<ZaoJia_GC_Zhys> ListZhys)
        {
            // 1、重新计算【定额】
            // -----获取不带父级不带子集的【分部分项下的定额】列表
            // ---1)----第一步、梳理 【分部分项下的定额数据】的 PbParent 父级关系、Children 子集（没有当前项不进行梳理） 
            InitialDezcParentAndChildren(zaojia_property, ListZhys);
            // ---2)----第二步、生成待处理的【分部分项下的定额数据】列表（定额和人材机明细都要处理）
            // --------a、获取分部分项对应的依数id
            List<int> ListYsid = new List<int>();
            // Only Dezc items whose Ysid belongs to a changed bill item are passed on. The summary
            // therefore gains rows only for these items.
            ListYsid = ListZhys.Select(h => h.Ysid).ToList();
            // --------b、生成待处理的定额名细列表（含人材机定额明细）
            List<ZaoJia_GC_Dezc> ListTempDezc = zaojia_property.dwgc_data.gZhys.gDicDezc.Where(h => ListYsid.Contains(h.Ysid)).ToList();

            // 2、重新计算【人材机】时，需重新梳理【定额】数据
            List<ZaoJia_GC_Dezc> ListDezc = ListTempDezc.ToList();
            SummaryRcjHz(xmpro, zaojia_property, ListDezc);
        }
        /// <summary>
        ///  初始化工程造价定额、工料机汇总重新计算【定额】及【工料机汇总】数据关系
        /// </summary>
        public static void InitialDezcParentAndChildren(ZaoJia_Property zaojia_property, List<ZaoJia_GC_Zhys> ListZhys)
        {
            // --1、获取不带父级不带子集的定额列表
            // ---1)----获取分部分项对应的依数id
            List<int> ListYsid = new List<int>();
            // Dezc items are matched to bill items only through Ysid. With duplicate Ysid values
            // among ListZhys, the same items are attached to each of them.
            ListYsid = ListZhys.Select(h => h.Ysid).ToList();
            // ---2)----获取分部分项下的定额列表
            List<ZaoJia_GC_Dezc> ListTempDezc = zaojia_property.dwgc_data.gZhys.gDicDezc.Where(h => ListYsid.Contains(h.Ysid)).ToList();

            // --2、梳理 工料机汇总 和 依数项 的 父子关系
            foreach (ZaoJia_GC_Zhys zhys in ListZhys)
            {
                // Cleared before the AddRange below, so repeated calls do not duplicate entries.
                zhys.ListRcj.Clear();
            }

            // --3、重新整理 工程造价 定额 和 人材机 的关系，包含 Parent、Children、Next、Forward 的整理
            foreach (ZaoJia_GC_Dezc item in ListTempDezc)
            {
                item.DeParent = null;
                item.PbParent = null;
                item.Children = null;
                item.Next = null;
                item.Forward = null;
            }

            // --1)-----按照【定额的依数id】 Group By 成 key ListDezc 的数据结构
            var gpDezc = (from ZaoJia_GC_Dezc dezc in ListTempDezc
                          group dezc by new { dezc.Ysid }
                              into g
                              select new { listdercj = g.ToList(), key = g.Key }).ToList();

            // --2)-----梳理定额和人材机的父子关系
            var gp_join_Zhys = (from c1 in gpDezc
                                join c2 in ListZhys on c1.key.Ysid equals c2.Ysid
                                select new { listdercj = c1.listdercj, c2 }).ToList();
            // 获取依数项 的 父类
            if (gp_join_Zhys.Any())
            {
                foreach (var item in gp_join_Zhys)
                {
                    item.c2.ListRcj.AddRange(item.listdercj);

                    // 获取定额父类
                    foreach (ZaoJia_GC_Dezc item2 in item.c2.ListRcj)
                    {
                        item2.DeParent = item.c2;
                    }
                }
            }

            // 3、梳理父级为 定额行 PbParent 的 子集
            // --1)------梳理 依数项 中 PbParent指向 定额的项 的 子集
            // 获取依数项 中 PbParent指向 定额的项
            var tempdezc = from h in ListTempDezc where h.RcjID_pb > 0 select h;
            // Joins each parent, by the same Ysid and RcjID, to items whose RcjID_pb points at it.
            // Only items with RcjID_pb above 0 can be children.
            var gp_join_deparent = (from c1 in ListTempDezc
                          join c2 in tempdezc on new { c1.Ysid, c1.RcjID } equals new { c2.Ysid, RcjID = c2.RcjID_pb }
                          select new { c1, c2 }).ToList();
            // 获取 子集
            if (gp_join_deparent.Any())
            {
                foreach (var item in gp_join_deparent)
                {
                    // Children holds a single item. When a parent has several children, the last
                    // joined one remains.
                    item.c1.Children = item.c2;    // Children 子集
                    item.c2.PbParent = item.c1;     // PbParent 父级
                }
            }

            // 4、梳理【定额】的关联关系
            ZaoJia_GC_Dezc last = null;
            foreach (ZaoJia_GC_Zhys zhys in ListZhys)
            {
                if (zhys.ListRcj.Any())
                {
                    // --1.1)------第一次循环，设置没有父级的【关联关系】
                    List<ZaoJia_GC_Dezc> listnochild = zhys.ListRcj.Where(h => h.PbParent == null).ToList();
                    foreach (ZaoJia_GC_Dezc item in listnochild)
                    {
                        item.Forward = last;

                        if (last != null)
                        {
                            last.Next = item;
                        }
                        last = item;
                    }
                    last = null;

                    // --1.2)------第二次循环，设置有子集【关联关系】
                    // 将有子集的【定额】生成待处理列表
                    List<ZaoJia_GC_Dezc> listhaschild = zhys.ListRcj.Where(h => h.Children != null).ToList();
                    foreach (ZaoJia_GC_Dezc item in listhaschild)
                    {
                        // 串联 【定额】 的子集
                        var listtempdezc = zhys.ListRcj.Where(dezc => dezc.PbParent == item);
                        foreach (ZaoJia_GC_Dezc mem in listtempdezc)
                        {
                            mem.Forward = null;
                            mem.Next = null;
                        }
                        foreach (ZaoJia_GC_Dezc mem in listtempdezc)
                        {
                            mem.Forward = last;

                            if (last != null)
                            {
                                last.Next = mem;
                            }
                            last = mem;
                        }
                        // Each parent's children form their own chain, separate from the top-level
                        // chain.
                        last = null;
                    }
                    last = null;
                }
            }
        }
        #endregion

        #region 【分部分项】的工具实现

        /// <summary>
        /// 分部分项修改后影响相应的变量进行修改调整
        /// </summary>
        public static void ChuliFbfxData(ZaoJia_Property zaojia_property, List<ZaoJia_GC_Zhys> ListZhys)
        {
            List<int> ListYsid = new List<int>();
            // Every QdRcj list is cleared first, so a bill item without matching rows ends up
            // empty rather than keeping old entries.
            ListYsid = ListZhys.Select(h => h.Ysid).ToList();
            //删除旧工料机数据
            foreach (ZaoJia_GC_Zhys item in ListZhys)
            {
                item.QdRcj.Clear();
            }

            #region 清单工料机数据 挂载到 依数项上
            // 按照【清单的依数id】 Group By 成 key ListQdrcj 的数据结构
            var gpQdrcj = (from qdrcj in zaojia_property.dwgc_data.gZhys.gDicQdRcj
                          group qdrcj by new { qdrcj.Ysid }
                              into g
                              select new { listqdrcj = g.ToList(), key = g.Key }).ToList();
            // 将清单工料机数据挂载到 依数id 相同的依数项上
            var gp_join_Zhys = (from c1 in gpQdrcj
                                join c2 in ListZhys on c1.key.Ysid equals c2.Ysid
                                select new { listqdrcj = c1.listqdrcj, c2 }).ToList();
            if (gp_join_Zhys.Any())
            {
                foreach (var item in gp_join_Zhys)
                {
                    item.c2.QdRcj.AddRange(item.listqdrcj);
                }
            }
            #endregion
        }
        #endregion

        #region 【工料机汇总】的工具实现

        #region 根据 定额数据 汇总 工料机数据RcjHz
        /// <summary>
        /// 根据 定额数据 汇总 工料机数据RcjHz
        /// </summary>
        /// <param name="dwgc">单位工程对象</param>
        /// <param name="listDezc">定额数据记录</param>
        /// <param name="InitialDezcYgz">是否初始化定额单价和预算规则下的预算员圆整（仅仅套价时为真）</param>
        public static void SummaryRcjHz(XmProject_Data xmpro, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listDezc, bool InitialDezcYgz = true)
        {
            // --1、初始化 定额 中的预算员定价中包含 小数点的项
            if (InitialDezcYgz)
            {
                // Runs first because it can change Hsdj, Xxj and Sjfl on the same items that are
                // grouped below.
                InitialYgzDj(xmpro, dwgc, listDezc);
            }

            // ------2、根据 DezcList 生成 RcjHz 信息
            // ---2-1-----父级为空且子集为空的 人材机 合并
            var gprcj = from dezc in listDezc
                                        where dezc.RcjLb == 1 && dezc.Dw!="%" && dezc.Dw!="％" && dezc.PbParent==null && dezc.Children==null
                                        group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Xxj }
                                        into g
                                        select new { result = g };

            foreach (var item in gprcj)
            {
                var temp = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h =>
                    h.Bh == item.result.Key.Bh &&
                    h.Mc == item.result.Key.Mc &&
                    h.Dw == item.result.Key.Dw &&
                    h.Dej == item.result.Key.Dej &&
                    h.RcjLb == 1);
                if (temp == null)   // 不存在 插入行
                {
                    ZaoJia_GC_RcjHz zaojia_gc_rcjhz = new ZaoJia_GC_RcjHz();
                    zaojia_gc_rcjhz.Bh = item.result.Key.Bh;
                    zaojia_gc_rcjhz.Mc = item.result.Key.Mc;
                    zaojia_gc_rcjhz.Dw = item.result.Key.Dw;
                    zaojia_gc_rcjhz.Dej = item.result.Key.Dej;
                    zaojia_gc_rcjhz.Xxj = item.result.Key.Xxj;
                    zaojia_gc_rcjhz.RcjLb = 1;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(zaojia_gc_rcjhz);
                }
            }

            // ---2-2-----有父级或有子集的 未拆分 人材机（逐条汇总）
            var gprcj2 = from dezc in listDezc
                         where dezc.RcjLb == 1 && dezc.Dw != "%" && dezc.Dw != "％" &&
                         ((dezc.PbParent != null && !dezc.IsChaiFen) ||
                          (dezc.PbParent == null && dezc.Children != null && !dezc.IsChaiFen))
                         select dezc;

            foreach (ZaoJia_GC_Dezc item in gprcj2)
            {
                var temp = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h =>
                    h.Bh == item.Bh &&
                    h.Mc == item.Mc &&
                    h.Dw == item.Dw &&
                    h.Dej == item.Dej &&
                    h.RcjLb == 1);
                if (temp == null)    // 不存在 插入行
                {
                    ZaoJia_GC_RcjHz zaojia_gc_rcjhz = new ZaoJia_GC_RcjHz();
                    zaojia_gc_rcjhz.Bh = item.Bh;
                    zaojia_gc_rcjhz.Mc = item.Mc;
                    zaojia_gc_rcjhz.Dw = item.Dw;
                    zaojia_gc_rcjhz.Dej = item.Dej;
                    zaojia_gc_rcjhz.Xxj = item.Xxj;
                    zaojia_gc_rcjhz.RcjLb = item.RcjLb;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(zaojia_gc_rcjhz);
                }
            }

            // ---3-----工价材料汇总
            // ---3-1-----定额拆分出的工价材料【汇总到合并的人材机上面】
            var gpgjcl = from dezc in listDezc
                         where dezc.RcjLb == 2 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent == null && dezc.Children == null
                         group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Hsdj, dezc.Sjfl, dezc.Csdj, dezc.RcjLbMx }
                             into g
                             select new { result = g };

            foreach (var item in gpgjcl)
            {
                // The material lookup adds RcjLbMx but ignores Hsdj, Sjfl and Csdj. The first
                // group with a given key therefore decides the stored prices.
                var temp = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h =>
                    h.Bh == item.result.Key.Bh &&
                    h.Mc == item.result.Key.Mc &&
                    h.Dw == item.result.Key.Dw &&
                    h.Dej == item.result.Key.Dej &&
                    h.RcjLbMx == item.result.Key.RcjLbMx &&
                    h.RcjLb == 2);
                if (temp == null)    // 不存在插入父行
                {
                    ZaoJia_GC_RcjHz zaojia_gc_rcjhz = new ZaoJia_GC_RcjHz();
                    zaojia_gc_rcjhz.Bh = item.result.Key.Bh;
                    zaojia_gc_rcjhz.Mc = item.result.Key.Mc;
                    zaojia_gc_rcjhz.Dw = item.result.Key.Dw;
                    zaojia_gc_rcjhz.Dej = item.result.Key.Dej;
                    zaojia_gc_rcjhz.Hsdj = item.result.Key.Hsdj;
                    zaojia_gc_rcjhz.Sjfl = item.result.Key.Sjfl;
                    zaojia_gc_rcjhz.Csdj = item.result.Key.Csdj;
                    zaojia_gc_rcjhz.RcjLb = 2;
                    zaojia_gc_rcjhz.RcjLbMx = item.result.Key.RcjLbMx;
                    zaojia_gc_rcjhz.IsZycl = true;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(zaojia_gc_rcjhz);
                }
            }

            // ---3-2-----有父级或有子集的 未拆分 工价材料（逐条汇总）
            var gpgjcl2 = from dezc in listDezc
                         where dezc.RcjLb == 2 && dezc.Dw != "%" && dezc.Dw != "％" &&
                         ((dezc.PbParent != null && !dezc.IsChaiFen) ||
                          (dezc.PbParent == null && dezc.Children != null && !dezc.IsChaiFen))
                          select dezc;

            foreach (ZaoJia_GC_Dezc item in gpgjcl2)
            {
                var temp = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h =>
                    h.Bh == item.Bh &&
                    h.Mc == item.Mc &&
                    h.Dw == item.Dw &&
                    h.Dej == item.Dej &&
                    h.RcjLbMx == item.RcjLbMx &&
                    h.RcjLb == 2);
                if (temp == null)    // 不存在插入父行
                {
                    ZaoJia_GC_RcjHz zaojia_gc_rcjhz = new ZaoJia_GC_RcjHz();
                    zaojia_gc_rcjhz.Bh = item.Bh;
                    zaojia_gc_rcjhz.Mc = item.Mc;
                    zaojia_gc_rcjhz.Dw = item.Dw;
                    zaojia_gc_rcjhz.Dej = item.Dej;
                    zaojia_gc_rcjhz.Hsdj = item.Hsdj;
                    zaojia_gc_rcjhz.Sjfl = item.Sjfl;
                    zaojia_gc_rcjhz.Csdj = item.Csdj;
                    zaojia_gc_rcjhz.RcjLb = item.RcjLb;
                    zaojia_gc_rcjhz.RcjLbMx = item.RcjLbMx;
                    zaojia_gc_rcjhz.IsZycl = true;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(zaojia_gc_rcjhz);
                }
            }

            // ------4、根据 DezcList 生成 RcjList 信息
            // ---4-1-1-----人工合并（父级为空的 已拆分 人工）
            var gprgf = from dezc in listDezc
                        where dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent == null && dezc.IsChaiFen
                        group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Hsdj, dezc.Sjfl, dezc.Csdj, dezc.IsChaiFen }
                        into g
                        select new { result = g };

            foreach (var item in gprgf)
            {
                var temp = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h =>
                    h.Bh == item.result.Key.Bh &&
                    h.Mc == item.result.Key.Mc &&
                    h.Dw == item.result.Key.Dw &&
                    h.Dej == item.result.Key.Dej &&
                    h.IsChaiFen == item.result.Key.IsChaiFen &&
                    h.RcjLb == 3 &&
                    h.RcjLbMx == 0);
                if (temp == null)    // 不存在 插入行
                {
                    ZaoJia_GC_RcjHz zaojia_gc_rcjhz = new ZaoJia_GC_RcjHz();
                    zaojia_gc_rcjhz.Bh = item.result.Key.Bh;
                    zaojia_gc_rcjhz.Mc = item.result.Key.Mc;
                    zaojia_gc_rcjhz.Dw = item.result.Key.Dw;
                    zaojia_gc_rcjhz.Dej = item.result.Key.Dej;
                    zaojia_gc_rcjhz.Hsdj = item.result.Key.Hsdj;
                    zaojia_gc_rcjhz.Sjfl = item.result.Key.Sjfl;
                    zaojia_gc_rcjhz.Csdj = item.result.Key.Csdj;
                    zaojia_gc_rcjhz.IsChaiFen = item.result.Key.IsChaiFen;
                    zaojia_gc_rcjhz.RcjLb = 3;
                    zaojia_gc_rcjhz.RcjLbMx = 0;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(zaojia_gc_rcjhz);
                }
            }

            // ---4-1-2-----人工合并（父级为空的 未拆分 人工）
            var gprgf2 = from dezc in listDezc
                        where dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent == null && !dezc.IsChaiFen
                        group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Hsdj, dezc.Sjfl, dezc.Csdj, dezc.IsChaiFen }
                        into g
                        select new { result = g };

            foreach (var item in gprgf2)
            {
                var temp = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h =>
                    h.Bh == item.result.Key.Bh &&
                    h.Mc == item.result.Key.Mc &&
                    h.Dw == item.result.Key.Dw &&
                    h.Dej == item.result.Key.Dej &&
                    h.IsChaiFen == item.result.Key.IsChaiFen &&
                    h.RcjLb == 3 &&
                    h.RcjLbMx == 0);
                if (temp == null)    // 不存在 插入行
                {
                    ZaoJia_GC_RcjHz zaojia_gc_rcjhz = new ZaoJia_GC_RcjHz();
                    zaojia_gc_rcjhz.Bh = item.result.Key.Bh;
                    zaojia_gc_rcjhz.Mc = item.result.Key.Mc;
                    zaojia_gc_rcjhz.Dw = item.result.Key.Dw;
                    zaojia_gc_rcjhz.Dej = item.result.Key.Dej;
                    zaojia_gc_rcjhz.Hsdj = item.result.Key.Hsdj;
                    zaojia_gc_rcjhz.Sjfl = item.result.Key.Sjfl;
                    zaojia_gc_rcjhz.Csdj = item.result.Key.Csdj;
                    zaojia_gc_rcjhz.IsChaiFen = item.result.Key.IsChaiFen;
                    zaojia_gc_rcjhz.RcjLb = 3;
                    zaojia_gc_rcjhz.RcjLbMx = 0;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(zaojia_gc_rcjhz);
                }
            }

            // ---4-2-1-----有父级的 已拆分 人工（逐条汇总）
            var gprgf3 = from dezc in listDezc
                        where dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent != null && dezc.IsChaiFen
                        select dezc;

            foreach (ZaoJia_GC_Dezc item in gprgf3)
            {
                var temp = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h =>
                    h.Bh == item.Bh &&
                    h.Mc == item.Mc &&
                    h.Dw == item.Dw &&
                    h.Dej == item.Dej &&
                    h.IsChaiFen == item.IsChaiFen &&
                    h.RcjLb == 3 &&
                    h.RcjLbMx == 0);
                if (temp == null)    // 不存在 插入行
                {
                    ZaoJia_GC_RcjHz zaojia_gc_rcjhz = new ZaoJia_GC_RcjHz();
                    zaojia_gc_rcjhz.Bh = item.Bh;
                    zaojia_gc_rcjhz.Mc = item.Mc;
                    zaojia_gc_rcjhz.Dw = item.Dw;
                    zaojia_gc_rcjhz.Dej = item.Dej;
                    zaojia_gc_rcjhz.Hsdj = item.Hsdj;
                    zaojia_gc_rcjhz.Sjfl = item.Sjfl;
                    zaojia_gc_rcjhz.Csdj = item.Csdj;
                    zaojia_gc_rcjhz.IsChaiFen = item.IsChaiFen;
                    zaojia_gc_rcjhz.RcjLb = item.RcjLb;
                    zaojia_gc_rcjhz.RcjLbMx = item.RcjLbMx;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(zaojia_gc_rcjhz);
                }
            }

            // ---4-2-2-----有父级的 未拆分 人工（逐条汇总）
            var gprgf4 = from dezc in listDezc
                         where dezc.RcjLb == 3 && dezc.RcjLbMx == 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent != null && !dezc.IsChaiFen
                         select dezc;

            foreach (ZaoJia_GC_Dezc item in gprgf4)
            {
                var temp = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h =>
                    h.Bh == item.Bh &&
                    h.Mc == item.Mc &&
                    h.Dw == item.Dw &&
                    h.Dej == item.Dej &&
                    h.IsChaiFen == item.IsChaiFen &&
                    h.RcjLb == 3 &&
                    h.RcjLbMx == 0);
                if (temp == null)    // 不存在 插入行
                {
                    ZaoJia_GC_RcjHz zaojia_gc_rcjhz = new ZaoJia_GC_RcjHz();
                    zaojia_gc_rcjhz.Bh = item.Bh;
                    zaojia_gc_rcjhz.Mc = item.Mc;
                    zaojia_gc_rcjhz.Dw = item.Dw;
                    zaojia_gc_rcjhz.Dej = item.Dej;
                    zaojia_gc_rcjhz.Hsdj = item.Hsdj;
                    zaojia_gc_rcjhz.Sjfl = item.Sjfl;
                    zaojia_gc_rcjhz.Csdj = item.Csdj;
                    zaojia_gc_rcjhz.RcjLb = item.RcjLb;
                    zaojia_gc_rcjhz.RcjLbMx = item.RcjLbMx;
                    zaojia_gc_rcjhz.IsChaiFen = item.IsChaiFen;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(zaojia_gc_rcjhz);
                }
            }

            // ---4-3-----定额拆分出的工费材料（父级为【已拆分】的顶层定额）
            var gpgjcl7 = from dezc in listDezc
                          where dezc.RcjLb == 3 && dezc.RcjLbMx != 0 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.PbParent != null
                          && dezc.PbParent.PbParent == null && dezc.PbParent.IsChaiFen
                          group dezc by new { dezc.Bh, dezc.Mc, dezc.Dw, dezc.Dej, dezc.Hsdj, dezc.Sjfl, dezc.Csdj, dezc.RcjLbMx }
                         into g
                         select new { result = g };

            foreach (var item in gpgjcl7)
            {
                var temp = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h =>
                    h.Bh == item.result.Key.Bh &&
                    h.Mc == item.result.Key.Mc &&
                    h.Dw == item.result.Key.Dw &&
                    h.Dej == item.result.Key.Dej &&
                    h.RcjLbMx == item.result.Key.RcjLbMx &&
                    h.RcjLb == 3);
                if (temp == null)    // 不存在插入父行
                {
                    ZaoJia_GC_RcjHz zaojia_gc_rcjhz = new ZaoJia_GC_RcjHz();
                    zaojia_gc_rcjhz.Bh = item.result.Key.Bh;
                    zaojia_gc_rcjhz.Mc = item.result.Key.Mc;
                    zaojia_gc_rcjhz.Dw = item.result.Key.Dw;
                    zaojia_gc_rcjhz.Dej = item.result.Key.Dej;
                    zaojia_gc_rcjhz.Hsdj = item.result.Key.Hsdj;
                    zaojia_gc_rcjhz.Sjfl = item.result.Key.Sjfl;
                    zaojia_gc_rcjhz.Csdj = item.result.Key.Csdj;
                    zaojia_gc_rcjhz.IsChaiFen = false;
                    zaojia_gc_rcjhz.RcjLb = 3;
                    zaojia_gc_rcjhz.RcjLbMx = item.result.Key.RcjLbMx;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(zaojia_gc_rcjhz);
                }
            }

            // ---4-4-----定额拆分出的第三层工费材料（逐条汇总）
            var gpgjcl9 = from dezc in listDezc
                          where dezc.RcjLb == 3 && dezc.Dw != "%" && dezc.Dw != "％" && dezc.RcjLbMx != 0 && dezc.PbParent != null && dezc.PbParent.PbParent != null 
                          && dezc.PbParent.PbParent.PbParent==null
                          select dezc;

            foreach (ZaoJia_GC_Dezc item in gpgjcl9)
            {
                var temp = dwgc.dwgc_data.gGchz.gDicRcjHz.FirstOrDefault(h =>
                    h.Bh == item.Bh &&
                    h.Mc == item.Mc &&
                    h.Dw == item.Dw &&
                    h.Dej == item.Dej &&
                    h.RcjLbMx == item.RcjLbMx &&
                    h.RcjLb == 3);
                if (temp == null)    // 不存在插入父行
                {
                    ZaoJia_GC_RcjHz zaojia_gc_rcjhz = new ZaoJia_GC_RcjHz();
                    zaojia_gc_rcjhz.Bh = item.Bh;
                    zaojia_gc_rcjhz.Mc = item.Mc;
                    zaojia_gc_rcjhz.Dw = item.Dw;
                    zaojia_gc_rcjhz.Dej = item.Dej;
                    zaojia_gc_rcjhz.Hsdj = item.Hsdj;
                    zaojia_gc_rcjhz.Sjfl = item.Sjfl;
                    zaojia_gc_rcjhz.Csdj = item.Csdj;
                    zaojia_gc_rcjhz.IsChaiFen = false;
                    zaojia_gc_rcjhz.RcjLb = item.RcjLb;
                    zaojia_gc_rcjhz.RcjLbMx = item.RcjLbMx;
                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(zaojia_gc_rcjhz);
                }
            }
        }
        #endregion

        #region 初始化预算员定价中包含 小数点的项 预算员定价中包含 小数点的项
        /// <summary>
        /// 初始化预算员定价中包含 小数点的项
        /// </summary>
        public static void InitialYgzDj(XmProject_Data xmpro, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listDezc)
        {
            // --1、找到 “定额” 中的 预算员定价中包含 小数点的项
            var result = (from a1_dezc in listDezc
                          join a2_rcjhz in dwgc.dwgc_data.gGchz.gDicRcjHz on
                            new { a1_dezc.Bh, a1_dezc.Mc, a1_dezc.Dw, a1_dezc.Dej, a1_dezc.RcjLb, a1_dezc.RcjLbMx } equals
                            new { a2_rcjhz.Bh, a2_rcjhz.Mc, a2_rcjhz.Dw, a2_rcjhz.Dej, a2_rcjhz.RcjLb, a2_rcjhz.RcjLbMx }
                          where a1_dezc.Hsdj == 0
                          select new { a1_dezc }).ToList();

            var listResult = result.Select(h => h.a1_dezc).ToList();    // 重新提取出 定额 表达式的 【GcDataArrange】匿名类型

            // --2-1、定额所有数据重新生成 到 临时变量中，并去除【定额】中的【预算员定价中包含 小数点的项】
            List<ZaoJia_GC_Dezc> listDezcTemp = listDezc.ToList();
            // Except compares by the type's equality. Duplicates in listDezc also collapse to one
            // entry.
            listDezcTemp = listDezcTemp.Except(listResult).ToList();

            // --2-2、对 【定额】中的 设计价（定额）= 0，且预算价或消耗价不为0的进行赋值
            var listTempData = listDezcTemp.Where(h => h.Hsdj == 0 && (h.PbLb != 3 || !h.IsChaiFen));

            foreach (ZaoJia_GC_Dezc item in listTempData)
            {
                // For RcjLb 1, a zero Xxj takes the Dej value and rate 0. A non-zero Xxj becomes
                // both prices with rate 0.
                if (item.RcjLb == 1)
                {
                    if (item.Xxj == 0)    // 除去拆分后的人材机数据
                    {
                        item.Hsdj = item.Dej;            // 若 消耗价 为0，设计价 付给 定额基价
                        UpdateOneDezcYgzdj(xmpro, dwgc, item, 1);     // 更新后影响预算员调价
                    }
                    else
                    {
                        item.Csdj = item.Xxj;            // 若 消耗价 不为0，设计价 付给 设计(消耗价)
                        item.Hsdj = item.Xxj;
                        item.Sjfl = 0;
                    }
                }
                else
                {
                    if (item.Sjfl == 0)                   // 除去拆分后的人材机数据
                    {
                        // Only items without a rate get the default rate, chosen from the rule
                        // value, RcjLb and RcjLbMx.
                        InitialYgzDezcSjfl(xmpro, item);        // 【定额】（无税费率）赋值初始化税费率

                        if (item.Xxj == 0)
                        {
                            item.Xxj = item.Dej;            // 若 消耗价 为0，设计价 付給 定额基价
                            UpdateOneDezcYgzdj(xmpro, dwgc, item, 0);         // 更新后影响预算员调价
                        }
                        else
                        {
                            item.Hsdj = item.Xxj;            // 消耗价 赋值给 含税价
                            UpdateOneDezcYgzdj(xmpro, dwgc, item, 1);               // 更新后影响预算员调价
                        }
                    }
                    else                                  // 除去拆分后的人材机数据（已经有 Sjfl税费率）
                    {
                        if (item.Xxj == 0)
                        {
                            item.Xxj = item.Dej;            // 若 消耗价 为0，设计价 付给 定额基价
                            UpdateOneDezcYgzdj(xmpro, dwgc, item, 0);         // 更新后影响预算员调价
                        }
                        else
                        {
                            // When the item already has a rate, JSFF decides whether Xxj seeds the
                            // tax-exclusive price or the tax-inclusive price.
                            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())   // 增值税一般计税
                            {
                                item.Csdj = item.Xxj;            // 消耗价 赋值给 不含税价
                                UpdateOneDezcYgzdj(xmpro, dwgc, item, 2);
                            }
                            else     // 经典计税
                            {
                                item.Hsdj = item.Xxj;            // 消耗价 赋值给 含税价
                                UpdateOneDezcYgzdj(xmpro, dwgc, item, 1);               // 更新后影响预算员调价
                            }
                        }
                    }
                }
            }

            // --3-1、含税价与不含税价相同且有税费率的【定额】重新计算
            foreach (ZaoJia_GC_Dezc item in listDezcTemp.Where(h => h.Sjfl != 0 && h.Hsdj == h.Csdj && h.Hsdj != 0 && !h.IsChaiFen))
            {
                UpdateOneDezcYgzdj(xmpro, dwgc, item, 1);            // 此处的【item】中必有税费
            }
        }
        #endregion

        #region > 【人材机汇总界面】的工具实现

        #region 根据 定额数据 汇总 工料机数据RcjHz
        /// <summary>
        /// 根据 定额数据 汇总 工料机数据RcjHz
        /// 程序基本执行顺序 listDezc -> rcjhz
        /// </summary>
        public static void TZRcjHzFromDezc(XmProject_Data xmpro, ZaoJia_Property zaojia_property, ZaoJia_GC_Dezc Dezc)
        {
            List<ZaoJia_GC_Dezc> listDezc = new List<ZaoJia_GC_Dezc>();
            listDezc.Add(Dezc);
            SummaryRcjHz(xmpro, zaojia_property, listDezc);
        }
        /// <summary>
        /// 根据 定额数据 汇总 工料机数据RcjHz
        /// </summary>
        /// <param name="zaojia_property">单位工程对象</param>
        /// <param name="listDezc">定额数据记录</param>
        /// <param name="InitialDezcYgz">是否初始化定额单价和预算规则下的预算员圆整（仅仅套价时为真）</param>
        public static void TZRcjHzFromDezc(XmProject_Data xmpro, ZaoJia_Property zaojia_property, List<ZaoJia_GC_Dezc> listDezc, bool InitialDezcYgz = true)
        {
            SummaryRcjHz(xmpro, zaojia_property, listDezc, InitialDezcYgz);
        }
        #endregion

        #region // 更新工料机数据表的信息消耗价以及消耗价赋值的 含税价和不含税价
        /// <summary>
        /// 更新工料机数据表的信息消耗价以及消耗价赋值的【含税价】和【不含税价】
        /// </summary>
        public static void UpdateRcjHzXxjFromDezc(ZaoJia_Property zaojia_property, ZaoJia_GC_Dezc Dezc, UndoRedos.UndoRedoRcjHz cmd)
        {
            List<ZaoJia_GC_Dezc> listDezc = new List<ZaoJia_GC_Dezc> { Dezc };
            UpdateRcjXxj(zaojia_property, listDezc, cmd);
        }
#if WPF
        /// <summary>
        /// WPF 调用形式（含项目数据）；cmd 为空时不记录撤销数据
        /// </summary>
        public static void UpdateRcjHzXxjFromDezc(XmProject_Data xmpro, ZaoJia_Property zaojia_property, ZaoJia_GC_Dezc Dezc, UndoRedos.UndoRedoRcjHz cmd = null)
        {
            UpdateRcjHzXxjFromDezc(zaojia_property, Dezc, cmd);
        }
#endif
        /// <summary>
        /// 更新工料机数据表的信息消耗价以及消耗价赋值的【含税价】和【不含税价】(除去 %数据项 和 主要材料构成项)
        /// </summary>
        private static void UpdateRcjXxj(ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listDezc, UndoRedos.UndoRedoRcjHz cmd)
        {
            // Percent units (both half- and full-width) and RcjLbMx 12 items never reach the
            // summary table from here.
            foreach (ZaoJia_GC_Dezc item in listDezc.Where(h => h.Dw != "%" && h.Dw != "％" && h.RcjLbMx != 12))     // 除去 %项 和 主要材料构成项
            {
                // 获取对应的 rcjhz 数据
                var result = (from c1 in dwgc.dwgc_data.gGchz.gDicRcjHz
                              where c1.Bh == item.Bh &&
                              c1.Mc == item.Mc &&
                              c1.Dw == item.Dw &&
                              c1.Dej == item.Dej &&
                              c1.RcjLbMx == item.RcjLbMx &&
                              c1.IsChaiFen == item.IsChaiFen &&     // 人工机械1、人工机械2、材料 三者价格均不相同
                              c1.RcjLb == item.RcjLb
                              select c1).FirstOrDefault();

                // 若不存在,存人工料机数据表
                if (result == null)
                {
                    ZaoJia_GC_RcjHz zaojia_gc_rcjhz = new ZaoJia_GC_RcjHz();
                    zaojia_gc_rcjhz.Bh = item.Bh;
                    zaojia_gc_rcjhz.Mc = item.Mc;
                    zaojia_gc_rcjhz.Dw = item.Dw;
                    zaojia_gc_rcjhz.Dej = item.Dej;
                    zaojia_gc_rcjhz.Xxj = item.Xxj;
                    zaojia_gc_rcjhz.Csdj = item.Csdj;
                    zaojia_gc_rcjhz.Hsdj = item.Hsdj;
                    zaojia_gc_rcjhz.Sjfl = item.Sjfl;
                    zaojia_gc_rcjhz.IsChaiFen = item.IsChaiFen;
                    zaojia_gc_rcjhz.RcjLb = item.RcjLb;
                    zaojia_gc_rcjhz.RcjLbMx = item.RcjLbMx;
                    if (zaojia_gc_rcjhz.RcjLb == 2) zaojia_gc_rcjhz.IsZycl = true;

                    // EditFlag is set on both insert and update.
                    zaojia_gc_rcjhz.EditFlag = 1;

                    dwgc.dwgc_data.gGchz.gDicRcjHz.Add(zaojia_gc_rcjhz);
                }
                // 存在直接更新信息价
                else
                {
                    if (cmd != null)
                    {
                        // Called before the assignments below, so the undo entry is taken while
                        // the old values are still in place.
                        List<string> propety = new List<string>();
                        propety.Add("Xxj");
                        propety.Add("Csdj");
                        propety.Add("Hsdj");
                        propety.Add("Sjfl");
                        cmd.AddData(UndoRedos.ObjType.RcjHz, result, false, propety, UndoRedos.Operate.Change, UndoRedos.NeedCal.ParentAndChild);
                    }

                    result.Xxj = item.Xxj;
                    result.Csdj = item.Csdj;
                    result.Hsdj = item.Hsdj;
                    result.Sjfl = item.Sjfl;
                    result.EditFlag = 1;
                }
            }
        }
        #endregion

#if WPF
        /// <summary>
        /// 重设定额章节的父子关系: each row hangs under the nearest row before it of a lower level (Cch 1–7).
        /// </summary>
        public static void ResetChildAndParentOldDe(ObservableCollection<ZaoJia_De_Dwgj> _ListGcljss)
        {
            ZaoJia_De_Dwgj[] h = new ZaoJia_De_Dwgj[8];
            foreach (ZaoJia_De_Dwgj item1 in _ListGcljss)
            {
                item1.Parent = null;
                item1.Children.Clear();
            }
            foreach (ZaoJia_De_Dwgj item1 in _ListGcljss)
            {
                if (item1.Cch < 1 || item1.Cch > 7) continue;
                for (int i = item1.Cch - 1; i >= 1; i--)
                {
                    if (h[i] == null) continue;
                    item1.Parent = h[i];
                    h[i].Children.Add(item1);
                    break;
                }
                h[item1.Cch] = item1;
                for (int i = item1.Cch + 1; i <= 7; i++) h[i] = null;
            }
        }
#endif

        #region // 根据子目编码获取定额库编号
        /// <summary>
        /// 根据子目编码获取定额库编号
        /// </summary>
        /// <param name="StrZyBJ">子目编号</param>
        public static string GetDekIDByZybj(string StrZyBJ)
        {
            // Returns the DekId of the first match in list order. When there is no match, the
            // result is an empty string.
            var result = from h in GlobalZaoJia.gSet.DeData.DeList
                         where h.Zybj == StrZyBJ
                         select h;

            if (result.Any())
            {
                return result.First().DekId;
            }
            else
                return "";
        }
        #endregion

        #region // 根据定额库编号获取定额库名称
        /// <summary>
        /// 根据定额库编号获取定额库名称
        /// </summary>
        /// <param name="StrDekID">Dek编号</param>
        public static string GetDekMcByDekID(string StrDekID)
        {
            var result = from DeList h in GlobalZaoJia.gSet.DeData.DeList
                         where h.DekId == StrDekID
                         select h;

            if (result.Any())
            {
                return result.First().DekMc;
            }
            else
                return "";
        }
        #endregion

        #region // 根据编目获取定额库编号
        /// <summary>
        /// 根据编目获取定额库编号
        /// </summary>
        /// <param name="StrZyTz">编目</param>
        public static string GetDekIDbyBm(string StrZyTz)
        {
            string StrTzz = string.Empty;

            // Only the listed codes map to a value. Any other code returns before the list is
            // searched.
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

            if (StrTzz == "")
            {
                return "";
            }

            var result = from DeList h in GlobalZaoJia.gSet.DeData.DeList
                         where h.Tzz == StrTzz
                         select h;

            if (result.Any())
            {
                return result.First().DekId;
            }
            else
                return "";
        }
        #endregion

        #region // 根据定额库名称获取定额库编号
        /// <summary>
        /// 根据定额库名称获取定额库编号
        /// </summary>
        /// <param name="strdemc">定额库名称</param>
        public static string GetDekIDbyMc(string strdemc)
        {
            var result = from DeList h in GlobalZaoJia.gSet.DeData.DeList
                         where h.DekMc == strdemc
                         select h;

            if (result.Any())
            {
                return result.First().DekId;
            }
            else
                return "";
        }
        #endregion

        #region // 根据专业获取定额库编号
        /// <summary>
        /// 根据专业获取定额库编号
        /// </summary>
        /// <param name="strZy">专业</param>
        public static string GetDekIDbyZy(string strZy)
        {
            string StrBj = "";

            // An unlisted name leaves StrBj unchanged and still searches the list.
            switch (strZy)
            {
                case "土建":
                    StrBj = "14土";
                    break;
                case "装饰":
                    StrBj = "14土";
                    break;
                case "安装":
                    StrBj = "14安";
                    break;
                case "市政":
                    StrBj = "14市";
                    break;
                case "园林":
                    StrBj = "07园";
                    break;
                case "修缮土建":
                    StrBj = "09修土";
                    break;
                case "修缮安装":
                    StrBj = "09修安";
                    break;
                case "修缮加固":
                    StrBj = "09修固";
                    break;
                case "轨道":
                    StrBj = "13轨道";
                    break;
                case "管廊土建":
                    StrBj = "18管廊";
                    break;
                case "管廊安装":
                    StrBj = "18管廊";
                    break;
                default:
                    break;
            }

            var result = from DeList h in GlobalZaoJia.gSet.DeData.DeList
                         where h.Zybj == StrBj
                         select h;
            if (result.Any())
            {
                return result.First().DekId;
            }
            else
                return "";
        }
        #endregion

        #region // 根据定额库编号获取专业编号
        /// <summary>
        /// 根据定额库编号获取专业编号
        /// </summary>
        /// <param name="strDekID">定额库编号</param>
        public static string GetZyBjByDekID(string strDekID)
        {
            var result = from DeList h in GlobalZaoJia.gSet.DeData.DeList
                         where h.DekId == strDekID
                         select h;

            if (result.Any())
            {
                return result.First().Zybj;
            }
            else
                return "";
        }
        #endregion

        #region // 检查该定额文件是否是授权文件
        /// <summary>
        /// 检查该定额文件是否是授权文件
        /// </summary>
        /// <param name="strDekId">定额库编号</param>
        public static bool IsDeFileExist(string strDekId)
        {
            var result = from DeList h in GlobalZaoJia.gSet.DeData.DeList
                         where h.DekId == strDekId
                         select h;

            if (result.Any())
            {
                // Returns the Isxz flag of the first match, and false when the DekId is not in the
                // list.
                return result.First().Isxz;
            }
            else
                return false;

        }
        #endregion

        #endregion

        #region 【技术措施界面】的工具实现

        #region 梳理 工程信息 类型 数据
        /// <summary>
        /// 根据 工程信息 数据汇总 Cch 数组梳理 Parent 和 Children
        /// </summary>
        public static void ResetChildAndParent(ObservableCollection<ZaoJia_GC_Gcljss> _ListGcljss)
        {
            ZaoJia_GC_Gcljss parent = null;
            ZaoJia_GC_Gcljss child = null;
            ZaoJia_GC_Gcljss child2 = null;

            ZaoJia_GC_Gcljss lchcl;

            #region 遍历整理 父类 和 子类 解决 绑定树形 无法刷新的问题
            // Same rebuild as the Lb overload, keyed on Cch. Items before the first Cch 1 stay
            // unattached.
            foreach (ZaoJia_GC_Gcljss item in _ListGcljss)
            {
                lchcl = item;
                lchcl.Parent = null;
                lchcl.Children.Clear();
            }
            foreach (ZaoJia_GC_Gcljss item in _ListGcljss)
            {
                lchcl = item;
                if (lchcl.Cch == 1)
                {
                    parent = lchcl;
                    child = null;
                    child2 = null;
                }
                if (lchcl.Cch == 2)
                {
                    child = lchcl;
                    child2 = null;
                    if (parent != null)
                    {
                        lchcl.Parent = parent;
                        parent.Children.Add(lchcl);
                    }
                }
                if (lchcl.Cch == 3)
                {
                    child2 = lchcl;
                    if (child != null)
                    {
                        lchcl.Parent = child;
                        child.Children.Add(lchcl);
                    }
                    else if (parent != null)
                    {
                        lchcl.Parent = parent;
                        parent.Children.Add(lchcl);
                    }
                }
            }
            #endregion
        }
        #endregion

        #endregion

        #region 【定额界面】的工具实现
        public static bool IsExistRcjHz(ZaoJia_Property dwgc, ZaoJia_GC_Dezc Dezc)
        {
            // Rows also differ by RcjLbMx and IsChaiFen, so the same Bh with another split state
            // counts as a different row.
            var result = from h in dwgc.dwgc_data.gGchz.gDicRcjHz
                         where h.Bh == Dezc.Bh &&
                         h.Mc == Dezc.Mc &&
                         h.Dw == Dezc.Dw &&
                         h.Dej == Dezc.Dej &&
                         h.RcjLbMx == Dezc.RcjLbMx &&
                         h.IsChaiFen == Dezc.IsChaiFen &&     // 人工机械1、人工机械2、材料 三者价格均不相同
                         h.RcjLb == Dezc.RcjLb
                         select h;

            if (result.Any())
            {
                return true;
            }
            else
                return false;
        }
        public static void TZRcjHzFromRcj(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz rcjhzNew, bool NeedForce, UndoRedos.UndoRedoRcjHz cmd = null)
        {
            // 在 rcjhz 中查找 该【定额】 对应的 【工料机汇总数据ZaoJia_GC_RcjHz】
            var temprcjhz = from h in dwgc.dwgc_data.gGchz.gDicRcjHz
                          where h.Bh == rcjhzNew.Bh &&
                          h.Mc == rcjhzNew.Mc &&
                          h.Dw == rcjhzNew.Dw &&
                          h.Dej == rcjhzNew.Dej &&
                          h.RcjLb == rcjhzNew.RcjLb
                          select h;

            #region 赋值税率，修正消耗价和设计价格
            // 查找 【设计(消耗)】 值，并对 【含税价】 和 【不含税价】 进行赋值
            InitialOneRcjhzItem(xmpro, dwgc, rcjhzNew);
            #endregion

            // 更新【工料机】含税【单价】 数据到 工料机汇总表 RcjHz 中

            #region // 在 rcjhz 中存在该定额数据 -> 修改
            if (temprcjhz.Any())
            {
                // Without NeedForce, existing rows keep their prices. Only a missing row is added.
                if (NeedForce)  // 界面操作 -> 影响力强
                {
                    // 更新工料机汇总表
                    foreach (ZaoJia_GC_RcjHz item in temprcjhz)
                    {
                        // Called before the four properties are overwritten, so the undo entry is
                        // taken while the old values are still in place.
                        if (cmd != null)
                        {
                            List<string> propety = new List<string>();
                            propety.Add("Xxj");
                            propety.Add("Csdj");
                            propety.Add("Hsdj");
                            propety.Add("Sjfl");
                            cmd.AddData(UndoRedos.ObjType.RcjHz, item, false, propety, UndoRedos.Operate.Change, UndoRedos.NeedCal.ParentAndChild);
                        }

                        item.Xxj = rcjhzNew.Xxj;
                        item.Csdj = rcjhzNew.Csdj;
                        item.Hsdj = rcjhzNew.Hsdj;
                        item.Sjfl = rcjhzNew.Sjfl;
                    }
                }
            }
            #endregion
            #region // 在 rcjhz 中存不存在  该定额数据  ->  新增
            else
            {
                // 若不存在,存工料机数据表
                ZaoJia_GC_RcjHz zaojia_gc_rcjhz = new ZaoJia_GC_RcjHz();
                zaojia_gc_rcjhz.Bh = rcjhzNew.Bh;
                zaojia_gc_rcjhz.Mc = rcjhzNew.Mc;
                zaojia_gc_rcjhz.Dw = rcjhzNew.Dw;
                zaojia_gc_rcjhz.Dej = rcjhzNew.Dej;
                zaojia_gc_rcjhz.Xxj = rcjhzNew.Xxj;
                zaojia_gc_rcjhz.Csdj = rcjhzNew.Csdj;
                zaojia_gc_rcjhz.Hsdj = rcjhzNew.Hsdj;
                zaojia_gc_rcjhz.Sjfl = rcjhzNew.Sjfl;
                zaojia_gc_rcjhz.RcjLb = rcjhzNew.RcjLb;
                zaojia_gc_rcjhz.RcjLbMx = rcjhzNew.RcjLbMx;
                // Material rows are flagged IsZycl as soon as they are created.
                if (zaojia_gc_rcjhz.RcjLb == 2) zaojia_gc_rcjhz.IsZycl = true;

                dwgc.dwgc_data.gGchz.gDicRcjHz.Add(zaojia_gc_rcjhz);
            }
            #endregion

        }
        #endregion

        #region 【人材机界面】的工具实现

        public static void UpdateRcjXxj(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz rcjhzitem, int intLx = 0)
        {
            UpdateRcjXxj_Two(xmpro, dwgc, rcjhzitem, intLx);
        }
#if WPF
        /// <summary>
        /// 根据de文件，更新sv文件中的数据
        /// </summary>
        public static void UpdateDeRcjFromDek(XmProject_Data xmpro, ZaoJia_De_RcjMx rcjhzitem, int intLx = 0)
        {
            switch (intLx)
            {
                // Type 3 is handled exactly like type 1.
                case 1://含税单价
                case 3:
                    if (rcjhzitem.RcjLb == 1)
                    {
                        rcjhzitem.Csdj = rcjhzitem.Hsdj;
                        rcjhzitem.Sjfl = 0;
                        rcjhzitem.Cbffl = 0;
                    }

                    if (rcjhzitem.RcjLb == 2)
                    {
                        // Category 2 and sub-category 11 (non-labour units) divide out the tax and
                        // add back tax times the overhead share. Example: TaxInclusivePrice 113,
                        // TaxRate 13, OverheadRate 50 gives 1.13 and 1 + 0.5 × 0.13 = 1.065, so
                        // 113 / 1.13 × 1.065 = 106.50.
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        decimal decadel = 1 + rcjhzitem.Cbffl / 100 * rcjhzitem.Sjfl / 100;
                        rcjhzitem.Csdj = (rcjhzitem.Hsdj / decade * decadel).Round(2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 0)
                    {
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        rcjhzitem.Csdj = (rcjhzitem.Hsdj / decade).Round(2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && rcjhzitem.Dw != "工日" && rcjhzitem.Dw != "工时")
                    {
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        decimal decadel = 1 + rcjhzitem.Cbffl / 100 * rcjhzitem.Sjfl / 100;
                        rcjhzitem.Csdj = (rcjhzitem.Hsdj / decade * decadel).Round(2);
                    }
                    // Labour-type units (工日/工时) under sub-category 11 carry no tax. The price
                    // passes through unchanged, and both rates are zeroed so later conversions
                    // stay one-to-one.
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && (rcjhzitem.Dw == "工日" || rcjhzitem.Dw == "工时"))
                    {
                        rcjhzitem.Csdj = rcjhzitem.Hsdj;
                        rcjhzitem.Dj = rcjhzitem.Hsdj;
                        rcjhzitem.Sjfl = 0;
                        rcjhzitem.Cbffl = 0;
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 12)
                    {
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        // Sub-category 12 keeps 4 decimal places. The other taxed categories keep
                        // 2.
                        rcjhzitem.Csdj = (rcjhzitem.Hsdj / decade).Round(4);
                    }
                    break;
                case 2://除税单价
                    if (rcjhzitem.RcjLb == 1)
                    {
                        rcjhzitem.Hsdj = rcjhzitem.Csdj;
                        rcjhzitem.Sjfl = 0;
                        rcjhzitem.Cbffl = 0;
                    }

                    if (rcjhzitem.RcjLb == 2)
                    {
                        // This is the inverse of the tax-inclusive case. Example: 106.50 × 1.13 /
                        // 1.065 = 113.00.
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        decimal decadel = 1 + rcjhzitem.Cbffl / 100 * rcjhzitem.Sjfl / 100;
                        rcjhzitem.Hsdj = (rcjhzitem.Csdj * decade / decadel).Round(2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 0)
                    {
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        rcjhzitem.Hsdj = (rcjhzitem.Csdj * decade).Round(2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && rcjhzitem.Dw != "工日" && rcjhzitem.Dw != "工时")
                    {
                        decimal decade = 1 + rcjhzitem.Sjfl / 100;
                        decimal decadel = 1 + rcjhzitem.Cbffl / 100 * rcjhzitem.Sjfl / 100;
                        rcjhzitem.Hsdj = (rcjhzitem.Csdj * decade / decadel).Round(2);
                    }
                    if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && (rcjhzitem.Dw == "工日" || rcjhzitem.Dw == "工时"))
                    {
                        rcjhzitem.Hsdj = rcjhzitem.Csdj;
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
            // UnitPrice always ends up as the tax-inclusive price, whichever field was edited.
            // Types 0 and other values change nothing but this line.
            rcjhzitem.Dj = rcjhzitem.Hsdj;
        }
#endif
        private static void InitialOneRcjhzItem(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz rcjhz)
        {
            // Copies Xxj into the price that matches JSFF, then derives the other price and the
            // summary columns from it.
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())   // 增值税一般计税
            {
                rcjhz.Csdj = rcjhz.Xxj;
                UpdateRcjXxj(xmpro, dwgc, rcjhz, 2);
            }
            else     // 经典计税
            {
                rcjhz.Hsdj = rcjhz.Xxj;
                UpdateRcjXxj(xmpro, dwgc, rcjhz, 1);
            }
        }

        #region 根据规则更新预算员，【定额】下的【设计】、【消耗】、【含税】、【不含税】、【税费率】 赋新值
        public static void UpdateOneDezcYgzdj(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Dezc dezc, int intLx)
        {
            UpdateOneDezcYgzdj_Two(xmpro, dwgc, dezc, intLx);
        }
        #endregion

        #region 【定额】（无税费率） 赋值初始化税费率
        /// <summary>
        /// 【定额】（无税费率） 赋值初始化税费率
        /// </summary>
        public static void InitialYgzDezcSjfl(XmProject_Data xmpro, ZaoJia_GC_Dezc item)
        {
            // Default rates, used when the rule value matches neither string checked below.
            // Materials get the first rate, and labour (RcjLbMx 0) gets the second.
            decimal Gc_Rcj = 13;
            decimal Gc_Rcj_Gc = 9;

            if (xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ") == "2018年5月1日后")
            {
                Gc_Rcj = 16; Gc_Rcj_Gc = 12;
            }

            if (xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ") == "2018年5月1日前")
            {
                Gc_Rcj = 17; Gc_Rcj_Gc = 12;
            }

            // These checks run in order, so the 工日 check last overrides the RcjLbMx 11 rate with
            // 0. RcjLb 1 items and other RcjLbMx values keep their existing Sjfl.
            if (item.RcjLb == 2)
            {
                item.Sjfl = Gc_Rcj;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 0)
            {
                item.Sjfl = Gc_Rcj_Gc;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 11)
            {
                item.Sjfl = Gc_Rcj;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 12)
            {
                item.Sjfl = 0;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 11 && item.Dw == "工日")
            {
                item.Sjfl = 0;
            }
        }
        #endregion

        #region 【工料机】（无税费率） 赋值初始化税费率
        /// <summary>
        /// 【工料机】（无税费率） 赋值初始化税费率
        /// </summary>
        public static void InitialYgzRcjHzSjfl(XmProject_Data xmpro, ZaoJia_GC_RcjHz item)
        {
            InitialYgzRcjHzSjfl(xmpro, null, item);
        }

        public static void InitialYgzRcjHzSjfl(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz item)
        {
            decimal Gc_Rcj = 13;
            decimal Gc_Rcj_Gc = 9;

            if (xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ") == "2018年5月1日后")
            {
                Gc_Rcj = 16; Gc_Rcj_Gc = 12;
            }

            if (xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ") == "2018年5月1日前")
            {
                Gc_Rcj = 17; Gc_Rcj_Gc = 12;
            }

            // Same rate table as InitialYgzDezcSjfl, applied to a summary row. The two copies must
            // be changed together.
            if (item.RcjLb == 2)
            {
                item.Sjfl = Gc_Rcj;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 0)
            {
                item.Sjfl = Gc_Rcj_Gc;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 11)
            {
                item.Sjfl = Gc_Rcj;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 12)
            {
                item.Sjfl = 0;
            }
            if (item.RcjLb == 3 && item.RcjLbMx == 11 && item.Dw == "工日")
            {
                item.Sjfl = 0;
            }
        }
        #endregion

        #region 初始化【定额】的消耗价、含税价、不含税价
        /// <summary>
        /// 将【定额】的消耗价、含税价、不含税价清零
        /// </summary>
        public static void InitialDezcXxjCsjHsj(ZaoJia_GC_Dezc dezc)
        {
            dezc.Xxj = 0;
            dezc.Hsdj = 0;
            dezc.Csdj = 0;
        }
        #endregion

        #region 【工料机】工价汇总子项根据 工程造价计价方式修改其【单价】
        /// <summary>
        /// 【工料机】工价汇总子项根据 工程造价计价方式修改其【单价】
        /// </summary>
        public static decimal GetRcjXxjAboutYgz(XmProject_Data xmpro, ZaoJia_GC_RcjHz rcjhz, decimal decDj)
        {
            return CalHsOrCsDj_Two(xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ"), decDj, rcjhz.Sjfl, 1);
        }
        #endregion

        #region 【定额】工价汇总子项根据 工程造价计价方式修改其【单价】
        /// <summary>
        /// 【定额】工价汇总子项根据 工程造价计价方式修改其【单价】
        /// </summary>
        /// <param name="strJsff">计价方式(经典计税、含税工程造价计价计税取定均价、不含税工程造价计价计税取定均价)</param>
        /// <param name="strYgzsltz">预算员定义的税率调整规则</param>
        /// <param name="dezc">定额</param>
        /// <param name="intLx">调整方式(1:【含税价】后消耗数据变更 2:【不含税价】后消耗数据变更)</param>
        public static void UpdateDezcYgzDej(string strJsff, string strYgzsltz, ZaoJia_GC_Dezc dezc, int intLx)
        {
            string StrYgzsltz = strYgzsltz;

            #region // 1:【含税价】后消耗数据变更
            // Only directions 1 and 2 do anything. Any other intLx leaves dezc untouched.
            if (intLx == 1)
            {
                // A zero rate returns before the RcjLb 1 reset, so such items keep Dej unchanged.
                if (dezc.Sjfl == 0)
                {
                    return;
                }

                if (dezc.RcjLb == 1)
                {
                    dezc.Sjfl = 0;
                }

                #region // 材料
                if (dezc.RcjLb == 2)
                {
                    dezc.Dej = CalHsOrCsDj_Two(StrYgzsltz, dezc.Dej, dezc.Sjfl, 1);
                }
                #endregion
                #region // 人工
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                {
                    decimal decSl = 1 + dezc.Sjfl / 100;
                    // Labour Dej is divided by 1 + rate and rounded to 2 places. RcjLbMx 12 uses 4
                    // places.
                    dezc.Dej = (dezc.Dej / decSl).Round(2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日")
                {
                    dezc.Dej = CalHsOrCsDj_Two(StrYgzsltz, dezc.Dej, dezc.Sjfl, 1);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw == "工日")
                {
                    dezc.Sjfl = 0;
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                {
                    decimal decSl = 1 + dezc.Sjfl / 100;
                    dezc.Dej = (dezc.Dej / decSl).Round(4);
                }
                #endregion
            }
            #endregion

            #region // 2:【不含税价】后消耗数据变更
            if (intLx == 2)
            {
                if (dezc.Sjfl == 0)
                {
                    return;
                }

                if (dezc.RcjLb == 1)
                {
                    dezc.Sjfl = 0;
                }

                #region // 材料
                if (dezc.RcjLb == 2)
                {
                    dezc.Dej = CalHsOrCsDj_Two(StrYgzsltz, dezc.Dej, dezc.Sjfl, 2);
                }
                #endregion
                #region // 人工
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                {
                    decimal decSl = 1 + dezc.Sjfl / 100;
                    // Direction 2 multiplies by 1 + rate instead of dividing. Worked example: Dej
                    // 100 at 9 becomes 109.00.
                    dezc.Dej = (dezc.Dej * decSl).Round(2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日")
                {
                    dezc.Dej = CalHsOrCsDj_Two(StrYgzsltz, dezc.Dej, dezc.Sjfl, 2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw == "工日")
                {
                    dezc.Sjfl = 0;
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                {
                    decimal decSl = 1 + dezc.Sjfl / 100;
                    dezc.Dej = (dezc.Dej * decSl).Round(4);
                }
                #endregion
            }
            #endregion
        }
        #endregion

        #region 【人材机汇总】工价汇总子项根据 工程造价计价方式修改其【单价】
        /// <summary>
        /// 【人材机汇总】工价汇总子项根据 工程造价计价方式修改其【单价】
        /// </summary>
        /// <param name="strJsff">计价方式(经典计税、含税工程造价计价计税取定均价、不含税工程造价计价计税取定均价)</param>
        /// <param name="strYgzsltz">预算员定义的税率调整规则</param>
        /// <param name="dezc">工料机汇总项</param>
        /// <param name="intLx">调整方式(0:基价变更引发调整，1:【含税价】后消耗数据变更 2:【不含税价】后消耗数据变更 3:按【含税价】处理)</param>
        public static void UpdateRcjhzYgzDej(string strJsff, string strYgzsltz, ZaoJia_GC_RcjHz dezc, int intLx)
        {
            string StrYgzsltz = strYgzsltz;
            int intLevel = intLx;

            #region // 0:基价变更引发调整
            // Direction 0 picks 2 or 1 from strJsff for anything except RcjLb 1. For RcjLb 1 it
            // only clears the rate, because intLevel stays 0 and neither branch below runs.
            if (intLx == 0)
            {
                if (dezc.RcjLb == 1)
                {
                    dezc.Sjfl = 0;
                }
                else
                {
                    if (strJsff == EnumJSFF.增值税一般计税.GetHashCode().ToString())   // 增值税一般计税
                    {
                        intLevel = 2;   // 转移到 【不含税价】后消耗数据变更 处理
                    }
                    else
                    {
                        intLevel = 1;   // 转移到 【含税价】后消耗数据变更 处理
                    }
                }
            }
            #endregion

            #region // 3:当用户没有切换其它项时，由于没有出发改变 税率，所以没有 intLx == 0 时实时定位 intLx
            // 3 is routed to the tax-inclusive branch without looking at strJsff.
            if (intLx == 3)
            {
                intLevel = 1;   // 转移到 【含税价】后消耗数据变更 处理
            }
            #endregion

            #region // 1:【含税价】后消耗数据变更
            if (intLevel == 1)
            {
                if (dezc.Sjfl == 0)
                {
                    return;
                }

                if (dezc.RcjLb == 1)
                {
                    dezc.Sjfl = 0;
                }

                #region // 材料
                if (dezc.RcjLb == 2)
                {
                    dezc.Dej = CalHsOrCsDj_Two(StrYgzsltz, dezc.Dej, dezc.Sjfl, 1);
                }
                #endregion
                #region // 人工
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                {
                    decimal decSl = 1 + dezc.Sjfl / 100;
                    dezc.Dej = (dezc.Dej / decSl).Round(2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日")
                {
                    dezc.Dej = CalHsOrCsDj_Two(StrYgzsltz, dezc.Dej, dezc.Sjfl, 1);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw == "工日")
                {
                    dezc.Sjfl = 0;
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                {
                    decimal decSl = 1 + dezc.Sjfl / 100;
                    dezc.Dej = (dezc.Dej / decSl).Round(4);
                }
                #endregion
            }
            #endregion

            #region // 2:【不含税价】后消耗数据变更
            if (intLevel == 2)
            {
                if (dezc.Sjfl == 0)
                {
                    return;
                }

                if (dezc.RcjLb == 1)
                {
                    dezc.Sjfl = 0;
                }

                #region // 材料
                if (dezc.RcjLb == 2)
                {
                    dezc.Dej = CalHsOrCsDj_Two(StrYgzsltz, dezc.Dej, dezc.Sjfl, 2);
                }
                #endregion
                #region // 人工
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                {
                    decimal decSl = 1 + dezc.Sjfl / 100;
                    dezc.Dej = (dezc.Dej * decSl).Round(2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日")
                {
                    dezc.Dej = CalHsOrCsDj_Two(StrYgzsltz, dezc.Dej, dezc.Sjfl, 2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw == "工日")
                {
                    dezc.Sjfl = 0;
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                {
                    decimal decSl = 1 + dezc.Sjfl / 100;
                    dezc.Dej = (dezc.Dej * decSl).Round(4);
                }
                #endregion
            }
            #endregion
        }
        #endregion

        #region 修改不含税价
        // 修改不含税价
        public static void SetYgzDej(XmProject_Data xmpro, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listdezc, bool IsUpdateXxj = true)
        {
            if (dwgc == null) return;

            #region // 修改 含税价 含税价计算税费率 设计(消耗)价格 赋值
            if (IsUpdateXxj)
            {
                // Copies the price set stored for the selected rule (set 3 or set 2) into the
                // working prices. For any other rule value, the current prices are kept.
                if (xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ") == "2019年4月1日后")
                {
                    foreach(ZaoJia_GC_Dezc item in listdezc)
                    {
                        item.Dej = item.Hsdj3;
                        item.Hsdj = item.Hsdj3;
                        item.Sjfl = item.Sjfl3;
                        item.Csdj = item.Csdj3;
                    }
                }
                else if (xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ") == "2018年5月1日后")
                {
                    foreach (ZaoJia_GC_Dezc item in listdezc)
                    {
                        item.Dej = item.Hsdj2;
                        item.Hsdj = item.Hsdj2;
                        item.Sjfl = item.Sjfl2;
                        item.Csdj = item.Csdj2;
                    }
                }
                else
                {
                    foreach (ZaoJia_GC_Dezc item in listdezc)
                    {
                        item.Hsdj = item.Hsdj;
                        item.Sjfl = item.Sjfl;
                        item.Csdj = item.Csdj;
                    }
                }
            }
            #endregion

            #region // 修正 默认序列 基价赋值
            // Dej is reset from Csdj or Hsdj according to JSFF. This overwrites the Dej assigned
            // in the loops above.
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())   // 增值税一般计税
            {
                foreach (ZaoJia_GC_Dezc item in listdezc)
                {
                    item.Dej = item.Csdj;
                }
            }
            else     // 经典计税
            {
                foreach (ZaoJia_GC_Dezc item in listdezc)
                {
                    item.Dej = item.Hsdj;
                }
            }
            #endregion
        }
        public static void SetYgzDej(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_De_RcjMx RcjMx)
        {
            if (dwgc == null) return;
            if (RcjMx == null) return;

            // 修改 含税价 含税价计算税费率 设计(消耗)价格 赋值
            if (xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ") == "2019年4月1日后")
            {
                // The set-3 or set-2 values replace the working values. With any other rule value,
                // the current values stay as they are.
                RcjMx.Dj = RcjMx.Hsdj3;
                RcjMx.Hsdj = RcjMx.Hsdj3;
                RcjMx.Sjfl = RcjMx.Sjfl3;
                RcjMx.Csdj = RcjMx.Csdj3;
            }
            else if (xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ") == "2018年5月1日后")
            {
                RcjMx.Dj = RcjMx.Hsdj2;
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

            // 修正 默认序列 基价赋值
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())   // 增值税一般计税
            {
                // UnitPrice always ends up as TrialPrice under 增值税一般计税, and as TaxInclusivePrice
                // otherwise.
                RcjMx.Dj = RcjMx.Csdj;
            }
            else     // 经典计税
            {
                RcjMx.Dj = RcjMx.Hsdj;
            }
        }
        #endregion

        #region 【定额】的工具实现

        #region 根据规则更新预算员，【定额】下的【设计】、【消耗】、【含税】、【不含税】、【税费率】 赋新值
        public static void UpdateOneDezcYgzdj_Two(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Dezc dezc, int intLx)
        {
            // The rule value is read once. The recursive calls made for intLx 0 read it again.
            string AllowYgzsltz = xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ");

            #region // 0:【定额】消耗价发生变更的处理
            // intLx 0 means Xxj changed. For RcjLb 1, all three prices become Xxj with rate 0, and
            // the method falls through to the final Xxj fix-up. For other kinds, Xxj is copied
            // into the price that matches JSFF, the method recurses with 2 or 1, and then returns,
            // so the fix-up runs only inside the recursive call.
            if (intLx == 0)
            {
                if (dezc.RcjLb == 1)
                {
                    dezc.Csdj = dezc.Xxj;
                    dezc.Hsdj = dezc.Xxj;
                    dezc.Sjfl = 0;
                }
                else
                {
                    if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())
                    {
                        dezc.Csdj = dezc.Xxj;
                        UpdateOneDezcYgzdj(xmpro, dwgc, dezc, 2);
                    }
                    else
                    {
                        dezc.Hsdj = dezc.Xxj;
                        UpdateOneDezcYgzdj(xmpro, dwgc, dezc, 1);
                    }

                    return;
                }
            }
            #endregion

            #region // 1:【定额】含税价发生变更，或查询变量intLx=3时实时定位的处理
            // intLx 3 is treated exactly like 1, with Hsdj as the source.
            if (intLx == 1 || intLx == 3)
            {
                if (dezc.RcjLb == 1)
                {
                    dezc.Csdj = dezc.Hsdj;
                    dezc.Xxj = dezc.Hsdj;
                    dezc.Sjfl = 0;
                }

                #region // 材料
                if (dezc.RcjLb == 2)
                {
                    dezc.Csdj = CalHsOrCsDj_Two(AllowYgzsltz, dezc.Hsdj, dezc.Sjfl, 1);
                }
                #endregion
                #region //人工
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                {
                    // Labour (RcjLbMx 0) uses a plain 1 + rate divisor. Worked example: Hsdj 109
                    // at Sjfl 9 gives Csdj 109 / 1.09 = 100.00. RcjLbMx 12 uses the same formula
                    // but rounds to 4 places.
                    decimal decSl = 1 + dezc.Sjfl / 100;
                    dezc.Csdj = (dezc.Hsdj / decSl).Round(2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日")
                {
                    dezc.Csdj = CalHsOrCsDj_Two(AllowYgzsltz, dezc.Hsdj, dezc.Sjfl, 1);
                }
                // Labour in 工日 is never taxed: both prices and Xxj are made equal, and the rate is
                // forced to 0.
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw == "工日")
                {
                    dezc.Csdj = dezc.Hsdj;
                    dezc.Xxj = dezc.Hsdj;
                    dezc.Sjfl = 0;
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                {
                    decimal decSl = 1 + dezc.Sjfl / 100;
                    dezc.Csdj = (dezc.Hsdj / decSl).Round(4);
                }
                #endregion
            }
            #endregion

            #region // 2:【定额】不含税价发生变更的处理
            if (intLx == 2)
            {
                if (dezc.RcjLb == 1)
                {
                    dezc.Hsdj = dezc.Csdj;
                    dezc.Xxj = dezc.Csdj;
                    dezc.Sjfl = 0;
                }

                #region // 材料
                if (dezc.RcjLb == 2)
                {
                    dezc.Hsdj = CalHsOrCsDj_Two(AllowYgzsltz, dezc.Csdj, dezc.Sjfl, 2);
                }
                #endregion

                #region // 人工
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 0)
                {
                    decimal decSl = 1 + dezc.Sjfl / 100;
                    dezc.Hsdj = (dezc.Csdj * decSl).Round(2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw != "工日")
                {
                    dezc.Hsdj = CalHsOrCsDj_Two(AllowYgzsltz, dezc.Csdj, dezc.Sjfl, 2);
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 11 && dezc.Dw == "工日")
                {
                    dezc.Hsdj = dezc.Csdj;
                    dezc.Xxj = dezc.Csdj;
                    dezc.Sjfl = 0;
                }
                if (dezc.RcjLb == 3 && dezc.RcjLbMx == 12)
                {
                    decimal decSl = 1 + dezc.Sjfl / 100;
                    dezc.Hsdj = (dezc.Csdj * decSl).Round(4);
                }
                #endregion
            }
            #endregion

            #region // 修正 默认序列 基价赋值
            // Xxj always ends up equal to Csdj under 增值税一般计税, and to Hsdj otherwise. Any Xxj set
            // earlier in this method is overwritten.
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())   // 增值税一般计税
            {
                dezc.Xxj = dezc.Csdj;
            }
            else     // 经典计税
            {
                dezc.Xxj = dezc.Hsdj;
            }
            #endregion
        }
        #endregion

        #region 【工料机】工价汇总子项根据 工程造价计价方式修改其【单价】
        /// <summary>
        /// 【工料机汇总】工价汇总子项根据 工程造价计价方式修改其【单价】
        /// </summary>
        public static void UpdateRcjXxj_Two(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_RcjHz rcjhzitem, int intLx = 0)
        {
            string AllowYgzsltz = xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ");

            #region // 0:消耗价发生变更的处理
            // The same state machine as UpdateOneDezcYgzdj_Two, applied to a summary row. The
            // recursive call also performs the column refresh at the end, and the outer call then
            // returns before reaching it.
            if (intLx == 0)
            {
                if (rcjhzitem.RcjLb == 1)
                {
                    rcjhzitem.Csdj = rcjhzitem.Xxj;
                    rcjhzitem.Hsdj = rcjhzitem.Xxj;
                    rcjhzitem.Sjfl = 0;
                }
                else
                {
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
            #endregion

            #region // 1:含税价发生变更，或查询变量intLx=3时实时定位的处理
            if (intLx == 1 || intLx == 3)
            {
                if (rcjhzitem.RcjLb == 1)
                {
                    rcjhzitem.Csdj = rcjhzitem.Hsdj;
                    rcjhzitem.Xxj = rcjhzitem.Hsdj;
                    rcjhzitem.Sjfl = 0;
                }

                #region // 材料
                if (rcjhzitem.RcjLb == 2)
                {
                    rcjhzitem.Csdj = CalHsOrCsDj_Two(AllowYgzsltz, rcjhzitem.Hsdj, rcjhzitem.Sjfl, 1);
                }
                #endregion

                #region // 人工
                if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 0)
                {
                    decimal decSl = 1 + rcjhzitem.Sjfl / 100;
                    rcjhzitem.Csdj = (rcjhzitem.Hsdj / decSl).Round(2);
                }
                if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && rcjhzitem.Dw != "工日")
                {
                    rcjhzitem.Csdj = CalHsOrCsDj_Two(AllowYgzsltz, rcjhzitem.Hsdj, rcjhzitem.Sjfl, 1);
                }
                if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && rcjhzitem.Dw == "工日")
                {
                    rcjhzitem.Csdj = rcjhzitem.Hsdj;
                    rcjhzitem.Xxj = rcjhzitem.Hsdj;
                    rcjhzitem.Sjfl = 0;
                }
                if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 12)
                {
                    decimal decSl = 1 + rcjhzitem.Sjfl / 100;
                    rcjhzitem.Csdj = (rcjhzitem.Hsdj / decSl).Round(4);
                }
                #endregion
            }
            #endregion

            #region // 2:不含税价发生变更的处理
            if (intLx == 2)
            {
                if (rcjhzitem.RcjLb == 1)
                {
                    rcjhzitem.Hsdj = rcjhzitem.Csdj;
                    rcjhzitem.Xxj = rcjhzitem.Csdj;
                    rcjhzitem.Sjfl = 0;
                }

                #region // 材料
                if (rcjhzitem.RcjLb == 2)
                {
                    rcjhzitem.Hsdj = CalHsOrCsDj_Two(AllowYgzsltz, rcjhzitem.Csdj, rcjhzitem.Sjfl, 2);
                }
                #endregion
                #region // 人工
                if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 0)
                {
                    decimal decSl = 1 + rcjhzitem.Sjfl / 100;
                    rcjhzitem.Hsdj = (rcjhzitem.Csdj * decSl).Round(2);
                }
                if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && rcjhzitem.Dw != "工日")
                {
                    rcjhzitem.Hsdj = CalHsOrCsDj_Two(AllowYgzsltz, rcjhzitem.Csdj, rcjhzitem.Sjfl, 2);
                }
                if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 11 && rcjhzitem.Dw == "工日")
                {
                    rcjhzitem.Hsdj = rcjhzitem.Csdj;
                    rcjhzitem.Xxj = rcjhzitem.Csdj;
                    rcjhzitem.Sjfl = 0;
                }
                if (rcjhzitem.RcjLb == 3 && rcjhzitem.RcjLbMx == 12)
                {
                    decimal decSl = 1 + rcjhzitem.Sjfl / 100;
                    rcjhzitem.Hsdj = (rcjhzitem.Csdj * decSl).Round(4);
                }
                #endregion
            }
            #endregion

            #region // 修正 默认序列 基价赋值
            if (xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString())   // 增值税一般计税
            {
                rcjhzitem.Xxj = rcjhzitem.Csdj;
            }
            else     // 经典计税
            {
                rcjhzitem.Xxj = rcjhzitem.Hsdj;
            }
            #endregion

            #region // 更新 rcjhz 其它列
            // The derived columns are refreshed after Xxj is final. Rounding places come from
            // global precision settings. Jchj reads the new XHj, so it must follow it.
            rcjhzitem.XHj = (rcjhzitem.Xxj * rcjhzitem.Sl).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);
            rcjhzitem.Dwjc = (rcjhzitem.Xxj - rcjhzitem.Dej).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreGLJXxj);
            rcjhzitem.Jchj = (rcjhzitem.XHj - rcjhzitem.DeHj).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreZCXhj);

            // Marks the row as edited. Every path through this method that does not return early
            // sets it.
            rcjhzitem.EditFlag = 1;
            #endregion
        }
        #endregion

        #region 计算【含税价】或【不含税价】赋值其相应的输入值
        /// <summary>
        /// 计算【含税价】或【不含税价】赋值其相应的输入值(不能传入消耗价)
        /// </summary>
        /// <param name="strZzssl">增值税税率</param>
        /// <param name="decdj">单价</param>
        /// <param name="decSjfl">税费率</param>
        /// <param name="intlx">调整含税或者不含税方式【1:根据 含税 单价收入值 计算 不含税 价】 或 【2:根据 不含税 单价收入值 计算 含税 价】</param>
        private static decimal CalHsOrCsDj_Two(string strZzssl, decimal decdj, decimal decSjfl, int intlx)
        {
            // intlx must be 1 or 2. Any other value returns 0.
            decimal decHsCsDj = 0;
            switch (strZzssl)
            {
                case "2018年5月1日前":
                    {
                        if (intlx == 1)
                        {
                            // Conversion under the "2018年5月1日前" rule. Worked example with Sjfl 10,
                            // converting tax-inclusive to tax-exclusive: divisor 1.02 + 1.02 ×
                            // 0.10 = 1.122 and multiplier 1.02 + 0.02 × 0.10 = 1.022, so 112.2
                            // becomes 112.2 / 1.122 × 1.022 = 102.2. Direction 2 is the exact
                            // inverse, apart from rounding to 2 places.
                            decimal decvaluesjfl = 1.02M + 1.02M * decSjfl / 100;
                            decimal decvv = 1.02M + 0.02M * decSjfl / 100;
                            decHsCsDj = (decdj / decvaluesjfl * decvv).Round(2);
                        }
                        if (intlx == 2)
                        {
                            decimal decvaluesjfl = 1.02M + 1.02M * decSjfl / 100;
                            decimal decvv = 1.02M + 0.02M * decSjfl / 100;
                            decHsCsDj = (decdj * decvaluesjfl / decvv).Round(2);
                        }
                        break;
                    }
                case "2018年5月1日后":
                case "2019年4月1日后":
                    {
                        // For the later rules, the stored Sjfl is treated as this rule's rate, and
                        // GetZHSJFL_Two maps it back to the rate used in the extra term. Worked
                        // example under "2019年4月1日后" with Sjfl 13, which maps back to 17: divisor
                        // 1.02 + 0.13 + 0.0034 = 1.1534 and multiplier 1.0234, so 115.34 becomes
                        // 102.34.
                        decimal decvalueOldSjfl = decSjfl;
                        decimal decvalueNewSjfl = GetZHSJFL_Two(strZzssl, decSjfl, 2, 2);
                        if (intlx == 1)
                        {
                            decimal decvQuotiety = 1.02M + 0.02M * decvalueNewSjfl/100;
                            decimal decvDivisor = 1.02M + decvalueOldSjfl / 100 + 0.02M * decvalueNewSjfl / 100;
                            decHsCsDj = (decdj / decvDivisor * decvQuotiety).Round(2);
                        }
                        if (intlx == 2)
                        {
                            decimal decvQuotiety = 1.02M + 0.02M * decvalueNewSjfl / 100;
                            decimal decvDivisor = 1.02M + decvalueOldSjfl / 100 + 0.02M * decvalueNewSjfl / 100;
                            decHsCsDj = (decdj / decvQuotiety * decvDivisor).Round(2);
                        }
                        break;
                    }
                // Any other rule value falls through to the default, so the method returns 0 and
                // callers write 0 into the target price.
                default:
                    break;
            }
            return decHsCsDj;
        }
        #endregion
#if WPF
        /// <summary>
        /// 将税率换成综合税率
        /// </summary>
        public static decimal GetZHSJFL(decimal decsl, int intlx)
        {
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
#endif

        #region 【0:根据用户在【造价】【选项】设定的计税规则】获取直接税费率数值
        /// <summary>
        /// 【0:根据用户在【造价】【选项】设定的计税规则】获取直接税费率数值
        /// </summary>
        public static decimal GetZHSJFL_Two(string strZzssl, decimal decsl, int intlx, int rcjlb = 2, int rcjlbmx = -1)
        {
            decimal decResult = decsl;
            if (rcjlb == 3 && rcjlbmx == 0)
            {
                switch (strZzssl)
                {
                    case "2018年5月1日后":
                        {
                            if (intlx == 1)
                            {
                                if (decsl == 12)
                                {
                                    decResult = 12;
                                }
                            }
                            else if (intlx == 2)
                            {
                                if (decsl == 12)
                                {
                                    decResult = 12;
                                }
                            }
                            break;
                        }
                    case "2019年4月1日后":
                        {
                            if (intlx == 1)
                            {
                                if (decsl == 12)
                                {
                                    decResult = 9;
                                }
                            }
                            else if (intlx == 2)
                            {
                                if (decsl == 9)
                                {
                                    decResult = 12;
                                }
                            }
                            break;
                        }
                    default:
                        break;
                }
            }
            else
            {
                switch (strZzssl)
                {
                    case "2018年5月1日后":
                        {
                            if (intlx == 1)
                            {
                                if (decsl == 17)
                                {
                                    decResult = 16;
                                }
                                if (decsl == 13)
                                {
                                    decResult = 10;
                                }
                            }
                            else if (intlx == 2)
                            {
                                if (decsl == 16)
                                {
                                    decResult = 17;
                                }
                                if (decsl == 10)
                                {
                                    decResult = 13;
                                }
                            }
                            break;
                        }
                    case "2019年4月1日后":
                        {
                            if (intlx == 1)
                            {
                                if (decsl == 17)
                                {
                                    decResult = 13;
                                }
                                if (decsl == 13)
                                {
                                    decResult = 9;
                                }
                            }
                            else if (intlx == 2)
                            {
                                if (decsl == 13)
                                {
                                    decResult = 17;
                                }
                                if (decsl == 9)
                                {
                                    decResult = 13;
                                }
                            }
                            break;
                        }
                    default:
                        break;
                }
            }
            

            return decResult;
        }
        #endregion

        #region 【1:当计税规则发送变更，针对已计算后的数据界面，由下面的方法进行修正梳理】应用场景为：当【编辑】【计税规则修正】
        /// <summary>
        /// 【1:当计税规则发送变更，针对已计算后的数据界面，由下面的方法进行修正梳理】应用场景为：当【编辑】【计税规则修正】
        /// 修改【设计(消耗)单价】用得比较少的方法
        /// </summary>
        public static void UpdateYgzZzsSlDejAndXxj_Two(XmProject_Data xmpro, string strZzssl_Old, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> ListDezc,
            List<ZaoJia_GC_RcjHz> ListRcjhz)
        {
            string StrZzsSlSrc = xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ");

            // Despite its name, IsJdjs is true under 增值税一般计税. In that mode Dej is left as it is,
            // and only the rate and the derived prices are recomputed.
            bool IsJdjs = xmpro.gGcList[0].GetValue("XMGK", "JSFF") == EnumJSFF.增值税一般计税.GetHashCode().ToString();

            #region // 先修正 含税税率，再更改 不含税 价格价格   【主要是这里】
            decimal decSjfl = 0;
            foreach (ZaoJia_GC_Dezc item in ListDezc)
            {
                if (item.RcjLb == 1) continue;

                // The new rate is computed from the rate the item holds now. ChangeHsOrCsDj_Two
                // below also reads the old item.Sjfl, so both must run before item.Sjfl is
                // overwritten.
                decSjfl = GetSjflAnyOne(StrZzsSlSrc, strZzssl_Old, item.Sjfl, item.RcjLb, item.RcjLbMx);

                #region // 更新材料单价
                // Items with RcjLbMx 11 in 工日 match none of these branches and keep their old rate
                // and prices. RcjLb 1 items are skipped earlier because their rate is always 0.
                if (item.RcjLb == 2 || (item.RcjLb == 3 && item.RcjLbMx == 11 && item.Dw != "工日"))
                {
                    if (!IsJdjs) item.Dej = ChangeHsOrCsDj_Two(StrZzsSlSrc, strZzssl_Old, item.Dej, item.Sjfl, 1).Round(2);

                    item.Sjfl = decSjfl;
                    // Recomputes Hsdj from the existing Csdj at the new rate, then refreshes Xxj
                    // according to JSFF.
                    UpdateOneDezcYgzdj_Two(xmpro, dwgc, item, 2);
                }
                #endregion

                #region // 更新人工单价
                if (item.RcjLb == 3 && item.RcjLbMx == 12)
                {
                    if (!IsJdjs) item.Dej = ChangeHsOrCsDj_Two(StrZzsSlSrc, strZzssl_Old, item.Dej, item.Sjfl, 1, 3, item.RcjLbMx).Round(4);

                    item.Sjfl = decSjfl;
                    UpdateOneDezcYgzdj_Two(xmpro, dwgc, item, 2);
                }
                if (item.RcjLb == 3 && item.RcjLbMx == 0)
                {
                    if (!IsJdjs) item.Dej = ChangeHsOrCsDj_Two(StrZzsSlSrc, strZzssl_Old, item.Dej, item.Sjfl, 1, 3, item.RcjLbMx).Round(2);

                    item.Sjfl = decSjfl;
                    UpdateOneDezcYgzdj_Two(xmpro, dwgc, item, 2);
                }
                #endregion
            }

            foreach (ZaoJia_GC_RcjHz item in ListRcjhz)
            {
                if (item.RcjLb == 1) continue;

                decSjfl = GetSjflAnyOne(StrZzsSlSrc, strZzssl_Old, item.Sjfl, item.RcjLb, item.RcjLbMx);

                #region // 更新材料单价
                if (item.RcjLb == 2 || (item.RcjLb == 3 && item.RcjLbMx == 11 && item.Dw != "工日"))
                {
                    if (!IsJdjs) item.Dej = ChangeHsOrCsDj_Two(StrZzsSlSrc, strZzssl_Old, item.Dej, item.Sjfl, 1).Round(2);
                    item.Sjfl = decSjfl;
                    UpdateRcjXxj_Two(xmpro, dwgc, item, 2);
                }
                #endregion

                #region // 更新人工单价
                if (item.RcjLb == 3 && item.RcjLbMx == 12)
                {
                    if (!IsJdjs) item.Dej = ChangeHsOrCsDj_Two(StrZzsSlSrc, strZzssl_Old, item.Dej, item.Sjfl, 1, 3, item.RcjLbMx).Round(4);

                    item.Sjfl = decSjfl;
                    UpdateRcjXxj_Two(xmpro, dwgc, item, 2);
                }
                if (item.RcjLb == 3 && item.RcjLbMx == 0)
                {
                    if (!IsJdjs) item.Dej = ChangeHsOrCsDj_Two(StrZzsSlSrc, strZzssl_Old, item.Dej, item.Sjfl, 1, 3, item.RcjLbMx).Round(2);

                    item.Sjfl = decSjfl;
                    UpdateRcjXxj_Two(xmpro, dwgc, item, 2);
                }
                #endregion
            }
            #endregion
        }
        /// <summary>
        /// 【1:当计税规则发送变更，针对已计算后的数据界面，由下面的方法进行修正梳理】应用场景为：当【编辑】【计税规则修正】
        /// 修改【设计(消耗)单价】经常用到的方法
        /// </summary>
        public static void UpdateYgzZzsSlDejAndXxj_Three(XmProject_Data xmpro, string strZzssl_Old, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> ListDezc,
            List<ZaoJia_GC_RcjHz> ListRcjhz)
        {
            string StrZzsSlSrc = xmpro.gGcList[0].GetValue("XMGK", "YGZSLTZ");

            #region // 先修正 含税税率，再更改 不含税 价格价格   【主要是这里】
            decimal decSjfl = 0;
            foreach (ZaoJia_GC_Dezc item in ListDezc)
            {
                if (item.RcjLb == 1) continue;

                decSjfl = GetSjflAnyOne(StrZzsSlSrc, strZzssl_Old, item.Sjfl, item.RcjLb, item.RcjLbMx);

                #region // 更新材料单价
                if (item.RcjLb == 2 || (item.RcjLb == 3 && item.RcjLbMx == 11 && item.Dw != "工日"))
                {
                    item.Sjfl = decSjfl;
                    // Unlike the _Two variant, this variant keeps Hsdj fixed and derives Csdj from
                    // it at the new rate. Dej is never changed here.
                    UpdateOneDezcYgzdj_Two(xmpro, dwgc, item, 1);
                }
                #endregion

                #region // 更新人工单价
                if (item.RcjLb == 3 && item.RcjLbMx == 12)
                {
                    item.Sjfl = decSjfl;
                    UpdateOneDezcYgzdj_Two(xmpro, dwgc, item, 1);
                }
                if (item.RcjLb == 3 && item.RcjLbMx == 0)
                {
                    item.Sjfl = decSjfl;
                    UpdateOneDezcYgzdj_Two(xmpro, dwgc, item, 1);
                }
                #endregion
            }

            foreach (ZaoJia_GC_RcjHz item in ListRcjhz)
            {
                if (item.RcjLb == 1) continue;

                decSjfl = GetSjflAnyOne(StrZzsSlSrc, strZzssl_Old, item.Sjfl, item.RcjLb, item.RcjLbMx);

                #region // 更新材料单价
                if (item.RcjLb == 2 || (item.RcjLb == 3 && item.RcjLbMx == 11 && item.Dw != "工日"))
                {
                    item.Sjfl = decSjfl;
                    UpdateRcjXxj_Two(xmpro, dwgc, item, 1);
                }
                #endregion

                #region // 更新人工单价
                if (item.RcjLb == 3 && item.RcjLbMx == 12)
                {
                    item.Sjfl = decSjfl;
                    UpdateRcjXxj_Two(xmpro, dwgc, item, 1);
                }
                if (item.RcjLb == 3 && item.RcjLbMx == 0)
                {
                    item.Sjfl = decSjfl;
                    UpdateRcjXxj_Two(xmpro, dwgc, item, 1);
                }
                #endregion
            }
            #endregion
        }
        /// <summary>
        /// 计算设计（消耗）价格
        /// </summary>
        /// <param name="intlx">调整方式【1:根据 含税价 单价收入值 计算 不含税 价】 或 【2:根据 不含税 单价收入值 计算 含税 价】</param>
        public static decimal ChangeHsOrCsDj_Two(string strZzssl_New, string strZzssl_Old, decimal decdj, decimal decSjfl_Src, int intlx, int rcjlb = 2, int rcjlbmx = -1)
        {
            decimal decresult = 0;
            // Only direction 1 converts the price. Direction 2 returns the price unchanged, and
            // any other value returns 0.
            if (intlx == 1)
            {
                decresult = ChangeHsdj(strZzssl_New, strZzssl_Old, decdj, decSjfl_Src, rcjlb, rcjlbmx);
            }
            if (intlx == 2)
            {
                decresult = decdj;
            }
            return decresult;
        }
        /// <summary>
        /// 计算不含税计价模式下的 含税价
        /// </summary>
        private static decimal ChangeHsdj(string strZzssl_New, string strZzssl_Old, decimal decdj, decimal decSjfl_Src, int rcjlb = 2, int rcjlbmx = -1)
        {
            // Converts a price between two tax-rate rules by first removing the effect of the old
            // rule's rate and then applying the new rule's rate. Worked example for RcjLb 3 with
            // RcjLbMx 12, an old rule value of "2018年5月1日后", a new rule value of "2019年4月1日后", a
            // stored Sjfl of 16 and a price of 116: the old mapped rate is 17, so 116 / (1.16 /
            // 1.17) = 117. The new mapped rate is 13, so 117 × (1.13 / 1.17) = 113. When rcjlb and
            // rcjlbmx match none of the three branches, the result is 0.
            decimal decresult = 0;
            decimal decvalueOldSjfl = 0;  //调整前的税费率
            decimal decvalueNewSjfl = 0;  //调整后的税费率
            decimal decTemp = 0;   //临时存放的价格
            decimal decJzs = 0;//换算系数

            if (rcjlb == 2)
            {
                //1:调整前的税费率
                decvalueOldSjfl = GetZHSJFL_Two(strZzssl_Old, decSjfl_Src, 2, 2);

                //2:按调整前的税费率换算
                decJzs = 1 + (decSjfl_Src / 100 - decvalueOldSjfl / 100) / (1.02M * (1 + decvalueOldSjfl / 100));
                decTemp = decdj / decJzs;

                //3:按调整后的税费率换算
                decvalueNewSjfl = GetZHSJFL_Two(strZzssl_New, decvalueOldSjfl, 1, 2);
                decJzs = 1 + (decvalueNewSjfl / 100 - decvalueOldSjfl / 100) / (1.02M * (1 + decvalueOldSjfl / 100));
                decresult = decTemp * decJzs;

            }
            if (rcjlb == 3 && rcjlbmx == 12)
            {
                //1:调整前的税费率
                decvalueOldSjfl = GetZHSJFL_Two(strZzssl_Old, decSjfl_Src, 2, 2);

                //2:按调整前的税费率换算
                decJzs = (1 + decSjfl_Src / 100) / (1 + decvalueOldSjfl / 100);
                decTemp = decdj / decJzs;

                //3:按调整后的税费率换算
                decvalueNewSjfl = GetZHSJFL_Two(strZzssl_New, decvalueOldSjfl, 1, 2);
                decJzs = (1 + decvalueNewSjfl / 100) / (1 + decvalueOldSjfl / 100);
                decresult = decTemp * decJzs;
            }
            if (rcjlb == 3 && rcjlbmx == 0)
            {
                // Only this labour branch passes rcjlb and rcjlbmx through to GetZHSJFL_Two. The
                // material and RcjLbMx 12 branches use the material rate table, even when called
                // for RcjLb 3.
                decvalueOldSjfl = GetZHSJFL_Two(strZzssl_Old, decSjfl_Src, 2, rcjlb, rcjlbmx);
                decJzs = (1 + decSjfl_Src / 100) / (1 + decvalueOldSjfl / 100);
                decTemp = decdj / decJzs;

                decvalueNewSjfl = GetZHSJFL_Two(strZzssl_New, decvalueOldSjfl, 1, rcjlb, rcjlbmx);
                decJzs = (1 + decvalueNewSjfl / 100) / (1 + decvalueOldSjfl / 100);
                decresult = decTemp * decJzs;
            }
            return decresult;
        }

        /// <summary>
        /// 由工程级税费率得到定额级税费率
        /// </summary>
        /// <param name="decsl">现有的税费率</param>
        public static decimal GetSjflAnyOne(string strZzssl_New, string strZzssl_old, decimal decsl, int rcjlb = 2, int rcjlbmx = -1)
        {
            decimal decResult = decsl;
            decimal decJzs = decimal.Zero;

            // Maps the rate back through the old rule (direction 2), then forward through the new
            // rule (direction 1). Worked example for material: with old rule "2018年5月1日后", 16 maps
            // back to 17. With new rule "2019年4月1日后", 17 maps forward to 13. So 16 becomes 13. For
            // labour (RcjLbMx 0), 12 maps back to 12 and then forward to 9.
            decJzs = GetZHSJFL_Two(strZzssl_old, decsl, 2, rcjlb, rcjlbmx);
            decResult = GetZHSJFL_Two(strZzssl_New, decJzs, 1, rcjlb, rcjlbmx);
            return decResult;
        }
        #endregion
        #endregion

        #endregion

        #endregion
    }
}
