using System.Data.SQLite;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 工程信息表
    /// </summary>
    public class ItemInfo
    {
        #region 构造函数

        /// <summary>
        /// All properties are virtual, so a derived class can override them.
        /// </summary>
        public ItemInfo()
        {
        }

        #endregion 构造函数

        #region 实体属性

        /// <summary>
        /// 唯一编号
        /// </summary>
        public virtual string Code
        {
            get;
            set;
        }

        /// <summary>
        /// 层次
        /// </summary>
        public virtual int LevelIndex
        {
            get;
            set;
        }

        /// <summary>
        /// 数据类型
        /// </summary>
        public virtual int DataType
        {
            get;
            set;
        }

        /// <summary>
        /// 控制类型
        /// </summary>
        public virtual string Inputtype
        {
            get;
            set;
        }

        /// <summary>
        /// 初始化是否可用
        /// </summary>
        public virtual bool IsDis
        {
            get;
            set;
        }

        /// <summary>
        /// 类别
        /// </summary>
        public virtual int? Category
        {
            // Category is nullable, so readers must handle a missing category separately from 0.
            get;
            set;
        }

        /// <summary>
        /// 选择列表的文本
        /// </summary>
        public virtual string ListTxt
        {
            get;
            set;
        }

        /// <summary>
        /// 名称
        /// </summary>
        public virtual string Name
        {
            get;
            set;
        }

        /// <summary>
        /// 父GUID
        /// </summary>
        public virtual string PGuid
        {
            get;
            set;
        }

        /// <summary>
        /// 输入值
        /// </summary>
        public virtual string Shuzhi
        {
            // Shuzhi holds the entered value as text whatever DataType says, so callers convert it
            // by DataType.
            get;
            set;
        }

        /// <summary>
        /// 顺即序号
        /// </summary>
        public virtual double SortNo
        {
            // SortNo is a double for fractional ordering among siblings sharing a PGuid.
            get;
            set;
        }

        /// <summary>
        /// 说明
        /// </summary>
        public virtual string Tooltip
        {
            get;
            set;
        }

        #endregion 实体属性

    }

}
