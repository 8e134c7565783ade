namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// One price row for a labour, material or machine item. Every price and quantity is decimal,
    /// so sums of money stay exact; 0.1 + 0.2 gives 0.3, not a binary approximation. No value here
    /// is computed from another. Totals such as SecondaryTotal, LocalTotal and CompareTotal are
    /// stored beside their prices and quantities, and nothing in this class keeps them in step, so
    /// whoever fills a row sets each one. Unset decimals read 0, unset strings read null, and every
    /// bool flag reads false. The int codes ReviewFlag, ProductionFlag and the category fields read
    /// 0 when unset, and their meanings are not defined in this class.
    /// </summary>
    public class MrtData
    {
        /// <summary>
        /// 定额号
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 规格
        /// </summary>
        public string Specification { get; set; }

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit { get; set; }

        /// <summary>
        /// 基本价
        /// </summary>
        public decimal BasePrice { get; set; }

        /// <summary>
        /// 信息价
        /// </summary>
        public decimal CurrentPriceFt { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 是否招标材料
        /// </summary>
        public bool IsBidMaterial { get; set; }

        /// <summary>
        /// 子目号
        /// </summary>
        public string Item { get; set; }

        /// <summary>
        /// 投标单价
        /// </summary>
        public decimal BidUnitPrice { get; set; }

        /// <summary>
        /// 投标数量
        /// </summary>
        public decimal BidQuantity { get; set; }

        /// <summary>
        /// 决算单价
        /// </summary>
        public decimal SettlementUnitPrice { get; set; }

        /// <summary>
        /// 决算数量
        /// </summary>
        public decimal SettlementQuantity { get; set; }

        /// <summary>
        /// 变更前单价
        /// </summary>
        public decimal Dj_Before { get; set; }

        /// <summary>
        /// 变更前数量
        /// </summary>
        public decimal Sl_Before { get; set; }

        /// <summary>
        /// 材料代号加权平均
        /// </summary>
        public decimal SubtotalDiff { get; set; }

        /// <summary>
        /// 材料代号加权平均百分比
        /// </summary>
        public decimal SubtotalDiffQuantity { get; set; }

        /// <summary>
        /// 说明
        /// </summary>
        public string DiffNote { get; set; }

        /// <summary>
        /// 审核标记
        /// </summary>
        public int ReviewFlag { get; set; }


        #region 材料追加的字段
        /// <summary>
        /// 价格单价
        /// </summary>
        public decimal BuildingUnitPrice { get; set; }

        /// <summary>
        /// 采购价
        /// </summary>
        public decimal PurchasePrice { get; set; }

        /// <summary>
        /// 确认价
        /// </summary>
        public decimal ConfirmedPrice { get; set; }

        /// <summary>
        /// 风险系数
        /// </summary>
        public decimal RiskFactor { get; set; }

        /// <summary>
        /// 结算数量
        /// </summary>
        public decimal PriceQuantity { get; set; }

        /// <summary>
        /// 结算信息价
        /// </summary>
        public decimal PriceSubtotal { get; set; }

        /// <summary>
        /// 暂估材料本期信息价
        /// </summary>
        public string ProofBidRef { get; set; }
        #endregion



        /// <summary>
        /// 数量
        /// </summary>
        public decimal Quantity { get; set; }

        /// <summary>
        /// 清单数量
        /// </summary>
        public decimal StartQuantity { get; set; }

        /// <summary>
        /// 措施数量
        /// </summary>
        public decimal AdjustedQuantity { get; set; }

        /// <summary>
        /// 定额价
        /// </summary>
        public decimal SecondaryAmount { get; set; }

        /// <summary>
        /// 定额合价
        /// </summary>
        public decimal SecondaryTotal { get; set; }

        /// <summary>
        /// 信息价
        /// </summary>
        public decimal LocalPrice { get; set; }

        /// <summary>
        /// 信息合价
        /// </summary>
        public decimal LocalTotal { get; set; }

        /// <summary>
        /// 单位净差
        /// </summary>
        public decimal UnitPriceCompare { get; set; }

        /// <summary>
        /// 合价净差
        /// </summary>
        public decimal CompareTotal { get; set; }

        /// <summary>
        /// 供应商
        /// </summary>
        public string Supplier { get; set; }

        /// <summary>
        /// 产地
        /// </summary>
        public string Origin { get; set; }

        /// <summary>
        /// 品牌
        /// </summary>
        public string Pinpai { get; set; }

        /// <summary>
        /// 质量等级
        /// </summary>
        public string Grade { get; set; }

        /// <summary>
        /// 材料交货方式
        /// </summary>
        public string DeliveryMode { get; set; }

        /// <summary>
        /// 材料交货地点
        /// </summary>
        public string DeliveryPlace { get; set; }

        /// <summary>
        /// Like every flag in this row, false unless a caller sets it, so an unfilled row counts as
        /// not flagged.
        /// </summary>
        public bool IsMainMaterial { get; set; }

        /// <summary>
        /// 是否甲供
        /// </summary>
        public bool IsPriceMaterial { get; set; }

        /// <summary>
        /// 是否在价盘材料库中
        /// </summary>
        public bool IsProvidedByOwner { get; set; }

        /// <summary>
        /// 是否在预决算材料库中
        /// </summary>
        public bool IsMainMaterialList { get; set; }

        /// <summary>
        /// 是否存在替代
        /// </summary>
        public bool IsCetz { get; set; }

        /// <summary>
        /// 是否存在暂估替代
        /// </summary>
        public bool IsDirectFeeItem { get; set; }

        /// <summary>
        /// 人材机类别
        /// </summary>
        public int LaborMaterialCategory { get; set; }

        /// <summary>
        /// 人材机明细类别
        /// </summary>
        public int LaborMaterialDetailCategory { get; set; }

        /// <summary>
        /// An int code kept apart from LaborMaterialCategory and LaborMaterialDetailCategory; an
        /// unset row carries 0.
        /// </summary>
        public int PersonCategory { get; set; }

        /// <summary>
        /// 上次打印标记
        /// </summary>
        public int ProductionFlag { get; set; }

        /// <summary>
        /// 上次打印价格系数
        /// </summary>
        public decimal ProductionCoefficient { get; set; }

        /// <summary>
        /// 是否为调价项目
        /// </summary>
        public bool IsOffsetItem { get; set; }
        /// <summary>
        /// 是否进行了拆分
        /// </summary>
        public bool IsChaiFen { get; set; }

        /// <summary>
        /// 暂估材料-划零阶段确定的材料(未更改合价)
        /// </summary>
        public string ExchangeRateCert { get; set; }

        /// <summary>
        /// 暂估材料-定价阶段确定的材料(未更改合价)
        /// </summary>
        public string UnitCostCert { get; set; }
        /// <summary>
        /// 是否锁定
        /// <para>true - 锁定; false - 未锁定</para>
        /// </summary>
        public bool IsLock { get; set; }

    }
}
