/*
 * Serializable fee-rate record with a name, a calculation base and a rate. None of its setters
 * raise change notifications, and Key is not serialized, so it reads 0 after deserialization.
 */
using System;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public class CostGroupRate:IKey
    {
        [NonSerialized]
        private ulong _Key;
        public ulong Key
        {
            get { return this._Key; }
            set { this._Key = value; }
        }
        private string _Name;
        /// <summary>
        /// 费用名称
        /// </summary>
        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }
        private string _Jsjc;
        /// <summary>
        /// 计算基础
        /// </summary>
        public string Jsjc
        {
            get { return this._Jsjc; }
            // The equality test only skips an identical assignment; the stored result is the same
            // either way.
            set { if (this._Jsjc != value) { this._Jsjc = value; } }
        }
        private decimal _Fl;
        /// <summary>
        /// 费率
        /// </summary>
        public decimal Fl
        {
            get { return this._Fl; }
            set { if (this._Fl != value) { this._Fl = value; } }
        }
    }
}
