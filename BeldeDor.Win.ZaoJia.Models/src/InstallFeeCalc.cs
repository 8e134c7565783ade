using System;

using System.ComponentModel;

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
    /// Installation fee setting: the rate is applied to a base named in CalcFormula, with separate
    /// labour, material and machine coefficients.
    /// </summary>
    [Serializable]
    public class InstallFeeCalc
    {
        /// <summary>材料系数</summary>
        public decimal MaterialCoefficient { get; set; }

        /// <summary>安装费率</summary>
        public decimal Rate { get; set; }

        /// <summary>
        /// Machine coefficient, used alongside the labour and material coefficients.
        /// </summary>
        public decimal MachineCoefficient { get; set; }

        /// <summary>费用类别</summary>
        public int Category { get; set; }

        /// <summary>取费基数</summary>
        public string CalcFormula { get; set; }

        /// <summary>取费说明</summary>
        public string CalcDescription { get; set; }

        /// <summary>人工系数</summary>
        public decimal LaborCoefficient { get; set; }

        /// <summary>费用项目ID</summary>
        public int CalcId { get; set; }
    }
}
