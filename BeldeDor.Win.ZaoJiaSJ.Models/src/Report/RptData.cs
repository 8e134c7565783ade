namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 款项汇总信息
    /// </summary>
    public class RptData
    {
        /// <summary>
        /// 序码
        /// </summary>
        public string Bh { get; set; }


        /// <summary>
        /// 款项名称
        /// </summary>
        public string Mc { get; set; }

        /// <summary>
        /// 清单特征
        /// </summary>
        public string ListingDescription { get; set; }


        /// <summary>
        /// 单位
        /// </summary>
        public string Dw { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Gg { get; set; }

        /// <summary>
        /// 风险系数 或其他费率
        /// </summary>
        public string Fxxs { get; set; }

        /// <summary>
        /// 计正单价
        /// </summary>
        public double JzDj { get; set; }

        /// <summary>
        /// 清单计算规则
        /// </summary>
        public string ListingCalcRule { get; set; }


        /// <summary>
        /// 清单工作内容
        /// </summary>
        public string ListingWorkContent { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Bz { get; set; }

        /// <summary>
        /// 单价
        /// </summary>
        public decimal Dj { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public string SerialNo { get; set; }

        /// <summary>
        /// 计算基础
        /// </summary>
        public string SettlementBasis { get; set; }

        /// <summary>
        /// 措施费用标记
        /// </summary>
        public string TemporaryCostFlag { get; set; }
        /// <summary>
        /// 系数
        /// </summary>
        public double FeeRate { get; set; }
        /// <summary>
        /// 材料交货方式
        /// </summary>
        public string DeliveryMode { get; set; }

        /// <summary>
        /// 材料交货地点
        /// </summary>
        public string DeliveryPlace { get; set; }

        /// <summary>
        /// 新序号
        /// </summary>
        public string NewXh { get; set; }

        /// <summary>
        /// 费用名称
        /// </summary>
        public string CostName { get; set; }
        /// <summary>
        /// 结算依据
        /// </summary>
        public string CalcBasis { get; set; }


        #region 单价措施项目属性
        /// <summary>
        /// 项目类别
        /// </summary>
        public int ItemCategory { get; set; }
        /// <summary>
        /// 工程量
        /// </summary>
        public decimal Sl { get; set; }
        /// <summary>
        /// 复合次
        /// </summary>
        public int SubItemSerial { get; set; }
        #endregion

        #region 人工费用属性
        /// <summary>
        /// 是否是保证金
        /// </summary>
        public bool IsDeposit { get; set; }
        /// <summary>
        /// 工程数量
        /// </summary>
        public double ApprovedQuantity { get; set; }

        #endregion

        /// <summary>
        /// 合价
        /// </summary>
        public double Amount { get; set; }
        /// <summary>
        /// 项目特征
        /// </summary>
        public string ProjectFeature { get; set; }
        /// <summary>
        /// 工作范围
        /// </summary>
        public string ScopeContent { get; set; }

        /// <summary>
        /// 工程内容
        /// </summary>
        public string ProjectContent { get; set; }

        /// <summary>
        /// 结算公式
        /// </summary>
        public string CalcFormula { get; set; }
        /// <summary>
        /// 投标单价
        /// </summary>
        public double BidUnitPrice { get; set; }

        #region 普通小数2列
        /// <summary>
        /// 合计（小数2列）
        /// </summary>
        public decimal Total { get; set; }
        #endregion

        /// <summary>
        /// 合计
        /// </summary>
        public double CompositeTotal { get; set; }

        /// <summary>
        /// 暂估价
        /// </summary>
        public double ProvisionalPrice { get; set; }
        /// <summary>
        /// 直接费
        /// </summary>
        public double MeasureFeeTotal { get; set; }
        /// <summary>
        /// 措施项目合计
        /// </summary>
        public double MeasureItemsTotal { get; set; }

        /// <summary>
        /// 安全文明
        /// </summary>
        public double SafetyCivilizationFee { get; set; }
        /// <summary>
        /// 规费和(厦门规费(含：环保))
        /// </summary>
        public double RegulatoryFeeTotal { get; set; }

        /// <summary>
        /// 是否调整单位与合价关系(前提：单价办法调整过)
        /// </summary>
        public bool IsNotHj { get; set; }

        #region 报表全取值款项属性
        /// <summary>
        /// 直接费
        /// </summary>
        public double DirectCost { get; set; }

        /// <summary>
        /// 人工费
        /// </summary>
        public double LaborFee { get; set; }

        /// <summary>
        /// 机械费
        /// </summary>
        public double MachineFee { get; set; }
        /// <summary>
        /// 材料费
        /// </summary>
        public double MaterialFee { get; set; }
        /// <summary>
        /// 实际工程量
        /// </summary>
        public double ActualWorkQuantity { get; set; }
        /// <summary>
        /// 人工费调整
        /// </summary>
        public double LaborAdjustment { get; set; }
        /// <summary>
        /// 政规费合
        /// </summary>
        public double ConstructionTotal { get; set; }
        /// <summary>
        /// 确认价
        /// </summary>
        public double ConfirmedAmount { get; set; }
        #endregion

        #region Biaozhu
        /// <summary>
        /// 调整前费率
        /// </summary>
        public double Fl_Before
        {
            // Fl_Before is double, like FeeRate, Amount and most money fields here, while Dj, Sl
            // and Total are decimal. Mixing the two needs an explicit cast. Double sums can drift:
            // 0.1 + 0.2 gives 0.30000000000000004 in double but 0.3 in decimal, so amounts should
            // be rounded to the printed precision before they are compared or shown.
            get;
            set;
        }

        /// <summary>
        /// 调整前合价
        /// </summary>
        public double Zhhj_Before
        {
            // Nothing in this class ties Zhhj_Before to Amount, CompositeTotal or Fl_Before. Each
            // is set separately, and an unset one reads 0, which prints like a real zero amount.
            get;
            set;
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            // Null until set, as are all string fields of this row; a string property here has no
            // empty-string default, so any report that prints Title, Bh or Mc has to handle null.
            get;
            set;
        }
        #endregion
    }
}
