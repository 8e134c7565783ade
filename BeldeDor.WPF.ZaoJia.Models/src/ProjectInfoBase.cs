/*
 * Holds the fields of one project-info entry as plain auto-properties with no logic of their own,
 * so each reads as its type's default until it is set.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// The members are virtual so that derived project-info types can override them.
    /// </summary>
    public class ProjectInfoBase
    {
        public virtual string Code {get;set;}
        public virtual int Level {get;set;}
        public virtual int DataType {get;set;}
        public virtual string Inputtype {get;set;}
        public virtual bool IsDisabled {get;set;}
        /// <summary>
        /// Nullable, so an unset category reads as null rather than 0.
        /// </summary>
        public virtual int? Category {get;set;}
        public virtual string ListTxt {get;set;}
        public virtual string Name {get;set;}
        public virtual string PGuid {get;set;}
        public virtual string Shuzhi {get;set;}
        /// <summary>
        /// A double, so sort values can be fractional.
        /// </summary>
        public virtual double SortNo {get;set;}
        public virtual string Tooltip { get; set; }
    }
}
