/*
 * Builds one fee-detail row from a ZaoJia_De_AzFyjs record and the CostFeeValue list produced for
 * it. It copies the record's identifiers and picks the matching value as the selection. The row
 * also holds the option lists for its share and calculation-base pickers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// 安装增加费计算
    /// </summary>
    [Serializable]
    public class CostFeeDetail : ModelBase
    {

        public CostFeeDetail(ZaoJia_De_AzFyjs deazfy, List<CostFeeValue> lst)
        {
            this.Fymc = deazfy.FyMc;
            this.ZhangJie = deazfy.ZhangJie;
            this.FeeRefId = deazfy.FyID;
            // ItemCode is the part of Zjh before the first '-', e.g. "12-3" gives "12"; with no
            // '-' it is the whole of Zjh.
            this.ItemCode = deazfy.Zjh.Split('-')[0];
            this.RangeStart = deazfy.fw1;
            this.RangeEnd = deazfy.fw2;
            // Matches on both FeeRefId and ZhangJie. With no match SelValue stays null, since the
            // setter never stores null.
            SelValue = lst.FirstOrDefault(fs => fs.FeeRefId == this.FeeRefId && fs.ZhangJie == this.ZhangJie);
            ShareOptions.Add(new CostFeeValue("无"));
            // Options are the "无" entry, then every value with the same FeeRefId whatever its
            // ZhangJie, then "更多..." last, so three matches give five options.
            ShareOptions.AddRange(lst.Where(s => s.FeeRefId == this.FeeRefId));
            ShareOptions.Add(new CostFeeValue("更多..."));
            CalcBaseOptions.AddRange(new string[] { "无", "人工费", "材料费", "机械费", "人工费+材料费", "人工费+机械费", "材料费+机械费", "人工费+材料费+机械费" });
        }

        public string ItemCode;
        public int RangeStart;
        public int RangeEnd;


        public int FeeRefId;
        public string Fymc { get; set; }
        public string ZhangJie { get; set; }
        public string ZhangJieFanWei { get; set; }


        private List<string> _lstjsjs;
        /// <summary>
        /// 计算基数
        /// </summary>
        public List<string> CalcBaseOptions
        {
            get
            {
                if (this._lstjsjs == null)
                {
                    this._lstjsjs = new List<string>();
                }
                return this._lstjsjs;
            }
        }

        private List<CostFeeValue> _lstqfsm;
        /// <summary>
        /// 取费说明
        /// </summary>
        public List<CostFeeValue> ShareOptions
        {
            get
            {
                if (this._lstqfsm == null)
                {
                    this._lstqfsm = new List<CostFeeValue>();
                }
                return this._lstqfsm;
            }
        }

        private CostFeeValue _SelValue;
        /// <summary>
        /// 附加对象
        /// </summary>
        public CostFeeValue SelValue
        {
            get { return this._SelValue; }
            set
            {
                if (this._SelValue != value)
                {
                    // Null is never stored, so a held value cannot be cleared this way, yet
                    // assigning null over it still raises SelValue.
                    if (value != null)
                    {
                        this._SelValue = value;
                    }
                    this.OnPropertyChanged("SelValue");
                }
            }
        }

    }
}
