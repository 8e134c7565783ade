#if WPF
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#else
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#endif
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.UndoRedos
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.UndoRedos
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.UndoRedos
#else
namespace BeldeDor.WPF.ZaoJia.Models.UndoRedos
#endif
{
    /// <summary>
    /// 撤销/重做中的用到的具体数据
    /// </summary>
    [Serializable]
    public class UnReData
    {
        #region 类变量
        /// <summary>
        /// 变化的指针
        /// </summary>
        public object Proto;
        /// <summary>
        /// 把操作之前的值保存起来,
        /// 比如，ZhysItem操作之前的值等
        /// </summary>
        public object OldClone;
        public object NewClone;
        public Operate Op;

        public ObjType Lx;
        public HuanSuan Hs;
        public NeedCal nc = NeedCal.None;//重算结果
        /// <summary>
        /// 当前工程属性
        /// </summary>
        [NonSerialized]
        public ZaoJia_Property CurrentGc;
        #endregion
        #region 操作项有关（调整项或Qdtz或Gznr）
        /// <summary>
        /// index为Operation操作的index-1
        /// </summary>
        public int index;
        /// <summary>
        /// 是否列表变化
        /// </summary>
        public bool IsList;
        /// <summary>
        /// 绑定变量的名称，隔离 ClsXmsx.TempName
        /// </summary>
        public List<string> BoundName;
        /// <summary>
        /// 重算结果
        /// </summary>
        public NeedCal ReCal = NeedCal.None;
        public ulong NewQuote=0;
        /// <summary>
        /// 迁移用
        /// </summary>
        public ulong Quote = 0;
        /// <summary>
        /// 镶贴变化
        /// </summary>
        public bool HasClg = false;
        #endregion
        #region 构造函数
        /// <summary>
        /// Kind, CurrentGc and Operation must be set before GetKey and DeepCopy run, because both
        /// switch on Kind and read collections through CurrentGc. This overload takes the project
        /// from the active global item.
        /// </summary>
        public UnReData(object _Proto, Operate _Op)
        {
            Proto = _Proto;
            Op = _Op;
            // Kind depends only on the exact runtime type name, so a subclass of a known model
            // type gets ObjType.Error, and GetKey and DeepCopy then fall to their default
            // branches.
            this.Lx = GetType(this.Proto);
            CurrentGc = GlobalZaoJia.gActiveXm.gActiveDwgc;
            index = -1;
            // Quote records the neighbour position before the edit. GetKey may also give the item,
            // and its previous neighbour, a fresh Key as a side effect.
            nc = NeedCal.None;
            //找出Quote
            Quote = GetKey(Proto);
            //赋初值
            if (Op >= Operate.Change)
                OldClone = DeepCopy(Proto);
        }
        /// <summary>
        /// This is the same as the first constructor except that the caller chooses the project.
        /// The order of assignments matters for the same reason.
        /// </summary>
        public UnReData(object _Proto, Operate _Op, ZaoJia_Property _CurrentGc)
        {
            Proto = _Proto;
            Op = _Op;
            this.Lx = GetType(this.Proto);
            CurrentGc = _CurrentGc;
            index = -1;
            nc = NeedCal.None;
            //找出Quote
            Quote = GetKey(Proto);
            //赋初值
            if (Op >= Operate.Change)
                OldClone = DeepCopy(Proto);
        }
        /// <summary>
        /// 给调用项目，定额，人材机各个数据构造KVList的
        /// </summary>
        /// <param name="_Proto"></param>
        /// <param name="_Op"></param>
        public UnReData(object _Proto,ObjType tp,bool islist,List<string> boundname, Operate _Op, NeedCal nc = NeedCal.None)
        {
            Proto = _Proto;
            Lx = tp;
            IsList = islist;
            BoundName = boundname;
            Op = _Op;
            CurrentGc = GlobalZaoJia.gActiveXm.gActiveDwgc;
            index = -1;
            ReCal = nc;
            this.nc = nc;
            // A list has no single neighbour position, so Quote stays 0 for list changes.
            if (!islist)
                Quote = GetKey(Proto); //列表不给值
            //赋初值
            if (Op >= Operate.Change)
                OldClone = DeepCopy(Proto);
        }
        #endregion
        #region 类静态函数
        /// <summary>
        /// object类型的深拷贝
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private object DeepCopy(object obj)
        {
            // Deep copy used for the before and after snapshots. Each copied branch copies Key
            // from the original, so a snapshot can be matched back to the live item. Branches for
            // Hsxx and unlisted kinds return null.
            object oClone = null;
            switch (Lx)
            {
                case ObjType.Zhys:
                    ZaoJia_GC_Zhys zhys = obj as ZaoJia_GC_Zhys;
                    // An item that is in none of the three live collections gets no snapshot and
                    // returns null. Callers must therefore handle a null OldClone or NewClone for
                    // Zhys.
                    if (!CurrentGc.dwgc_data.gZhys.gDicFbfx.Contains(zhys) && !CurrentGc.dwgc_data.gZhys.gDicZjCsxm.Contains(zhys) && !CurrentGc.dwgc_data.gZhys.gDicDjCsxm.Contains(zhys))//不是隐藏项出送审对比树
                        return null;
                    oClone = EntityHelper.DeepCopyObject(zhys);
                    // For ChangeAll only, the snapshot holds its own list of the same Dezc
                    // objects, so a later add or remove on the live ListRcj does not change the
                    // snapshot. The Dezc items themselves are shared, not copied.
                    if (this.Op == Operate.ChangeAll)
                    {
                        (oClone as ZaoJia_GC_Zhys).ListRcj = new List<ZaoJia_GC_Dezc>();
                        (oClone as ZaoJia_GC_Zhys).ListRcj.AddRange(zhys.ListRcj);
                    }
                    (oClone as ZaoJia_GC_Zhys).ShaJiangGl = new List<ZaoJia_GC_Zhys>();
                    (oClone as ZaoJia_GC_Zhys).BShaJiangGl = new Dictionary<ZaoJia_GC_Zhys, string>();
                    (oClone as ZaoJia_GC_Zhys).Mbgjcg = new List<ZaoJia_GC_Zhys>();
                    (oClone as ZaoJia_GC_Zhys).Hntcg = new Dictionary<ZaoJia_GC_Zhys, decimal>();
                    (oClone as ZaoJia_GC_Zhys).ListGclJss = EntityHelper.DeepCopyObjectWithSerializable(zhys.ListGclJss);
                    (oClone as ZaoJia_GC_Zhys).ShaJiangGl.AddRange(zhys.ShaJiangGl);

                    foreach (var tem in zhys.BShaJiangGl)
                    {
                        (oClone as ZaoJia_GC_Zhys).BShaJiangGl.Add(tem.Key, tem.Value);
                    }
                    (oClone as ZaoJia_GC_Zhys).ShuaY = new List<ZaoJia_GC_Zhys>();
                    (oClone as ZaoJia_GC_Zhys).ShuaYGl = new Dictionary<ZaoJia_GC_Zhys, decimal>();
                    (oClone as ZaoJia_GC_Zhys).ShuaY.AddRange(zhys.ShuaY);
                    foreach (var tem in zhys.ShuaYGl)
                    {
                        (oClone as ZaoJia_GC_Zhys).ShuaYGl.Add(tem.Key, tem.Value);
                    }
                    (oClone as ZaoJia_GC_Zhys).AzFyDe = new List<ZaoJia_GC_Zhys>();
                    (oClone as ZaoJia_GC_Zhys).AzDe = new Dictionary<ZaoJia_GC_Zhys, decimal>();
                    (oClone as ZaoJia_GC_Zhys).AzFyDe.AddRange(zhys.AzFyDe);
                    foreach (var tem in zhys.AzDe)
                    {
                        (oClone as ZaoJia_GC_Zhys).AzDe.Add(tem.Key, tem.Value);
                    }
                    
                    (oClone as ZaoJia_GC_Zhys).Zhujb = new Dictionary<ZaoJia_GC_Zhys, decimal>();
                    (oClone as ZaoJia_GC_Zhys).ZhujbGl = new Dictionary<ZaoJia_GC_Zhys, decimal>();
                    foreach (var tem in zhys.Zhujb)
                    {
                        (oClone as ZaoJia_GC_Zhys).Zhujb.Add(tem.Key, tem.Value);
                    }
                    foreach (var tem in zhys.ZhujbGl)
                    {
                        (oClone as ZaoJia_GC_Zhys).ZhujbGl.Add(tem.Key, tem.Value);
                    }
                    (oClone as ZaoJia_GC_Zhys).Mbgjcg.AddRange(zhys.Mbgjcg);
                    foreach (var tem in zhys.Hntcg)
                    {
                        (oClone as ZaoJia_GC_Zhys).Hntcg.Add(tem.Key, tem.Value);
                    }
                    if (obj is IKey)
                        (oClone as IKey).Key = (obj as IKey).Key;
                    return oClone;
                case ObjType.Rcj:
                    // The tree and sibling links are cleared so the snapshot holds no parent item,
                    // neighbours or children, and copying one row does not drag in its whole item
                    // tree.
                    ZaoJia_GC_Dezc tmp = EntityHelper.DeepCopyObject<ZaoJia_GC_Dezc>(obj as ZaoJia_GC_Dezc);
                    tmp.DeParent = null;
                    tmp.Forward = null;
                    tmp.Next = null;
                    tmp.PbParent = null;
                    tmp.Children = null;
                    oClone = tmp;
                    if (obj is IKey)
                        (oClone as IKey).Key = (obj as IKey).Key;
                    return oClone;
                case ObjType.Qdtz:
                case ObjType.Gznr:
                case ObjType.JjcxList:
                case ObjType.JjcxMx:
                case ObjType.Qtxm:
                case ObjType.Zlje:
                case ObjType.Zygczg:
                case ObjType.Jrg:
                case ObjType.JrgFl:
                case ObjType.Zcbfwf:
                case ObjType.Spxcqz:
                case ObjType.Tsxmzg:
                case ObjType.DwHz:
                    oClone = EntityHelper.DeepCopyObjectWithSerializable(obj);
                    if (obj is IKey)
                        (oClone as IKey).Key = (obj as IKey).Key;
                    return oClone;
                case ObjType.Gcljss:
                    oClone = EntityHelper.DeepCopyObject<ZaoJia_GC_Gcljss>(obj as ZaoJia_GC_Gcljss);
                    if (obj is IKey)
                        (oClone as IKey).Key = (obj as IKey).Key;
                    return oClone;
                case ObjType.RcjHz:
                case ObjType.Zgjclb:
                case ObjType.Cetz:
                case ObjType.Zstz:
                case ObjType.Jgclb:
                    oClone = EntityHelper.DeepCopyObjectWithSerializable(obj);
                    if (obj is IKey)
                        (oClone as IKey).Key = (obj as IKey).Key;
                    return oClone;
                case ObjType.Hsxx:
                    if (obj is IKey)
                        (oClone as IKey).Key = (obj as IKey).Key;
                    return oClone;
                default:
                    return oClone;
            }
        }
        /// <summary>
        /// 找到数据的key，每个需要撤销/重做的项都需要
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private ulong GetKey(object obj)
        {
            ulong qkey = 0;
            int index = -1;
            //首先每个都要加上唯一的Key标志
            if (obj is IKey && (obj as IKey).Key == 0)
            {
                (obj as IKey).Key = Dwgc_Data.iKey++;
            }
            switch (this.Lx)
            {
                case ObjType.Zhys:
                    var zhysItem = obj as ZaoJia_GC_Zhys;
                    // Qdlb chooses the list: 0 means the Fbfx list, 1 means the Djcsxm list, and
                    // any other value means the Zjcsxm list.
                    ObservableCollection<ZaoJia_GC_Zhys> zhys = zhysItem.Qdlb == 0 ? CurrentGc.dwgc_data.gZhys.gDicFbfx : CurrentGc.dwgc_data.gZhys.gDicZjCsxm;
                    if (zhysItem.Qdlb == 1)
                        zhys = CurrentGc.dwgc_data.gZhys.gDicDjCsxm;
                    index = zhys.IndexOf(zhysItem);
                    //前一个给空
                    if (index > 0)
                    {
                        // The neighbour may never have been keyed yet, so it is keyed here before
                        // its Key is stored as the anchor. Otherwise the anchor would be 0.
                        if (zhys[index - 1].Key == 0)
                        {
                              zhys[index - 1].Key = Dwgc_Data.iKey++;
                        }
                        qkey = zhys[index - 1].Key;
                        return qkey;
                    }
                    else
                    {
                        // 1 marks "no previous item, insert at the top". Real Keys come from the
                        // counter, so this relies on the counter never handing out 1 to a real
                        // item.
                        qkey = 1;
                        return qkey;
                    }
                case ObjType.Rcj:
                    ZaoJia_GC_Dezc rcjItem = obj as ZaoJia_GC_Dezc;
                    ZaoJia_GC_Zhys parZhys = rcjItem.DeParent;
                    index = parZhys.ListRcj.IndexOf(rcjItem);
                    //前一个给空
                    if (index != 0)
                    {
                        // Rcj rows are anchored by the previous row's RcjID within the same parent
                        // item, not by Key.
                        qkey = (ulong)(parZhys.ListRcj[index - 1].RcjID);
                        return qkey;
                    }
                    else
                    {
                        qkey = 0;
                        return qkey;
                    }
                case ObjType.Qdtz:
                    var qdtzItem = obj as ZaoJia_GC_Qdtz;
                    // These kinds store the item's own index instead of a neighbour Key, so
                    // restoring depends on the list order being unchanged in between.
                    qkey = (ulong)(CurrentGc.dwgc_data.gZhys.gDicQdtz.IndexOf(qdtzItem));
                    return qkey;

                case ObjType.Gznr:
                    var gznrItem = obj as ZaoJia_GC_QdGznr;
                    qkey = (ulong)(CurrentGc.dwgc_data.gZhys.gDicQdGznr.IndexOf(gznrItem));
                    return qkey;
                case ObjType.Gcljss:
                case ObjType.JrgFl:
                case ObjType.Zstz:

                    return qkey;
                case ObjType.JjcxList:
                    var jjcxListItem = obj as ZaoJia_GC_JjcxList;
                    index = CurrentGc.dwgc_data.gJjcx.gJjcxList.IndexOf(jjcxListItem);
                    if (index > 0)
                    {
                        qkey = (ulong)(CurrentGc.dwgc_data.gJjcx.gJjcxList[index - 1].Qfid);
                    }
                    return qkey;
                case ObjType.JjcxMx:
                    var jjcxItem = obj as ZaoJia_GC_Jjcx;
                    // Details are positioned only among rows with the same Qfid. The neighbour
                    // comes from that filtered view, not from the whole list.
                    List<ZaoJia_GC_Jjcx> gDicJjcx = CurrentGc.dwgc_data.gJjcx.gJjcx.Where(s => s.Qfid == jjcxItem.Qfid).ToList();
                    index = gDicJjcx.IndexOf(jjcxItem);
                    //前一个给空
                    if (index != 0)
                    {
                        if (gDicJjcx[index - 1].Key == 0)
                        {
                            gDicJjcx[index - 1].Key = Dwgc_Data.iKey++;
                        }
                        qkey = gDicJjcx[index - 1].Key;
                        return qkey;
                    }
                    else
                    {
                        qkey = 1;
                        return qkey;
                    }
                case ObjType.Qtxm:
                    var qtxmItem = obj as ZaoJia_GC_Qtxm;
                    index = CurrentGc.dwgc_data.gQtxm.gDicQtxm.IndexOf(qtxmItem);
                    //前一个给空
                    if (index != 0)
                    {
                        if (CurrentGc.dwgc_data.gQtxm.gDicQtxm[index - 1].Key == 0)
                        {
                            CurrentGc.dwgc_data.gQtxm.gDicQtxm[index - 1].Key = Dwgc_Data.iKey++;
                        }
                        qkey = CurrentGc.dwgc_data.gQtxm.gDicQtxm[index - 1].Key;
                        return qkey;
                    }
                    else
                    {
                        qkey = 1;
                        return qkey;
                    }
                case ObjType.Zlje:
                    var zljeItem = obj as ZaoJia_GC_Zlje;
                    index = CurrentGc.dwgc_data.gQtxm.gDicZlje.IndexOf(zljeItem);
                    //前一个给空
                    if (index != 0)
                    {
                        if (CurrentGc.dwgc_data.gQtxm.gDicZlje[index - 1].Key == 0)
                        {
                            CurrentGc.dwgc_data.gQtxm.gDicZlje[index - 1].Key = Dwgc_Data.iKey++;
                        }
                        qkey = CurrentGc.dwgc_data.gQtxm.gDicZlje[index - 1].Key;
                        return qkey;
                    }
                    else
                    {
                        qkey = 1;
                        return qkey;
                    }
                case ObjType.Zygczg:
                    ZaoJia_GC_Zygczg zygcItem = obj as ZaoJia_GC_Zygczg;
                    index = CurrentGc.dwgc_data.gQtxm.gDicZygczg.IndexOf(zygcItem);
                    //前一个给空
                    if (index != 0)
                    {
                        if (CurrentGc.dwgc_data.gQtxm.gDicZygczg[index - 1].Key == 0)
                        {
                            CurrentGc.dwgc_data.gQtxm.gDicZygczg[index - 1].Key = Dwgc_Data.iKey++;
                        }
                        qkey = CurrentGc.dwgc_data.gQtxm.gDicZygczg[index - 1].Key;
                        return qkey;
                    }
                    else
                    {
                        qkey = 1;
                        return qkey;
                    }
                case ObjType.Jrg:
                    ZaoJia_GC_Jrg glfItem = obj as ZaoJia_GC_Jrg;
                    index = CurrentGc.dwgc_data.gQtxm.gDicJrg.IndexOf(glfItem);
                    //前一个给空
                    if (index != 0)
                    {
                        if (CurrentGc.dwgc_data.gQtxm.gDicJrg[index - 1].Key == 0)
                        {
                            CurrentGc.dwgc_data.gQtxm.gDicJrg[index - 1].Key = Dwgc_Data.iKey++;
                        }
                        qkey = CurrentGc.dwgc_data.gQtxm.gDicJrg[index - 1].Key;
                        return qkey;
                    }
                    else
                    {
                        qkey = 1;
                        return qkey;
                    }
                case ObjType.Zcbfwf:
                    ZaoJia_GC_Zcbfwf zcfwItem = obj as ZaoJia_GC_Zcbfwf;
                    index = CurrentGc.dwgc_data.gQtxm.gDicZcbfwf.IndexOf(zcfwItem);
                    //前一个给空
                    if (index != 0)
                    {
                        if (CurrentGc.dwgc_data.gQtxm.gDicZcbfwf[index - 1].Key == 0)
                        {
                            CurrentGc.dwgc_data.gQtxm.gDicZcbfwf[index - 1].Key = Dwgc_Data.iKey++;
                        }
                        qkey = CurrentGc.dwgc_data.gQtxm.gDicZcbfwf[index - 1].Key;
                        return qkey;
                    }
                    else
                    {
                        qkey = 1;
                        return qkey;
                    }
                case ObjType.Spxcqz:
                    ZaoJia_GC_Spxcqz spxcqzItem = obj as ZaoJia_GC_Spxcqz;
                    index = CurrentGc.dwgc_data.gQtxm.gDicSpxcqz.IndexOf(spxcqzItem);
                    //前一个给空
                    if (index != 0)
                    {
                        if (CurrentGc.dwgc_data.gQtxm.gDicSpxcqz[index - 1].Key == 0)
                        {
                            CurrentGc.dwgc_data.gQtxm.gDicSpxcqz[index - 1].Key = Dwgc_Data.iKey++;
                        }
                        qkey = CurrentGc.dwgc_data.gQtxm.gDicSpxcqz[index - 1].Key;
                        return qkey;
                    }
                    else
                    {
                        qkey = 1;
                        return qkey;
                    }
                case ObjType.Tsxmzg:
                    ZaoJia_GC_Tsxmzg tsxmzgItem = obj as ZaoJia_GC_Tsxmzg;
                    index = CurrentGc.dwgc_data.gQtxm.gDicTsxmzg.IndexOf(tsxmzgItem);
                    //前一个给空
                    if (index != 0)
                    {
                        if (CurrentGc.dwgc_data.gQtxm.gDicTsxmzg[index - 1].Key == 0)
                        {
                            CurrentGc.dwgc_data.gQtxm.gDicTsxmzg[index - 1].Key = Dwgc_Data.iKey++;
                        }
                        qkey = CurrentGc.dwgc_data.gQtxm.gDicTsxmzg[index - 1].Key;
                        return qkey;
                    }
                    else
                    {
                        qkey = 1;
                        return qkey;
                    }

                case ObjType.RcjHz:
                    ZaoJia_GC_RcjHz rcjHzItem = obj as ZaoJia_GC_RcjHz;
                    qkey = (ulong)(CurrentGc.dwgc_data.gGchz.gDicRcjHz.IndexOf(rcjHzItem));
                    return qkey;
                case ObjType.DwHz:
                    ZaoJia_GC_Dwhz dwhzItem = obj as ZaoJia_GC_Dwhz;
                    index = CurrentGc.dwgc_data.gGchz.gDicDwhz.IndexOf(dwhzItem);
                    //前一个给空
                    if (index != 0)
                    {
                        if (CurrentGc.dwgc_data.gGchz.gDicDwhz[index - 1].Key == 0)
                        {
                            CurrentGc.dwgc_data.gGchz.gDicDwhz[index - 1].Key = Dwgc_Data.iKey++;
                        }
                        qkey = CurrentGc.dwgc_data.gGchz.gDicDwhz[index - 1].Key;
                        return qkey;
                    }
                    else
                    {
                        qkey = 1;
                        return qkey;
                    }
                case ObjType.Jgclb:
                    var jgclbItem = obj as ZaoJia_GC_Jgclb;
                    index = CurrentGc.dwgc_data.gGchz.gDicJgcl.IndexOf(jgclbItem);
                    //前一个给空
                    if (index != 0)
                    {
                        if (CurrentGc.dwgc_data.gGchz.gDicJgcl[index - 1].Key == 0)
                        {
                            CurrentGc.dwgc_data.gGchz.gDicJgcl[index - 1].Key = Dwgc_Data.iKey++;
                        }
                        qkey = CurrentGc.dwgc_data.gGchz.gDicJgcl[index - 1].Key;
                        return qkey;
                    }
                    else
                    {
                        qkey = 1;
                        return qkey;
                    }
                case ObjType.Zgjclb:
                    var zgjclbItem = obj as ZaoJia_GC_Zgjclb;
                    index = CurrentGc.dwgc_data.gGchz.gDicZgjcl.IndexOf(zgjclbItem);
                    //前一个给空
                    if (index != 0)
                    {
                        if (CurrentGc.dwgc_data.gGchz.gDicZgjcl[index - 1].Key == 0)
                        {
                            CurrentGc.dwgc_data.gGchz.gDicZgjcl[index - 1].Key = Dwgc_Data.iKey++;
                        }
                        qkey = CurrentGc.dwgc_data.gGchz.gDicZgjcl[index - 1].Key;
                        return qkey;
                    }
                    else
                    {
                        qkey = 1;
                        return qkey;
                    }
                case ObjType.Cetz:
                    var cetzItem = obj as ZaoJia_GC_Cetzb;
                    index = CurrentGc.dwgc_data.gGchz.gCetzb.IndexOf(cetzItem);
                    //前一个给空
                    if (index != 0)
                    {
                        if (CurrentGc.dwgc_data.gGchz.gCetzb[index - 1].Key == 0)
                        {
                            CurrentGc.dwgc_data.gGchz.gCetzb[index - 1].Key = Dwgc_Data.iKey++;
                        }
                        qkey = CurrentGc.dwgc_data.gGchz.gCetzb[index - 1].Key;
                        return qkey;
                    }
                    else
                    {
                        qkey = 1;
                        return qkey;
                    }
                default:
                    return qkey;
            }
        }
        /// <summary>
        /// 静态函数，给出Obj对象的类型
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static ObjType GetType(object obj)
        {
            // This is an exact type name match, so a renamed model class must be updated here as
            // well.
            string tp = obj.GetType().Name;
            switch (tp)
            {
                case nameof(ZaoJia_GC_Zhys):
                    return ObjType.Zhys;
                case nameof(ZaoJia_GC_Dezc):
                    return ObjType.Rcj;
                case nameof(ZaoJia_GC_Qtxm):
                    return ObjType.Qtxm;
                case nameof(ZaoJia_GC_Zlje):
                    return ObjType.Zlje;
                case nameof(ZaoJia_GC_Zygczg):
                    return ObjType.Zygczg;
                case nameof(ZaoJia_GC_Jrg):
                    return ObjType.Jrg;
                case nameof(ZaoJia_GC_JrgFl):
                    return ObjType.JrgFl;
                case nameof(ZaoJia_GC_Zcbfwf):
                    return ObjType.Zcbfwf;
                case nameof(ZaoJia_GC_Spxcqz):
                    return ObjType.Spxcqz;
                case nameof(ZaoJia_GC_Tsxmzg):
                    return ObjType.Tsxmzg;
                case nameof(ZaoJia_GC_Dwhz):
                    return ObjType.DwHz;
                case nameof(ZaoJia_GC_RcjHz):
                    return ObjType.RcjHz;
                case nameof(ZaoJia_GC_JjcxList):
                    return ObjType.JjcxList;
                case nameof(ZaoJia_GC_Jjcx):
                    return ObjType.JjcxMx;
                case nameof(ZaoJia_GC_Qdtz):
                    return ObjType.Qdtz;
                case nameof(ZaoJia_GC_QdGznr):
                    return ObjType.Gznr;
                case nameof(ZaoJia_GC_Gcljss):
                    return ObjType.Gcljss;
                case nameof(ZaoJia_GC_HuanSuan):
                    return ObjType.Hsxx;
                case nameof(ZaoJia_GC_Zgjclb):
                    return ObjType.Zgjclb;
                case nameof(ZaoJia_GC_Jgclb):
                    return ObjType.Jgclb;
                case nameof(ZaoJia_GC_Cetzb):
                    return ObjType.Cetz;
                default:
                    return ObjType.Error;
            }
        }
        #endregion
        #region 实现
        /// <summary>
        /// 重做
        /// </summary>
        /// <returns></returns>
        public bool Redo()
        {
            //根据类型进行工作，统一整理再处理
            return UndoRedo.m_fun.DoReDo(this);
        }
        /// <summary>
        /// 在Push的时候执行SaveNewClone指向被覆盖（指向）的对象的NewClone指向自身
        /// </summary>
        /// <param name="proto"></param>
        public void SaveNewClone(object proto)
        {
            // Only the first call records the after state. Later pushes that reach the same entry
            // keep the earliest NewClone, so one undo step covers the result of the first change.
            switch (Op)
            {
                case Operate.Change:
                case Operate.ChangeAll:
                    if (NewClone != null)//如果有直接返回，否则会覆盖NewClone
                        return;
                    // Kind is fixed at construction, so proto must be the same kind as Proto for
                    // the right copy branch to run.
                    NewClone = DeepCopy(proto); //保存新的值
                    break;
                case Operate.Move:
                    if (NewClone != null)
                        return;
                    NewClone = DeepCopy(proto);
                    //找出Quote
                    NewQuote = GetKey(proto);
                    break;
            }
        }
        /// <summary>
        /// 撤销
        /// </summary>
        /// <returns></returns>
        public bool Undo()
        {
            //根据类型进行工作，统一整理再处理
            return UndoRedo.m_fun.DoUnDo(this);
        }
        #endregion
    }
}
