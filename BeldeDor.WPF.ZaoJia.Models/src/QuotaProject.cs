/*
 * Bill item for selection lists. Only IsSel raises a change notification, and the other members
 * are plain auto-properties that bound views do not track.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class QuotaProject : ModelBase
    {
        private bool _IsSel;
        /// <summary>
        /// 单位
        /// </summary>
        public string Dw { get; set; }

        public int DivisionCode { get; set; }

        public string CalculationRule { get; set; }

        /// <summary>
        /// 清单编号
        /// </summary>
        public string BillCode { get; set; }

        public string BillSpecification { get; set; }

        public int BillId { get; set; }

        public int ParentId { get; set; }

        public string Code { get; set; }

        /// <summary>
        /// 清单项目名称
        /// </summary>
        public string ProjectName { get; set; }

        public bool IsSel
        {
            get
            {
                return _IsSel;
            }
            set
            {
                // Notifies only on a real change, so re-checking an already selected item raises
                // nothing.
                if (_IsSel != value)
                {
                    _IsSel = value;
                    this.OnPropertyChanged("IsSel");
                }
            }
        }

        public override string ToString()
        {
            // Null parts become empty text, so an item with no BillCode renders as a leading space
            // followed by the name.
            return this.BillCode + " " + this.ProjectName;
        }
    }
}
