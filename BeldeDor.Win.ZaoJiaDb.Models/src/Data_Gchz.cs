using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.WPF.ZaoJia.Common;
using System.Reflection;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// 工程汇总数据
    /// </summary>
    [Serializable()]
    public class Data_Gchz : ModelBase, ISerializable, IDisposable
    {
        /// <summary>
        /// 暂估价材料
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Zgjclb> gDicZgjcl;
        /// <summary>
        /// 措施项目结算表
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Cetzb> gCetzb;
        /// <summary>
        /// 甲供材料
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Jgclb> gDicJgcl;
        /// <summary>
        /// 政府采购物资类
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Zstzb> gZstzb;
        /// <summary>
        /// 单位汇总数据
        /// </summary>
        public Dictionary<string, ZaoJia_GC_Qfblb> gDicQfbl;
        /// <summary>
        /// 二级分部分项
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Dwhz> gDicDwhz;
        /// <summary>
        /// 数据源
        /// </summary>
        public List<ZaoJia_GC_RcjHz> gDicRcjHz;

        /// <summary>
        /// 人工
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicRgHz;
        /// <summary>
        /// 材料
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicClHz;
        /// <summary>
        /// 辅材
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicFcHz;
        /// <summary>
        /// 主材
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicZcHz;
        /// <summary>
        /// 设备
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicSbHz;
        /// <summary>
        /// 主要材料
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicZyclHz;
        /// <summary>
        /// 暂估价材料
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicZgHz;
        /// <summary>
        /// 甲供材料
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicJgHz;
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicJpHz;
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicCeHz;
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicZsHz;
        /// <summary>
        /// 机械
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicJxHz;
        /// <summary>
        /// 机械费
        /// </summary>
        [NonSerialized]
        public ObservableCollection<ZaoJia_GC_RcjHz> gDicJxfHz;
        /// <summary>
        /// 租赁入账人工材料
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Rzrjcl> gDicRzrjcl;
        /// <summary>
        /// 甲控乙供材料
        /// </summary>
        public ObservableCollection<ZaoJia_GC_Jkygcl> gDicJkygcl;

        /// <summary>
        /// Creates every collection, including the [NonSerialized] ones, so a freshly built
        /// instance has no null collections.
        /// </summary>
        public Data_Gchz()
        {
            gDicZgjcl = new ObservableCollection<ZaoJia_GC_Zgjclb>();
            gCetzb = new ObservableCollection<ZaoJia_GC_Cetzb>();
            gDicJgcl = new ObservableCollection<ZaoJia_GC_Jgclb>();
            gDicQfbl = new Dictionary<string, ZaoJia_GC_Qfblb>();
            gDicDwhz = new ObservableCollection<ZaoJia_GC_Dwhz>();
            gDicRcjHz = new List<ZaoJia_GC_RcjHz>();
            gCetzb = new ObservableCollection<ZaoJia_GC_Cetzb>();
            gZstzb = new ObservableCollection<ZaoJia_GC_Zstzb>();

            gDicRgHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicClHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicFcHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicZcHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicSbHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicZyclHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicZgHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicJgHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicJpHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicCeHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicZsHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicJxHz = new ObservableCollection<ZaoJia_GC_RcjHz>();
            gDicJxfHz = new ObservableCollection<ZaoJia_GC_RcjHz>();

            gDicRzrjcl = new ObservableCollection<ZaoJia_GC_Rzrjcl>();
            gDicJkygcl = new ObservableCollection<ZaoJia_GC_Jkygcl>();
        }

        #region 反序列化
        /// <summary>
        /// The formatter calls this constructor because the class implements ISerializable. It does
        /// not chain to the parameterless constructor, so every field not present in the stream,
        /// including all [NonSerialized] collections, stays null afterwards.
        /// </summary>
        private Data_Gchz(SerializationInfo info, StreamingContext stream)
        {
            try
            {
                Type ThisType = this.GetType();
                SerializationInfoEnumerator enumerator = info.GetEnumerator();
                List<SerializationEntry> readInfoList = new List<SerializationEntry>();
                while (enumerator.MoveNext())
                {
                    readInfoList.Add(enumerator.Current);
                }
                foreach (SerializationEntry item in readInfoList)
                {
                    switch (item.Name)
                    {
                        // The version entry has no matching field. continue moves to the next
                        // entry, so no field lookup is done for it.
                        case "版本":
                            int Version = (int)item.Value;
                            continue;
                        // This case and the next only break out of the switch. They still reach
                        // the same reflective assignment as every other entry.
                        case "gDicRcjHz":

                            break;
                        case "gDicQfbl":

                            break;
                    }

                    // Each entry is matched to a public field by its exact name. If the name has
                    // no such field, or the value cannot be assigned, that entry is skipped and
                    // the loop goes on with the next one.
                    try
                    {
                        ThisType.GetField(item.Name).SetValue(this, item.Value);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }
        #endregion
        /// <summary>
        /// 释放资源
        /// </summary>
        public void Dispose()
        {
            // Only drops references; no element is disposed. The nulled collections are not
            // recreated, so the instance must not be used after this call.
            gDicJgcl = null;
            gCetzb = null;
            gDicZgjcl = null;
            gDicQfbl = null;
            gDicDwhz = null;
            gDicRcjHz = null;
            gCetzb = null;
            gZstzb = null;

            gDicRgHz = null;
            gDicClHz = null;
            gDicFcHz = null;
            gDicZcHz = null;
            gDicSbHz = null;
            gDicZyclHz = null;
            gDicZgHz = null;
            gDicJgHz = null;
            gDicJpHz = null;
            gDicCeHz = null;
            gDicZsHz = null;
            gDicJxHz = null;
            gDicJxfHz = null;
        }

        #region  序列化


        /// <summary>
        /// Writes the version first, then every public field not marked [NonSerialized] under its
        /// own field name. The reader matches on those same names, so renaming a field stops
        /// existing data from loading into it.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext stream)
        {
            info.AddValue("版本", GlobalZaoJia.g_AppVar.Version);
            // GetFields with no binding flags returns public fields only, so private state is
            // never written.
            FieldInfo[] Fields = this.GetType().GetFields();
            foreach (FieldInfo Field in Fields)
            {
                // [NonSerialized] sets the NotSerialized attribute flag, and this is the flag
                // tested here to leave those fields out.
                if (!Field.Attributes.HasFlag(System.Reflection.FieldAttributes.NotSerialized))
                {
                    info.AddValue(Field.Name, Field.GetValue(this));
                }
            }
        }



        #endregion
    }
}
