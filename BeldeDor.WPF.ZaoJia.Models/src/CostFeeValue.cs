/*
 * Holds one fee coefficient entry: a description, a calculation base, an overall rate, labour,
 * material and machine rates, and where the fee sits in the unit price. GetValueFromDeAzfy builds
 * these entries by splitting the semicolon-separated columns of a ZaoJia_De_AzFyjs record in
 * parallel, one entry per description, and numbers their codes from a counter the caller keeps.
 * ShareMode and CalcBase are linked: the non-shared mode masks the stored base.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable]
    public class CostFeeValue : ModelBase
    {

        public int FeeRefId;
        public string Fymc;
        public int Kind;
        public string ItemCode;
        public string ZhangJie { get; set; }

        public CostFeeValue() { }

        /// <summary>
        /// Only ShuoMing is set; CostFeeDetail uses this for its "无" and "更多..." placeholder
        /// options.
        /// </summary>
        public CostFeeValue(string mc)
        {
            this.ShuoMing = mc;
        }
        /// <summary>
        /// 编码
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 取费说明
        /// </summary>
        public string ShuoMing { get; set; }

        private string _Jqfs;
        /// <summary>
        /// 计取方式
        /// </summary>
        public string ShareMode
        {
            get { return this._Jqfs; }
            set
            {
                if (this._Jqfs != value)
                {
                    this._Jqfs = value;
                    // Raises CalcBase, not ShareMode, because the CalcBase getter reads ShareMode.
                    this.OnPropertyChanged("CalcBase");
                }
            }
        }

        private string _Jsjs;
        /// <summary>
        /// 计算基数
        /// </summary>
        public string CalcBase
        {
            get
            {
                // The stored base is kept but hidden while the mode is "非分摊计取", and it reappears
                // if the mode changes.
                if (this.ShareMode == "非分摊计取") return "按人材机分别取费";
                return this._Jsjs;
            }
            set
            {
                if (this._Jsjs != value)
                {
                    this._Jsjs = value;
                    this.OnPropertyChanged("CalcBase");
                }
            }
        }

        private decimal _Jsxs;
        /// <summary>
        /// 计算系数
        /// </summary>
        public decimal CalcRate
        {
            get { return this._Jsxs; }
            set
            {
                if (this._Jsxs != value)
                {
                    this._Jsxs = value;
                    this.OnPropertyChanged("CalcRate");
                }
            }
        }


        private decimal _Rgxs;
        /// <summary>
        /// 人工费系数
        /// </summary>
        public decimal LaborRate
        {
            get { return this._Rgxs; }
            // These three rate setters notify on every assignment, even when the value is
            // unchanged.
            set { this._Rgxs = value; this.OnPropertyChanged("LaborRate"); }
        }


        private decimal _Clxs;
        /// <summary>
        /// 材料系数
        /// </summary>
        public decimal MaterialRate
        {
            get { return this._Clxs; }
            set { this._Clxs = value; this.OnPropertyChanged("MaterialRate"); }
        }


        private decimal _Jxxs;
        /// <summary>
        /// 机械系数
        /// </summary>
        public decimal MachineRate
        {
            get { return this._Jxxs; }
            set { this._Jxxs = value; this.OnPropertyChanged("MachineRate"); }
        }


        private ZaoJia_GC_Zhys _jqwz;
        /// <summary>
        /// 取费属于综合单价中的位置
        /// </summary>
        public ZaoJia_GC_Zhys jqwz
        {
            get { return this._jqwz; }
            set
            {
                if (this._jqwz != value)
                {
                    this._jqwz = value;

                    this.OnPropertyChanged("loc");
                }
            }
        }

        public string loc
        {
            get
            {
                // Qdlb 1 shows only Mc; other kinds prefix Bh and a space, e.g. Bh "0101" and Mc
                // "X" give "0101 X".
                if (this.jqwz == null) return "";
                if (this.jqwz.Qdlb == 1) return this.jqwz.Mc;
                return this.jqwz.Bh + " " + this.jqwz.Mc;
            }
        }

        /// <summary>
        /// 获取
        /// </summary>
        /// <param name="lst"></param>
        /// <param name="azfy_de"></param>
        public static void GetValueFromDeAzfy(ref List<CostFeeValue> lst,
            ZaoJia_De_AzFyjs azfy_de,ZaoJia_GC_Zhys jqwz ,ref int bm)
        {
            // Because lst is passed by ref, a null list is replaced and the caller receives the
            // new one; existing entries are kept and new ones appended.
            if (lst == null) lst = new List<CostFeeValue>();
            string[] split = new string[] { ";" };
            // Empty pieces are dropped, so "a;;b;" yields two entries.
            string[] shuomin = azfy_de.ShuoMing.Split(split.ToArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] jsxs = azfy_de.Jsxs.Split(split.ToArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] rgxs = azfy_de.Rgxs.Split(split.ToArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] clxs = azfy_de.Clxs.Split(split.ToArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] jxxs = azfy_de.Jxxs.Split(split.ToArray(), StringSplitOptions.RemoveEmptyEntries);
            string[] jsjs = azfy_de.Jsjs.Split(split.ToArray(), StringSplitOptions.RemoveEmptyEntries);
            // ShuoMing sets the count, and the other five columns are read at the same index, so
            // each needs at least that many entries or indexing throws; decimal.Parse also throws
            // on non-numeric text.
            var count = shuomin.Count();
            for (int i = 0; i < count; i++)
            {
                CostFeeValue model = new CostFeeValue()
                {
                     CalcBase = jsjs[i].Contains("和")?"无":jsjs[i],
                    CalcRate = decimal.Parse(jsxs[i]),
                    LaborRate = decimal.Parse(rgxs[i]),
                    MaterialRate = decimal.Parse(clxs[i]),
                    MachineRate = decimal.Parse(jxxs[i]),
                    ShuoMing = shuomin[i]
                };
                // bm is post-incremented and passed by ref, so numbering continues across calls:
                // bm 3 with two entries gives F3 and F4 and leaves bm at 5.
                model.Code = "F" + (bm++);
                // ShareMode is still null here, so CalcBase returns the stored base. A base
                // containing "和" became "无" above, which selects "非分摊计取", after which CalcBase
                // reads "按人材机分别取费".
                model.ShareMode = model.CalcBase == "无" ? "非分摊计取" : "分摊计取";
                model.FeeRefId = azfy_de.FyID;
                model.ItemCode = azfy_de.Zjh.Split('-')[0];
                model.ZhangJie = azfy_de.ZhangJie;
                model.jqwz = jqwz;
                model.Fymc = azfy_de.FyMc;
                lst.Add(model);
            }


        }


    }
}
