/*
 * Bindable fee-list item with a name, a parent sequence, selection and default-fee flags, and fee,
 * major and project-category identifiers.
 */
using System;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public class CostItemList:ModelBase
    {
        /// <summary>
        /// 名称
        /// </summary>
        public virtual string ItemName { get; set; }
		public virtual int ParentSeq { get; set; }
        /// <summary>
        /// IsSelected and IsDefaultFee notify on every assignment, even when unchanged, while Gclb
        /// notifies only on a real change. ItemName, ParentSeq and the ids raise nothing.
        /// </summary>
        public virtual bool IsSelected { get { return _IsSelected; } set { _IsSelected = value; this.OnPropertyChanged("IsSelected"); } }
        private bool _IsSelected;
        private bool _mrqf;
       
        public virtual bool IsDefaultFee { get { return this._mrqf; } set { this._mrqf = value; this.OnPropertyChanged("IsDefaultFee"); } }
        /// <summary>
        /// 取费ID
        /// </summary>
        public virtual int Qfid { get; set; }

        /// <summary>
        /// 专业ID
        /// </summary>
        public virtual int MajorId { get; set; }
        private string _Gclb;
        /// <summary>
        /// 工程类别
        /// </summary>
        public string Gclb { get { return _Gclb; } set { if (value == this._Gclb) return; this._Gclb = value; this.OnPropertyChanged("Gclb"); } }

    }
}
