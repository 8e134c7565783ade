/*
 * Holds one row of a report as plain get/set properties, carrying serial number, draft text,
 * location, formula and item names, list features, unit, system quantity and total.
 */
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
{
    public class GclJssReportRow
    {
        #region 字段
        private string _xh;//序号
        private string _caogao;//草稿
        private string _weizhi;//位置
        private string _jssmc;//计算式名称
        private string _zmmc;//子目名称
        private string _qdtz;//清单特征
        private string _dw;//单位
        private decimal _xtsl;//系统数量
        private decimal _zj;//合计
        #endregion
        #region 属性
        /// <summary>
        /// The string members start as null, not empty, until a caller assigns them.
        /// </summary>
        public string SerialNo
        {
            get { return _xh; }
            set { _xh = value; }
        }

        public string Draft
        {
            get { return _caogao; }
            set { _caogao = value; }
        }

        public string Location
        {
            get { return _weizhi; }
            set { _weizhi = value; }
        }



        public string CalcName
        {
            get { return _jssmc; }
            set { _jssmc = value; }
        }

        public string ItemName
        {
            get { return _zmmc; }
            set { _zmmc = value; }
        }



        public string ListFeatures
        {
            get { return _qdtz; }
            set { _qdtz = value; }
        }



        public string Unit
        {
            get { return _dw; }
            set { _dw = value; }
        }



        /// <summary>
        /// Nothing here derives Total from SystemQuantity or any other member, so callers set each
        /// one separately, and an unset value reads as 0.
        /// </summary>
        public decimal SystemQuantity
        {
            get { return _xtsl; }
            set { _xtsl = value; }
        }



        public decimal Total
        {
            get { return _zj; }
            set { _zj = value; }
        }
        #endregion
    }
}
