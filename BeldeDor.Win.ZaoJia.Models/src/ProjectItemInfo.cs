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
    /// ProjectItemInfo EntityObject
    /// </summary>
    public class ProjectItemInfo
    {
        /// <summary>
        /// Project information row; the members are virtual so subclasses or proxies can override
        /// them.
        /// </summary>
        public virtual string Code
        {
            get;
            set;
        }

        public virtual int Level
        {
            get;
            set;
        }

        public virtual int DataType
        {
            get;
            set;
        }

        public virtual string Inputtype
        {
            get;
            set;
        }

        public virtual bool IsDisabled
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a row may have no category at all.
        /// </summary>
        public virtual int? Category
        {
            get;
            set;
        }

        public virtual string ListTxt
        {
            get;
            set;
        }

        public virtual string Name
        {
            get;
            set;
        }

        /// <summary>
        /// PGuid holds a parent key as text, which lets rows form a tree.
        /// </summary>
        public virtual string PGuid
        {
            get;
            set;
        }

        /// <summary>
        /// Shuzhi is kept as a string whatever DataType says, so callers convert it themselves.
        /// </summary>
        public virtual string Shuzhi
        {
            get;
            set;
        }

        /// <summary>
        /// Sort key among sibling rows.
        /// </summary>
        public virtual double SequenceNo
        {
            get;
            set;
        }

        public virtual string Tooltip
        {
            get;
            set;
        }
    }
}
