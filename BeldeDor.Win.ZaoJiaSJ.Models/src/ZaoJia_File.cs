using System;
using System.Collections.Generic;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 二进制序列化类
    /// </summary>
    [Serializable]
    public class ZaoJia_File
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public ZaoJia_File()
        {
            // The list is created here so that a new file never starts with a null project list;
            // Xmproject stays null until assigned.
            gGcByteList = new List<ZaoJia_GC_Bytes>();
        }
        /// <summary>
        /// 项目基础信息
        /// </summary>
        public XmProject_Data Xmproject { get; set; }
        /// <summary>
        /// 工程二进制信息
        /// </summary>
        public List<ZaoJia_GC_Bytes> gGcByteList { get; set; }
    }
}
