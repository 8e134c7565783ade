/*
 * Holds one project's item GUID together with three byte arrays of already-serialized data, packed
 * into the list in ZaoJia_File.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// Needed for binary serialization, because the serializable ZaoJia_File keeps instances of
    /// this type in a list.
    /// </summary>
    [Serializable]
    public class ZaoJia_GC_Bytes
    {
        private string _ItemGuid;
        /// <summary>
        /// 工程GUID
        /// </summary>
        public string ItemGuid
        {
            get { return _ItemGuid; }
            set { _ItemGuid = value; }
        }

        /// <summary>
        /// 单位工程的序列化字节码
        /// </summary>
        public byte[] serbyte_dwgc_data;

        /// <summary>
        /// 费用分析的序列化字节码
        /// </summary>
        public byte[] serbyte_fbfx;

        /// <summary>
        /// 调整列表的序列化字节码
        /// </summary>
        public byte[] serbyte_dezc;
    }
}
