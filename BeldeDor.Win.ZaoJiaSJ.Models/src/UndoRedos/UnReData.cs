/*
 * Records one undoable edit on one data object. A constructor captures the live object, the
 * operation, an ObjType taken from the runtime class name, the owning unit project and a position
 * value from GetKey. Unless the edit is a delete, it also stores a detached snapshot. SaveNewClone
 * later adds an after-edit snapshot, and for moves a new position value. Undo and Redo hand the
 * record to UndoRedo.Flusher. DeepCopy and GetKey both switch on Lx and read CurrentGc, so those
 * two fields must be set before either runs.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using BeldeDor.Win.ZaoJia.Common.Helpers;

namespace BeldeDor.Win.ZaoJiaSJ.Models.UndoRedos
{
    /// <summary>
    /// 撤销重做数据
    /// </summary>
    [Serializable]
    public class UnReData
    {
        /// <summary>
        /// Uses the active project's active unit project as owner; Lx and CurrentGc are assigned
        /// before GetKey and DeepCopy because both depend on them.
        /// </summary>
        public UnReData(object _Proto, Operate _Op)
        {
            this.Proto = _Proto;
            this.Op = _Op;
            this.Lx = GetType(Proto);
            this.CurrentGc = GlobalZaoJia.gActiveXm.gActiveDwgc;
            this.index = -1;
            this.CalcNeed = NeedCal.None;
            this.Quote = GetKey(Proto);
            // A Del record gets no OldClone here, so that field stays null for deletes.
            if (this.Op != Operate.Del)
            {
                this.OldClone = DeepCopy(Proto);
            }
        }
        /// <summary>
        /// Same steps as the first constructor, but the owning unit project comes from the caller
        /// instead of the active project.
        /// </summary>
        public UnReData(object _Proto, Operate _Op, ZaoJia_Property _CurrentGc)
        {
            this.Proto = _Proto;
            this.Op = _Op;
            this.Lx = GetType(Proto);
            this.CurrentGc = _CurrentGc;
            this.index = -1;
            this.CalcNeed = NeedCal.None;
            this.Quote = GetKey(Proto);
            if (this.Op != Operate.Del)
            {
                this.OldClone = DeepCopy(Proto);
            }
        }
        /// <summary>
        /// Takes the ObjType from the caller instead of deriving it from the class name, and stores
        /// nc in both CalcNeed and RecalcNeed.
        /// </summary>
        public UnReData(object _Proto, ObjType tp, bool islist, List<string> boundname, Operate _Op, NeedCal nc = NeedCal.None)
        {
            this.Proto = _Proto;
            this.Lx = tp;
            this.IsList = islist;
            this.BoundName = boundname;
            this.Op = _Op;
            this.CurrentGc = GlobalZaoJia.gActiveXm.gActiveDwgc;
            this.index = -1;
            this.RecalcNeed =nc;
            this.CalcNeed = nc;
            // For list records GetKey is skipped, so Quote stays 0 and Proto is not given a key
            // here.
            if (!islist)
            {
                this.Quote = GetKey(Proto);
            }
            if (this.Op != Operate.Del)
            {
                this.OldClone = DeepCopy(Proto);
            }
        }

        /// <summary>
        /// Builds the snapshot stored in OldClone or NewClone; the copy method, and which links are
        /// cut, depend on Lx.
        /// </summary>
        private object DeepCopy(object obj)
        {
            object copyObj = null;
            switch (this.Lx)
            {
                case ObjType.Zhys:
                    ZaoJia_GC_Zhys zhys = obj as ZaoJia_GC_Zhys;
                    // An item found in none of gDicFbfx, gDicZjCsxm or gDicDjCsxm of the current
                    // unit project is not snapshotted and yields null.
                    if (!this.CurrentGc.dwgc_data.gZhys.gDicFbfx.Contains(zhys)
                        && !this.CurrentGc.dwgc_data.gZhys.gDicZjCsxm.Contains(zhys)
                        && !this.CurrentGc.dwgc_data.gZhys.gDicDjCsxm.Contains(zhys))
                    {
                        return null;
                    }
                    copyObj = EntityHelper.DeepCopyObject(obj as ZaoJia_GC_Zhys);
                    // For ChangeAll the snapshot gets its own ListRcj list, but that list holds
                    // the same ZaoJia_GC_Dezc objects as the live item.
                    if (this.Op == Operate.ChangeAll)
                    {
                        (copyObj as ZaoJia_GC_Zhys).ListRcj = new List<ZaoJia_GC_Dezc>();
                        (copyObj as ZaoJia_GC_Zhys).ListRcj.AddRange(zhys.ListRcj);
                    }


                    (copyObj as ZaoJia_GC_Zhys).ShaJiangGl = new List<ZaoJia_GC_Zhys>();
                    (copyObj as ZaoJia_GC_Zhys).BShaJiangGl = new Dictionary<ZaoJia_GC_Zhys, string>();
                    (copyObj as ZaoJia_GC_Zhys).Mbgjcg = new List<ZaoJia_GC_Zhys>();
                    (copyObj as ZaoJia_GC_Zhys).Hntcg = new Dictionary<ZaoJia_GC_Zhys, decimal>();
                    (copyObj as ZaoJia_GC_Zhys).ListGclJss = EntityHelper.DeepCopyObjectWithSerializable<ObservableCollection<ZaoJia_GC_Gcljss>>(zhys.ListGclJss);



                    (copyObj as ZaoJia_GC_Zhys).ShaJiangGl.AddRange(zhys.ShaJiangGl);
                    // The relation collections ShaJiangGl, BShaJiangGl, ShuaY, ShuaYGl, AzFyDe,
                    // AzDe, Zhujb, ZhujbGl, Mbgjcg and Hntcg are rebuilt as new containers filled
                    // with the original entries. The snapshot therefore points at the same related
                    // items as the live object, while ListGclJss is copied separately through
                    // serialization.
                    foreach (var item in zhys.BShaJiangGl)
                    {
                        (copyObj as ZaoJia_GC_Zhys).BShaJiangGl.Add(item.Key, item.Value);
                    }
                    (copyObj as ZaoJia_GC_Zhys).ShuaY = new List<ZaoJia_GC_Zhys>();
                    (copyObj as ZaoJia_GC_Zhys).ShuaYGl = new Dictionary<ZaoJia_GC_Zhys, decimal>();

                    (copyObj as ZaoJia_GC_Zhys).ShuaY.AddRange(zhys.ShuaY);
                    foreach (var item in zhys.ShuaYGl)
                    {
                        (copyObj as ZaoJia_GC_Zhys).ShuaYGl.Add(item.Key, item.Value);
                    }
                    (copyObj as ZaoJia_GC_Zhys).AzFyDe = new List<ZaoJia_GC_Zhys>();
                    (copyObj as ZaoJia_GC_Zhys).AzDe = new Dictionary<ZaoJia_GC_Zhys, decimal>();
                  
                    (copyObj as ZaoJia_GC_Zhys).AzFyDe.AddRange(zhys.AzFyDe);
                    foreach (var item in zhys.AzDe)
                    {
                        (copyObj as ZaoJia_GC_Zhys).AzDe.Add(item.Key, item.Value);
                    }
                    (copyObj as ZaoJia_GC_Zhys).Zhujb = new Dictionary<ZaoJia_GC_Zhys, decimal>();
                    (copyObj as ZaoJia_GC_Zhys).ZhujbGl = new Dictionary<ZaoJia_GC_Zhys, decimal>();
                    foreach (var item in zhys.Zhujb)
                    {
                        (copyObj as ZaoJia_GC_Zhys).Zhujb.Add(item.Key, item.Value);
                    }
                    foreach (var item in zhys.ZhujbGl)
                    {
                        (copyObj as ZaoJia_GC_Zhys).ZhujbGl.Add(item.Key, item.Value);
                    }
                    (copyObj as ZaoJia_GC_Zhys).Mbgjcg.AddRange(zhys.Mbgjcg);
                    foreach (var item in zhys.Hntcg)
                    {
                        (copyObj as ZaoJia_GC_Zhys).Hntcg.Add(item.Key, item.Value);
                    }
                    // The key is copied across explicitly so the snapshot keeps the same identity
                    // as the live object; the other cases below do the same.
                    if (obj is IKey)
                    {
                      
                        (copyObj as IKey).Key = (obj as IKey).Key;
                    }
                    return copyObj;
                case ObjType.Rcj:
                    // The snapshot's DeParent, Forward, Next, PbParent and Children links are
                    // cleared, so it keeps only its own values and no references into the live
                    // structure.
                    ZaoJia_GC_Dezc prot= EntityHelper.DeepCopyObject(obj as ZaoJia_GC_Dezc);
                    prot.DeParent = null; prot.Forward = null; prot.Next = null; prot.PbParent = null; prot.Children = null;
                    copyObj =prot;
                    if (obj is IKey)
                    {

                        (copyObj as IKey).Key = (obj as IKey).Key;
                    }
                    return copyObj;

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
                    // These types, like the RcjHz group further down, use the serialization-based
                    // copy; Gcljss uses DeepCopyObject instead.
                    copyObj = EntityHelper.DeepCopyObjectWithSerializable(obj);
                    if (obj is IKey)
                    {
                     
                        (copyObj as IKey).Key = (obj as IKey).Key;
                    }
                    return copyObj;
                case ObjType.Gcljss:
                    copyObj = EntityHelper.DeepCopyObject((obj as ZaoJia_GC_Gcljss));
                    if (obj is IKey)
                    {
                     
                        (copyObj as IKey).Key = (obj as IKey).Key;
                    }
                    return copyObj;
                case ObjType.RcjHz:
                case ObjType.Zgjclb:
                case ObjType.Cetz:
                case ObjType.Zstz:
                case ObjType.Jgclb:
                    copyObj = EntityHelper.DeepCopyObjectWithSerializable(obj);
                    if (obj is IKey)
                    {
                      
                        (copyObj as IKey).Key = (obj as IKey).Key;
                    }
                    return copyObj;

                case ObjType.Hsxx:
                    if (obj is IKey)
                    {
                        (copyObj as IKey).Key = (obj as IKey).Key;
                    }
                    return copyObj;

                // ObjType.Error, which GetType returns for unrecognised classes, and any other
                // value without a case produce no snapshot.
                default:
                    return null;
            }

        }


        /// <summary>
        /// Returns a value marking where the object sits in its owning collection, for most types
        /// the key of the item just before it. As a side effect it gives the object, and any
        /// predecessor it reads, a fresh key from Dwgc_Data.iKey when their key is 0.
        /// </summary>
        private ulong GetKey(object obj)
        {
            ulong key = 0;
            int pos = -1;

            // The post-increment hands out the counter's current value and then advances it; with
            // iKey at 120 the object gets key 120 and the counter moves to 121.
            if (obj is IKey && (obj as IKey).Key == 0)
            {
               
                (obj as IKey).Key = Dwgc_Data.iKey++;
            }
            switch (this.Lx)
            {
                case ObjType.Zhys:
                    ZaoJia_GC_Zhys zhys = obj as ZaoJia_GC_Zhys;
                    ObservableCollection<ZaoJia_GC_Zhys> col;

                    // Qdlb picks the collection: 0 gives gDicFbfx and 1 gives gDicDjCsxm,
                    // overriding the conditional's choice; any other value gives gDicZjCsxm.
                    col=zhys.Qdlb == 0 ? CurrentGc.dwgc_data.gZhys.gDicFbfx : CurrentGc.dwgc_data.gZhys.gDicZjCsxm;
                    if (zhys.Qdlb == 1)
                      col=  CurrentGc.dwgc_data.gZhys.gDicDjCsxm;
                    
                   pos= col.IndexOf(zhys);
                    // Only an index above 0 has a predecessor; index 0 and a missing item (-1)
                    // both give 1. For example, an item at index 3 whose predecessor has key 57
                    // yields 57.
                    if (pos > 0)
                    {
                        if (col[pos-1].Key==0)
                        {
                            col[pos - 1].Key = Dwgc_Data.iKey++;
                        }
                            key = col[pos - 1].Key;
                    }
                    else
                    {
                        key = 1;
                    }
                    return key;
                case ObjType.Rcj:
                    ZaoJia_GC_Dezc dezc = obj as ZaoJia_GC_Dezc;
                    ZaoJia_GC_Zhys pz = dezc.DeParent;
                    // Rcj positions are taken within the parent's ListRcj and use the
                    // predecessor's RcjID rather than its key; the first entry gives 0, not 1.
                    pos = pz.ListRcj.IndexOf(dezc);
                    if (pos != 0)
                    {
                        key =(ulong)pz.ListRcj[pos - 1].RcjID;
                    }
                    else
                    {
                        key = 0;
                    }
                    return key;
                    case ObjType.Qdtz:
                    ZaoJia_GC_Qdtz qdtz = obj as ZaoJia_GC_Qdtz;
                    // Qdtz, Gznr and RcjHz store the object's own index rather than a neighbour's
                    // key. The int is cast to ulong, so in an unchecked context a missing item's
                    // -1 becomes ulong.MaxValue.
                    key =(ulong) this.CurrentGc.dwgc_data.gZhys.gDicQdtz.IndexOf(qdtz);
                    return key;
                case ObjType.Gznr:
                    ZaoJia_GC_QdGznr gznr = obj as ZaoJia_GC_QdGznr;
                    key = (ulong)this.CurrentGc.dwgc_data.gZhys.gDicQdGznr.IndexOf(gznr);
                    return key;
                case ObjType.Gcljss:
                case ObjType.JrgFl:
                case ObjType.Zstz:
                    // These types record no position and return 0, although the key assignment at
                    // the top has still run.
                    return key;
                case ObjType.JjcxList:
                    ZaoJia_GC_JjcxList qfd = obj as ZaoJia_GC_JjcxList;
                    pos = this.CurrentGc.dwgc_data.gJjcx.gJjcxList.IndexOf(qfd);
                    // A JjcxList entry is marked by its predecessor's Qfid; the first entry, or a
                    // missing one, leaves 0.
                    if (pos > 0)
                    {
                        key =(ulong) this.CurrentGc.dwgc_data.gJjcx.gJjcxList[pos - 1].Qfid;
                    }
                    return key;
                case ObjType.JjcxMx:
                    ZaoJia_GC_Jjcx jjcx = obj as ZaoJia_GC_Jjcx;
                    // Detail rows are ranked only among rows sharing the same Qfid, so the
                    // position is within this filtered list, not within gJjcx as a whole.
                    List<ZaoJia_GC_Jjcx> jcx = this.CurrentGc.dwgc_data.gJjcx.gJjcx.Where(s => s.Qfid == jjcx.Qfid).ToList();
                    pos = jcx.IndexOf(jjcx);
                    if (pos != 0)
                    {
                        if (jcx[pos - 1].Key == 0)
                        {
                            jcx[pos - 1].Key = Dwgc_Data.iKey++;
                        }
                        key = jcx[pos - 1].Key;
                    }
                    else
                    {
                        key = 1;
                    }
                    return key;
                case ObjType.Qtxm:
                    ZaoJia_GC_Qtxm qtxm = obj as ZaoJia_GC_Qtxm;
                    pos = this.CurrentGc.dwgc_data.gQtxm.gDicQtxm.IndexOf(qtxm);
                    // From here on each case repeats one pattern over its own collection: a
                    // nonzero index returns the predecessor's key, first assigning one if it is 0,
                    // and index 0 returns 1.
                    if (pos != 0)
                    {
                        if (this.CurrentGc.dwgc_data.gQtxm.gDicQtxm[pos - 1].Key == 0)
                        {
                            this.CurrentGc.dwgc_data.gQtxm.gDicQtxm[pos - 1].Key = Dwgc_Data.iKey++;
                        }
                        key = this.CurrentGc.dwgc_data.gQtxm.gDicQtxm[pos - 1].Key;
                    }
                    else
                    {
                        key = 1;
                    }
                    return key;
                case ObjType.Zlje:
                    ZaoJia_GC_Zlje zlje = obj as ZaoJia_GC_Zlje;
                    pos = this.CurrentGc.dwgc_data.gQtxm.gDicZlje.IndexOf(zlje);
                    if (pos != 0)
                    {
                        if (this.CurrentGc.dwgc_data.gQtxm.gDicZlje[pos - 1].Key == 0)
                        {
                            this.CurrentGc.dwgc_data.gQtxm.gDicZlje[pos - 1].Key = Dwgc_Data.iKey++;
                        }
                        key = this.CurrentGc.dwgc_data.gQtxm.gDicZlje[pos - 1].Key;
                    }
                    else
                    {
                        key = 1;
                    }
                    return key;
                case ObjType.Zygczg:
                    ZaoJia_GC_Zygczg zygczg = obj as ZaoJia_GC_Zygczg;
                    pos = this.CurrentGc.dwgc_data.gQtxm.gDicZygczg.IndexOf(zygczg);
                    if (pos != 0)
                    {
                        if (this.CurrentGc.dwgc_data.gQtxm.gDicZygczg[pos - 1].Key == 0)
                        {
                            this.CurrentGc.dwgc_data.gQtxm.gDicZygczg[pos - 1].Key = Dwgc_Data.iKey++;
                        }
                        key = this.CurrentGc.dwgc_data.gQtxm.gDicZygczg[pos - 1].Key;
                    }
                    else
                    {
                        key = 1;
                    }
                    return key;
                case ObjType.Jrg:
                    ZaoJia_GC_Jrg jrg = obj as ZaoJia_GC_Jrg;
                    pos = this.CurrentGc.dwgc_data.gQtxm.gDicJrg.IndexOf(jrg);
                    if (pos != 0)
                    {
                        if (this.CurrentGc.dwgc_data.gQtxm.gDicJrg[pos - 1].Key == 0)
                        {
                            this.CurrentGc.dwgc_data.gQtxm.gDicJrg[pos - 1].Key = Dwgc_Data.iKey++;
                        }
                        key = this.CurrentGc.dwgc_data.gQtxm.gDicJrg[pos - 1].Key;
                    }
                    else
                    {
                        key = 1;
                    }
                    return key;
                case ObjType.Zcbfwf:
                    ZaoJia_GC_Zcbfwf zcbfwf = obj as ZaoJia_GC_Zcbfwf;
                    pos = this.CurrentGc.dwgc_data.gQtxm.gDicZcbfwf.IndexOf(zcbfwf);
                    if (pos != 0)
                    {
                        if (this.CurrentGc.dwgc_data.gQtxm.gDicZcbfwf[pos - 1].Key == 0)
                        {
                            this.CurrentGc.dwgc_data.gQtxm.gDicZcbfwf[pos - 1].Key = Dwgc_Data.iKey++;
                        }
                        key = this.CurrentGc.dwgc_data.gQtxm.gDicZcbfwf[pos - 1].Key;
                    }
                    else
                    {
                        key = 1;
                    }
                    return key;
                case ObjType.Spxcqz:
                    ZaoJia_GC_Spxcqz spxcqz = obj as ZaoJia_GC_Spxcqz;
                    pos = this.CurrentGc.dwgc_data.gQtxm.gDicSpxcqz.IndexOf(spxcqz);
                    if (pos != 0)
                    {
                        if (this.CurrentGc.dwgc_data.gQtxm.gDicSpxcqz[pos - 1].Key == 0)
                        {
                            this.CurrentGc.dwgc_data.gQtxm.gDicSpxcqz[pos - 1].Key = Dwgc_Data.iKey++;
                        }
                        key = this.CurrentGc.dwgc_data.gQtxm.gDicSpxcqz[pos - 1].Key;
                    }
                    else
                    {
                        key = 1;
                    }
                    return key;
                case ObjType.Tsxmzg:
                    ZaoJia_GC_Tsxmzg txxmzg = obj as ZaoJia_GC_Tsxmzg;
                    pos = this.CurrentGc.dwgc_data.gQtxm.gDicTsxmzg.IndexOf(txxmzg);
                    if (pos != 0)
                    {
                        if (this.CurrentGc.dwgc_data.gQtxm.gDicTsxmzg[pos - 1].Key == 0)
                        {
                            this.CurrentGc.dwgc_data.gQtxm.gDicTsxmzg[pos - 1].Key = Dwgc_Data.iKey++;
                        }
                        key = this.CurrentGc.dwgc_data.gQtxm.gDicTsxmzg[pos - 1].Key;
                    }
                    else
                    {
                        key = 1;
                    }
                    return key;
                case ObjType.RcjHz:
                    ZaoJia_GC_RcjHz rcjhz = obj as ZaoJia_GC_RcjHz;
                    key = (ulong)this.CurrentGc.dwgc_data.gGchz.gDicRcjHz.IndexOf(rcjhz);
                    return key;
                case ObjType.DwHz:
                    ZaoJia_GC_Dwhz dwHzb = obj as ZaoJia_GC_Dwhz;
                    pos = (this.CurrentGc.dwgc_data.gGchz.gDicDwhz.IndexOf(dwHzb));
                    if (pos != 0)
                    {
                        if (this.CurrentGc.dwgc_data.gGchz.gDicDwhz[pos - 1].Key == 0)
                        {
                            this.CurrentGc.dwgc_data.gGchz.gDicDwhz[pos - 1].Key = Dwgc_Data.iKey++;
                        }
                        key = this.CurrentGc.dwgc_data.gGchz.gDicDwhz[pos - 1].Key;
                    }
                    else
                    {
                        key = 1;
                    }
                    return key;
                case ObjType.Jgclb:
                    ZaoJia_GC_Jgclb jgclb = obj as ZaoJia_GC_Jgclb;
                    pos = (this.CurrentGc.dwgc_data.gGchz.gDicJgcl.IndexOf(jgclb));
                    if (pos != 0)
                    {
                        if (this.CurrentGc.dwgc_data.gGchz.gDicJgcl[pos - 1].Key == 0)
                        {
                            this.CurrentGc.dwgc_data.gGchz.gDicJgcl[pos - 1].Key = Dwgc_Data.iKey++;
                        }
                        key = this.CurrentGc.dwgc_data.gGchz.gDicJgcl[pos - 1].Key;
                    }
                    else
                    {
                        key = 1;
                    }
                    return key;
                case ObjType.Zgjclb:
                    ZaoJia_GC_Zgjclb zgclb = obj as ZaoJia_GC_Zgjclb;
                    pos = (this.CurrentGc.dwgc_data.gGchz.gDicZgjcl.IndexOf(zgclb));
                    if (pos != 0)
                    {
                        if (this.CurrentGc.dwgc_data.gGchz.gDicZgjcl[pos - 1].Key == 0)
                        {
                            this.CurrentGc.dwgc_data.gGchz.gDicZgjcl[pos - 1].Key  = Dwgc_Data.iKey++;
                        }
                        key = this.CurrentGc.dwgc_data.gGchz.gDicZgjcl[pos - 1].Key;
                    }
                    else
                    {
                        key = 1;
                    }
                    return key;
                case ObjType.Cetz:
                    ZaoJia_GC_Cetzb cetzb = obj as ZaoJia_GC_Cetzb;
                    pos = (this.CurrentGc.dwgc_data.gGchz.gCetzb.IndexOf(cetzb));
                    if (pos != 0)
                    {
                        if (this.CurrentGc.dwgc_data.gGchz.gCetzb[pos - 1].Key == 0)
                        {
                            this.CurrentGc.dwgc_data.gGchz.gCetzb[pos - 1].Key = Dwgc_Data.iKey++;
                        }
                        key = this.CurrentGc.dwgc_data.gGchz.gCetzb[pos - 1].Key;
                    }
                    else
                    {
                        key = 1;
                    }
                    return key;
                // Error and any other unhandled type return 0.
                default:
                    return key;

            }
        }


        /// <summary>
        /// 通过对象获得类型
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public static ObjType GetType(object obj)
        {
            // Matching uses the short class name without its namespace, so renaming one of these
            // classes makes it map to Error, which DeepCopy turns into a null snapshot and GetKey
            // into 0.
            string name = obj.GetType().Name;
            switch (name)
            {
                case "ZaoJia_GC_Zhys":
                    return ObjType.Zhys;                
                case "CostLineItem":
                    return ObjType.Rcj;
                case "ZaoJia_GC_Qtxm":
                    return ObjType.Qtxm;
                case "ZaoJia_GC_Zlje":
                    return ObjType.Zlje;
                case "ZaoJia_GC_Zygczg":
                    return ObjType.Zygczg;
                case "ZaoJia_GC_Jrg":
                    return ObjType.Jrg;
                case "ZaoJia_GC_JrgFl":
                    return ObjType.JrgFl;
                case "ZaoJia_GC_Zcbfwf":
                    return ObjType.Zcbfwf;
                case "ZaoJia_GC_Spxcqz":
                    return ObjType.Spxcqz;
                case "ZaoJia_GC_Tsxmzg":
                    return ObjType.Tsxmzg;
                case "CostUnitSummary":
                    return ObjType.DwHz;
                case "ZaoJia_GC_RcjHz":
                    return ObjType.RcjHz;
                case "ZaoJia_GC_JjcxList":
                    return ObjType.JjcxList;
                case "ZaoJia_GC_Jjcx":
                    return ObjType.JjcxMx;
                case "ZaoJia_GC_Qdtz":
                    return ObjType.Qdtz;
                case "ZaoJia_GC_QdGznr":
                    return ObjType.Gznr;
                case "ZaoJia_GC_Gcljss":
                    return ObjType.Gcljss;
                case "ZaoJia_GC_HuanSuan":
                    return ObjType.Hsxx;
                case "ZaoJia_GC_Zgjclb":
                    return ObjType.Zgjclb;
                case "ZaoJia_GC_Jgclb":
                    return ObjType.Jgclb;
                case "CalcSheet":
                    return ObjType.Cetz;
                default:
                    return ObjType.Error;
            }
        }



        /// <summary>
        /// Proto is the live object itself, while OldClone and NewClone are the snapshots taken
        /// before and after the edit.
        /// </summary>
        public object Proto;
        public object OldClone;
        public object NewClone;
        public Operate Op;
        public ObjType Lx;
        public HuanSuan Hs;
        public NeedCal CalcNeed;
        /// <summary>
        /// Because this field is NonSerialized, a record that goes through binary serialization
        /// comes back with CurrentGc null.
        /// </summary>
        [NonSerialized]
        public ZaoJia_Property CurrentGc;
        /// <summary>
        /// Every constructor sets this to -1, and nothing in this class changes it afterwards.
        /// </summary>
        public int index;
        public bool IsList;
        public List<string> BoundName;
        public NeedCal RecalcNeed;
        /// <summary>
        /// Quote holds the value GetKey computed at construction; NewQuote is filled only by
        /// SaveNewClone for Move edits.
        /// </summary>
        public ulong NewQuote;
        public ulong Quote;
        public bool HasClg;

        /// <summary>
        /// Both directions pass this record to the shared UndoRedo.Flusher and return its result.
        /// </summary>
        public bool Redo()
        {
            return UndoRedos.UndoRedo.Flusher.DoReDo(this);
        }
        public bool Undo()
        {
            return UndoRedos.UndoRedo.Flusher.DoUnDo(this);
        }

        /// <summary>
        /// Only Change, ChangeAll and Move take an after-edit snapshot, and only on the first call,
        /// because a non-null NewClone returns early; later calls keep the first saved state.
        /// </summary>
        public void SaveNewClone(object proto)
        {
            switch (this.Op)
            {
                case Operate.Change:
                case Operate.ChangeAll:
                    if (this.NewClone != null) return;
                    this.NewClone = DeepCopy(proto);
                    break;
                // A move also recomputes the position value, so both the old place (Quote) and the
                // new one (NewQuote) are kept.
                case Operate.Move:
                    if (this.NewClone != null) return;
                    this.NewClone = DeepCopy(proto);
                    this.NewQuote = GetKey(proto);
                    break;
                default:
                    break;
            }
        }
    }
}
