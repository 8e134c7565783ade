/*
 * Carries the state of one row: a dropdown-open flag, code, name, nullable coefficient, a value of
 * any type, its prior value, category and two further name strings. Every member is a field behind
 * a property. Some setters assign only when the value differs, others assign unconditionally. None
 * raises a change event or touches another member.
 */
using System;

namespace BeldeDor.Win.ZaoJia.Views.Qdxm
{
    public class DeHuanSuan
    {
        /// <summary>
        /// 是否已经打开下拉列表
        /// </summary>
        #region Isdropdownopen
        bool isDropDownOpen;
        /// <summary>
        /// Defaults to false; setting it only stores the flag, so any dropdown must read it back
        /// itself.
        /// </summary>
        public bool isdropdownopen
        {
            get { return isDropDownOpen; }
            set
            {
                if (isDropDownOpen != value)
                {
                    isDropDownOpen = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// 编号
        /// </summary>
        #region Bianhao
        string bianHao;
        public string Code
        {
            get { return bianHao; }
            set
            {
                if (bianHao != value)
                {
                    bianHao = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// 名称
        /// </summary>
        #region Mingcheng
        string mingCheng;
        public string Name
        {
            get { return mingCheng; }
            set
            {
                if (mingCheng != value)
                {
                    mingCheng = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// 比重系数
        /// </summary>
        #region Bizhongxishu
        decimal? bZxs;
        /// <summary>
        /// Being nullable, null stands for no coefficient, distinct from zero; the lifted != treats
        /// null and a number as different and two nulls as equal.
        /// </summary>
        public decimal? Coefficient
        {
            get { return bZxs; }
            set
            {
                if (bZxs != value)
                {
                    bZxs = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// 换算
        /// </summary>
        #region Huansuan
        Object huanSuan;
        /// <summary>
        /// Because both sides are typed object, != compares references, so an equal number boxed
        /// separately still counts as different and is assigned.
        /// </summary>
        public Object Value
        {
            get { return huanSuan; }
            set
            {
                if (huanSuan != value)
                {
                    huanSuan = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// 类别
        /// </summary>
        #region Leibie
        string leiBie;
        public string Category
        {
            get { return leiBie; }
            set { leiBie = value; }
        }
        #endregion

        /// <summary>
        /// 原始换算
        /// </summary>
        #region YShuansuan
        object oldHuanSuan;
        /// <summary>
        /// Set independently of Value; nothing in this class copies Value into it, so callers must
        /// fill it themselves before comparing the two.
        /// </summary>
        public Object OldHs
        {
            get { return oldHuanSuan; }
            set { oldHuanSuan = value; }
        }
        #endregion

        string thMc;
        public string AlternateName
        {
            get { return thMc; }
            set { thMc = value; }
        }

        string zThMc;
        public string SecondaryName
        {
            get { return zThMc; }
            set { zThMc = value; }
        }
    }
}
