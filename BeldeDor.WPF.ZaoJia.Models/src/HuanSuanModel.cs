using System;
#if WPF
using BeldeDor.WPF.ZaoJia.Common;
#else
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common;
#endif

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
    using UndoRedos;
    /// <summary>
    /// 换算对象模型
    /// </summary>
    [Serializable]
    public class HuanSuanModel
    {
        public UnReData data;

        /// <summary>
        /// Wraps the given data and, for the Zhys type only, sets its conversion mode to HsZhys;
        /// other types keep their Hs value.
        /// </summary>
        public HuanSuanModel(UnReData _data)
        {
            this.data = _data;

            if (this.data.Lx == ObjType.Zhys)
            {
                this.data.Hs = HuanSuan.HsZhys;
            }
        }

        #region 为兼容原先错误代码处理
        /// <summary>
        /// After loading, data saved with an undefined type but a ZaoJia_GC_Dezc prototype is set to
        /// Rcj and logged, so older files still load with a usable type.
        /// </summary>
        [System.Runtime.Serialization.OnDeserialized]
        public void OnDeser(System.Runtime.Serialization.StreamingContext sc)
        {
            if (this.data.Lx == ObjType.Error && this.data.Proto is ZaoJia_GC_Dezc)
            {
                this.data.Lx = ObjType.Rcj;
                
                var zc = this.data.Proto as ZaoJia_GC_Dezc;
                var s = "换算序列化后:类型不对. ysid:" + zc.Ysid + " 编号" + zc.Bh;
                GlobalZaoJia.WriteLog(s);
            }
        }
        /// <summary>
        /// Runs both before and after writing, so the same repair and log happen on save; the log
        /// adds the active project's file summary when one is open.
        /// </summary>
        [System.Runtime.Serialization.OnSerialized]
        [System.Runtime.Serialization.OnSerializing]
        public void OnSerializingFix(System.Runtime.Serialization.StreamingContext sc)
        {
            if (this.data.Lx == ObjType.Error && this.data.Proto is ZaoJia_GC_Dezc)
            {
                this.data.Lx = ObjType.Rcj;

                var zc = this.data.Proto as ZaoJia_GC_Dezc;
                var s = "换算序列化前:类型不对ysid:" + zc.Ysid + "编号" + zc.Bh +
                    (GlobalZaoJia.gActiveXm == null ? "" : GlobalZaoJia.gActiveXm.m_fileinfo.ToString());
                GlobalZaoJia.WriteLog(s);
            }
        }
        #endregion
    }
}
