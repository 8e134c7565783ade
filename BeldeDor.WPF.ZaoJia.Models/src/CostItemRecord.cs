/*
 * Serializable fee-calculation step with a code, name, basis, formula, sequence and rate, plus a
 * parent formula and sequence. It raises no change notifications.
 */
using System;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public class CostItemRecord : IKey
    {
        /// <summary>
        /// 编号
        /// </summary>
        public string FeeCode { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string FeeName { get; set; }
        /// <summary>
        /// 计算依据
        /// </summary>
        public string CalcBasis { get; set; }

        /// <summary>
        /// 计算公式
        /// </summary>
        public string CalcFormula { get; set; }

        /// <summary>
        /// 计算序号
        /// </summary>
        public int CalcSeq { get; set; }

        /// <summary>
        /// 费率
        /// </summary>
        public decimal Rate { get; set; }

        public bool IsSingleUnitPrice { get; set; }

        public string ParentFormula { get; set; }
        /// <summary>
        /// Key is not serialized, so it reads 0 after deserialization.
        /// </summary>
        [NonSerialized]
        private ulong _Key;
        public ulong Key
        {
            get { return this._Key; }
            set { this._Key = value; }
        }
        public int Qfid { get; set; }

        /// <summary>
        /// ParentSeq is a double here, unlike the int ParentSeq of CostItemList and CostGroupRow.
        /// </summary>
        public double ParentSeq { get; set; }

        public bool IsUpdateFl { get; set; }

        /// <summary>
        /// The five text fields start as empty strings rather than null. The numbers start at 0 and
        /// the flags at false.
        /// </summary>
        public CostItemRecord()
        {
            FeeCode = "";
            FeeName = "";
            CalcBasis = "";
            CalcFormula = "";
            ParentFormula = "";
            this.IsUpdateFl = false;
        }
    }
}
