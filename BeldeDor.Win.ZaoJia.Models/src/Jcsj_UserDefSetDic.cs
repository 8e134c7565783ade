namespace BeldeDor.Win.ZaoJia.Models
{
    using System.ComponentModel.DataAnnotations;
    using System.Drawing;
    using System.Xml.Serialization;
    using BeldeDor.Win.ZaoJia.Common;

    /// <summary>
    /// 用户-报价参数初始化实体类
    /// </summary>
    public class UserDef_Colors
    {
        #region 属性

        /// <summary>
        /// 柜架顶部图形颜色
        /// </summary>
        public Color ColorLTop { get; set; }

        /// <summary>
        /// 柜架炫底部图形颜色
        /// </summary>
        public Color ColorLQdElse { get; set; }

        /// <summary>
        /// 大件报价表头背景颜色
        /// </summary>
        public Color ColorDjBt { get; set; }

        /// <summary>
        /// 大件报价单位字体颜色
        /// </summary>
        public Color ColorDw { get; set; }

        /// <summary>
        /// 大件报价说明字体颜色
        /// </summary>
        public Color ColorDx { get; set; }

        /// <summary>
        /// 大件报价临时折扣偏好-边框 / 文件偏好-大件报价
        /// </summary>
        public Color ColorGreater { get; set; }

        /// <summary>
        /// 大件报价 价格字体颜色
        /// </summary>
        public Color ColorJg { get; set; }

        /// <summary>
        /// 大件报价 最不便宜价格字体颜色
        /// </summary>
        public Color ColorJp { get; set; }

        /// <summary>
        /// 类别（顶柜、操作柜）背景颜色
        /// </summary>
        public Color ColorL0 { get; set; }

        /// <summary>
        /// 板材基材800高标准照墙柜背景颜色
        /// </summary>
        public Color ColorL1 { get; set; }

        /// <summary>
        /// 板材基材900高照墙柜（默认背景颜色）
        /// </summary>
        public Color ColorL2 { get; set; }

        /// <summary>
        /// 柜架标头背景颜色
        /// </summary>
        public Color ColorL3 { get; set; }

        /// <summary>
        /// 金属用材收口及龙骨类备注说明(用于区分封口条等消耗品和非消耗品用料) 背景颜色
        /// </summary>
        public Color ColorL4 { get; set; }

        /// <summary>
        /// 零件价格合计 背景颜色
        /// </summary>
        public Color ColorL5 { get; set; }

        /// <summary>
        /// 字体样本-类别（顶柜、操作柜）
        /// </summary>
        public Color ColorFontL0 { get; set; }

        /// <summary>
        /// 字体样板-板材基材800高标准照墙柜
        /// </summary>
        public Color ColorFontL1 { get; set; }

        /// <summary>
        /// 字体样板-板材基材900高照墙柜
        /// </summary>
        public Color ColorFontL2 { get; set; }

        /// <summary>
        /// 字体样板-柜架标头
        /// </summary>
        public Color ColorFontL3 { get; set; }

        /// <summary>
        /// 字体样板-金属用材收口及龙骨类备注说明(用于区分封口条等消耗品和非消耗品用料)
        /// </summary>
        public Color ColorFontL4 { get; set; }

        /// <summary>
        /// 字体样板-零件价格合计
        /// </summary>
        public Color ColorFontL5 { get; set; }

        /// <summary>
        /// 客户清单未知项背景颜色
        /// </summary>
        public Color ColorL6 { get; set; }

        /// <summary>
        /// 系统型号参数非系统偏好选项背景颜色
        /// </summary>
        public Color ColorL7 { get; set; }

        /// <summary>
        /// 价格偏好-零件价格偏好
        /// </summary>
        public Color ColorLess { get; set; }

        /// <summary>
        /// 其他项目报价表头背景色
        /// </summary>
        public Color ColorQtxmBt { get; set; }

        /// <summary>
        /// 其他项目报价明细字体颜色
        /// </summary>
        public Color ColorQtxmMx { get; set; }

        /// <summary>
        /// 商标金额字体颜色
        /// </summary>
        public Color ColorSb { get; set; }

        /// <summary>
        /// 商标金额为0背景色
        /// </summary>
        public Color ColorSbZero { get; set; }

        /// <summary>
        /// 项目信息字体颜色
        /// </summary>
        public Color ColorXm { get; set; }

        /// <summary>
        /// 展厅报价备注说明字体颜色
        /// </summary>
        public Color ColorZc { get; set; }

        /// <summary>
        /// 展厅报价备注说明-自定义金额为0时字体颜色
        /// </summary>
        public Color ColorZcZero { get; set; }

        /// <summary>
        /// 文件偏好-工匠清单
        /// </summary>
        public Color ColorZg { get; set; }

        /// <summary>
        /// 门版硬件-鸽距底色
        /// </summary>
        public Color ColorMbGj { get; set; }

        #endregion
    }

    /// <summary>
    /// 货币单位
    /// </summary>
    public class UserDef_CyDwList : ModelBase
    {
        /// <summary>
        /// 货币单位名称
        /// </summary>
        public string Name
        {
            // No fallback is applied, so a unit whose name was never set returns null to anything
            // that displays it.
            get { return _Name; }
            set
            {
                // The value is stored before notifying, so a handler that reads Name during the
                // notification sees the new value rather than the old one.
                _Name = value;
                // The string must match the property name exactly. If Name is renamed and this
                // literal is not, listeners keyed on "Name" stop receiving updates. The
                // notification is raised on every assignment, including one that repeats the
                // current value or assigns null.
                OnPropertyChanged("Name");
            }
        }

        #region 属性字段

        #region 货币单位名称

        /// <summary>
        /// This starts as null, so Name reads null until it is first assigned. Writes should go
        /// through the property, because assigning this field directly changes the value without
        /// raising any notification.
        /// </summary>
        private string _Name;

        #endregion

        #endregion
    }
}
