/*
 * Describes one installation fee rule as a ModelBase-derived model. The five ratio and formula
 * members (MaterialRatio, CalcFormula, CalcRatio, MachineRatio, LabourRatio) are strings with
 * backing fields that call OnPropertyChanged only when the text changes. All other members,
 * including CalcType, the range bounds and the decimal Coefficient, are plain auto-properties that
 * announce nothing. No value is parsed or evaluated here, so the ratios and formula stay raw text
 * until other code reads them.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 安装费用定额(InstallFeeItem)描述:
    /// </summary>
    public class ZaoJia_De_AzFyjs : ModelBase
    {


        /// <summary>
        /// get|set:MaterialRatio,定额(InstallFeeItem)的材料系数属性
        /// </summary>
        public string MaterialRatio
        {
            get { return _MaterialRatio; }
            set 
            {
                // The ratio is compared as text, not as a number, so "1.0" and "1" count as
                // different: replacing one with the other stores the new text and raises a
                // notification.
                if (_MaterialRatio != value)
                {
                    _MaterialRatio = value;
                    OnPropertyChanged("MaterialRatio");
                }
            }
        }


        /// <summary>
        /// get|set:RecordId,定额(InstallFeeItem)的定额库属性
        /// </summary>
        public string RecordId
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Segment,定额(InstallFeeItem)的分隔属性
        /// </summary>
        public string Segment
        {
            get;
            set;
        }

        /// <summary>
        /// Backing field for MaterialRatio; it starts as null, so the getter returns null until a
        /// value is assigned.
        /// </summary>
        private string _MaterialRatio;
        /// <summary>
        /// get|set:RangeMin,定额(InstallFeeItem)的范围1属性
        /// </summary>
        public int RangeMin
        {
            // No code here ties RangeMin to RangeMax; both default to 0, and a caller that treats
            // them as a range must check their order itself.
            get;
            set;
        }


        /// <summary>
        /// get|set:RangeMax,定额(InstallFeeItem)的范围2属性
        /// </summary>
        public int RangeMax
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:FeeId,定额(InstallFeeItem)的费用ID属性
        /// </summary>
        public int FeeId
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:FeeName,定额(InstallFeeItem)的费用名称属性
        /// </summary>
        public string FeeName
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:CalcFormula,定额(InstallFeeItem)的计算公式属性
        /// </summary>
        public string CalcFormula
        {
            // Held as raw text and never evaluated by this class.
            get { return _CalcFormula; }
            set 
            {
                if (_CalcFormula != value)
                {
                    _CalcFormula = value;
                    OnPropertyChanged("CalcFormula");
                }
            }
        }

        private string _CalcFormula;
        /// <summary>
        /// get|set:CalcType,定额(InstallFeeItem)的计算类型属性
        /// </summary>
        public int CalcType
        {
            // An auto-property, so changing the calculation type raises no notification, even
            // though the formula and ratios beside it do.
            get;
            set;
        }


        /// <summary>
        /// get|set:CalcRatio,定额(InstallFeeItem)的计算系数属性
        /// </summary>
        public string CalcRatio
        {
            get { return _CalcRatio; }
            set 
            {
                if (_CalcRatio != value)
                {
                    _CalcRatio = value;
                    OnPropertyChanged("CalcRatio");
                }
            }
        }

        private string _CalcRatio;
        /// <summary>
        /// get|set:MachineRatio,定额(InstallFeeItem)的机械系数属性
        /// </summary>
        public string MachineRatio
        {
            get { return _MachineRatio; }
            set 
            {
                if (_MachineRatio != value)
                {
                    _MachineRatio = value;
                    OnPropertyChanged("MachineRatio");
                }
            }
        }

        private string _MachineRatio;
        /// <summary>
        /// get|set:Category,定额(InstallFeeItem)的类别属性
        /// </summary>
        public string Category
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:ListCode,定额(InstallFeeItem)的清单编号属性
        /// </summary>
        public string ListCode
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:LabourRatio,定额(InstallFeeItem)的人工系数属性
        /// </summary>
        public string LabourRatio
        {
            get { return _LabourRatio; }
            set 
            {
                if (_LabourRatio != value)
                {
                    _LabourRatio = value;
                    OnPropertyChanged("LabourRatio");
                }
            }
        }

        private string _LabourRatio;
        /// <summary>
        /// get|set:ShuoMing,定额(InstallFeeItem)的说明属性
        /// </summary>
        public string ShuoMing
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Coefficient,定额(InstallFeeItem)的系数属性
        /// </summary>
        public decimal Coefficient
        {
            // The only numeric factor in this class is this decimal; every ratio above is text.
            get;
            set;
        }


        /// <summary>
        /// get|set:ZhangJie,定额(InstallFeeItem)的章节属性
        /// </summary>
        public string ZhangJie
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:SubItemCode,定额(InstallFeeItem)的子节号属性
        /// </summary>
        public string SubItemCode
        {
            get;
            set;
        }


    }
}
