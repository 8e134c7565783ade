namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    /// <summary>
    /// 工程信息
    /// </summary>
    public class RptGcInfo
    {

        /// <summary>
        /// 项目名称
        /// </summary>
        public string ProjectName { get; set; }


        /// <summary>
        /// 单项工程名称
        /// </summary>
        public string SingleProjectName { get; set; }


        /// <summary>
        /// 单本名称
        /// </summary>
        public string BuildingName { get; set; }


        /// <summary>
        /// 单位工程名称
        /// </summary>
        public string UnitProjectName { get; set; }

        /// <summary>
        /// Plain text with no default; it stays null until a caller sets it.
        /// </summary>
        public string SoftInfo { get; set; }

        /// <summary>
        /// Amounts and areas here are decimal, while every date field, such as BidCompileDate and
        /// Rq_Now, is a string, so this class enforces no date format or validity.
        /// </summary>
        public decimal ConstructionCost { get; set; }

        /// <summary>
        /// Stored as text beside ConstructionCost and never derived from it here, so the two are
        /// set separately and can differ.
        /// </summary>
        public string Zzj_Ucase { get; set; }

        /// <summary>
        /// 直接费大写(招标阶段)
        /// </summary>
        public string Zzj_Ucase_Zb_Dlf { get; set; }


        /// <summary>
        /// Like Zzj_Ucase_Zb_Dlf, only stored here; nothing in this class fills it from BidDlf or
        /// ProposalDlf.
        /// </summary>
        public string Zzj_Ucase_Tb_Dlf { get; set; }


        /// <summary>
        /// 总建筑面积
        /// </summary>
        public decimal ProjectArea { get; set; }


        #region 签字盖章属性
        /// <summary>
        /// 建设单位
        /// </summary>
        public string ConstructionUnit { get; set; }

        /// <summary>
        /// 结构类型
        /// </summary>
        public string StructureType { get; set; }

        /// <summary>
        /// 报表状态
        /// </summary>
        public string ProjectStatus { get; set; }

        /// <summary>
        /// 项目编号
        /// </summary>
        public string ProjectCode { get; set; }


        /// <summary>
        /// 造价咨询单位(招标编制人)
        /// </summary>
        public string BidPreparer { get; set; }

        /// <summary>
        /// 造价咨询单位(编制)
        /// </summary>
        public string BidReviewer { get; set; }

        /// <summary>
        /// 造价咨询单位(招标造价员登录) 主要是打印标封用 非签字信息
        /// </summary>
        public string BidPreparerStamp { get; set; }

        /// <summary>
        /// 造价咨询单位(编制)
        /// </summary>
        public string BidReviewerStamp { get; set; }

        /// <summary>
        /// 造价咨询单位(招标)
        /// </summary>
        public string BidCompiler { get; set; }

        /// <summary>
        /// 造价咨询单位(复合)
        /// </summary>
        public string BidChecker { get; set; }

        /// <summary>
        /// 造价咨询单位(编制)日期
        /// </summary>
        public string BidCompileDate { get; set; }

        /// <summary>
        /// 造价咨询单位(复合)日期
        /// </summary>
        public string BidCheckDate { get; set; }


        /// <summary>
        /// 造价咨询单位(招标造价员)
        /// </summary>
        public string ProposalPreparer { get; set; }



        /// <summary>
        /// 投标(造价员)
        /// </summary>
        public string Proposer { get; set; }

        /// <summary>
        /// 投标(造价员签名或登录ID)
        /// </summary>
        public string ProposerStamp { get; set; }


        /// <summary>
        /// 投标(编制)
        /// </summary>
        public string ProposalCompiler { get; set; }

        /// <summary>
        /// 投标(编制)日期
        /// </summary>
        public string ProposalCompileDate { get; set; }

        /// <summary>
        /// 结算价
        /// </summary>
        public decimal SettlementBidPrice { get; set; }

        /// <summary>
        /// 结算(单项造价大写)
        /// </summary>
        public string Js_Zbj_Ucase { get; set; }

        /// <summary>
        /// 结算(复合人)
        /// </summary>
        public string SettlementIssuer { get; set; }

        /// <summary>
        /// 结算(复合人登录ID)
        /// </summary>
        public string SettlementIssuerStamp { get; set; }


        /// <summary>
        /// 结算(出表人)
        /// </summary>
        public string SettlementUndertaker { get; set; }

        /// <summary>
        /// 结算(出表人登录ID)
        /// </summary>
        public string SettlementUndertakerStamp { get; set; }


        /// <summary>
        /// 结算(造价工程师)
        /// </summary>
        public string SettlementReviewer { get; set; }

        /// <summary>
        /// 结算(造价工程师登录ID)
        /// </summary>
        public string SettlementReviewerStamp { get; set; }


        /// <summary>
        /// 结算(数据编制)
        /// </summary>
        public string SettlementCompiler { get; set; }

        /// <summary>
        /// 结算(复核人)
        /// </summary>
        public string SettlementChecker { get; set; }

        /// <summary>
        /// 结算(编制日期)
        /// </summary>
        public string SettlementCompileDate { get; set; }

        /// <summary>
        /// 结算(复核日期)
        /// </summary>
        public string SettlementCheckDate { get; set; }
        #endregion



        /// <summary>
        /// 是否节约用纸
        /// </summary>
        public bool IsEconomizePaper
        {
            // Defaults to false, so the option is off unless a caller sets it.
            get;
            set;
        }

        /// <summary>
        /// 造价咨询单位(招标)印章
        /// </summary>
        public string BidCertName { get; set; }

        /// <summary>
        /// 造价咨询单位(标准编制)印章
        /// </summary>
        public string ControlPriceCertName { get; set; }

        /// <summary>
        /// 我方投标日期
        /// </summary>

        public string ProposalCheckDate { get; set; }

        /// <summary>
        /// 造价咨询单位(投标)印章
        /// </summary>
        public string ProposalCertName { get; set; }


        /// <summary>
        /// 工程咨询单位(招标)印章
        /// </summary>

        public string SettlementCertName { get; set; }

        /// <summary>
        /// 单位工程直接费
        /// </summary>
        public decimal UnitProjectCost { get; set; }

        /// <summary>
        /// Set independently of UnitProjectCost. None of the cost, area and indicator values that
        /// follow are computed here. A reader that divides UnitTotalCost by UnitBuildingArea, for
        /// example 1,200,000 / 800 = 1,500, gets a DivideByZeroException when the area is 0,
        /// because both are decimal.
        /// </summary>
        public string Zzj_Ucase_Dwgc { get; set; }

        /// <summary>
        /// 汇总表抬头
        /// </summary>
        public string ReportBiaoTi { get; set; }

        /// <summary>
        /// 建筑面积(单位工程)
        /// </summary>

        public decimal UnitBuildingArea { get; set; }


        /// <summary>
        /// 经济指标(单项)
        /// </summary>
        public decimal EconomicIndicator { get; set; }

        /// <summary>
        /// 经济指标(单位)
        /// </summary>

        public decimal UnitEconomicIndicator { get; set; }

        /// <summary>
        /// 实施总价(单项)
        /// </summary>
        public decimal TotalCost { get; set; }

        /// <summary>
        /// 实施总价(单位)
        /// </summary>

        public decimal UnitTotalCost { get; set; }

        /// <summary>
        /// 结构层次
        /// </summary>

        public string StructureHeight { get; set; }

        /// <summary>
        /// 招标阶段单方造价(为了和投标的同名属性来区分)
        /// </summary>
        public decimal BidDlf { get; set; }

        /// <summary>
        /// 投标阶段单方造价(为了和招标的同名属性来区分)
        /// </summary>
        public decimal ProposalDlf { get; set; }

        /// <summary>
        /// 当前时间
        /// </summary>
        public string Rq_Now { get; set; }

        #region Isqbyz

        /// <summary>
        /// 施工前标高
        /// </summary>
        public string QtyTotalPrintZ { get; set; }

        /// <summary>
        /// 签证内标高
        /// </summary>
        public string QtyTotalPrintJ { get; set; }

        /// <summary>
        /// 上次标高
        /// </summary>
        public string PriceTotalPrintZ { get; set; }

        /// <summary>
        /// 签证内标高
        /// </summary>
        public string PriceTotalPrintJ { get; set; }

        /// <summary>
        /// 施工前工程数量
        /// </summary>
        public string MeasureQtyPrintZ { get; set; }

        /// <summary>
        /// 签证内工程数量
        /// </summary>
        public string MeasureQtyPrintJ { get; set; }

        /// <summary>
        /// 单价系数
        /// </summary>
        public string PricePrintDecimals { get; set; }
        #endregion

        #region 审核报告
        /// <summary>
        /// 审核结论
        /// </summary>
        public string ReportResult
        {
            // Both review fields are free text and read null until set.
            get;
            set;
        }

        /// <summary>
        /// 审核出现的问题
        /// </summary>
        public string ReportReseaon
        {
            get;
            set;
        }
        #endregion

    }
}
