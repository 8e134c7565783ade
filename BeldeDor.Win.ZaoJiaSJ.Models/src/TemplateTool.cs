using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 模板工机表(TemplateTool)描述:
    /// </summary>
    public class ZaoJia_GC_Mbgj : ModelBase
    {


        /// <summary>
        /// get|set:Remark,定额(TemplateTool)的备注属性
        /// </summary>
        public string Remark
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Debh,定额(TemplateTool)的定额编号属性
        /// </summary>
        /// <summary>
        /// The bill line the template is applied to, and the line it is linked with (a negative id
        /// marks a link kept in reverse).
        /// </summary>
        public int Ysid { get; set; }
        public int Ysid_gl { get; set; }
        public string Debh
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:Debh_hnt,定额(TemplateTool)的定额编号属性
        /// </summary>
        public string Debh_hnt
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:ItemId,定额(TemplateTool)的定额ID属性
        /// </summary>
        public int ItemId
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:ItemIdHint,定额(TemplateTool)的定额ID属性
        /// </summary>
        public int ItemIdHint
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:DekID,定额(TemplateTool)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:IsHasXz,定额(TemplateTool)的是否有小组属性
        /// </summary>
        public bool IsHasXz
        {
            // Only IsHasXz and IsChoose raise PropertyChanged in this class; a bound selection
            // grid refreshes on these two flags alone.
            get { return _IsHasXz; }
            set 
            {
                if (_IsHasXz != value)
                {
                    _IsHasXz = value;
                    OnPropertyChanged("IsHasXz");
                }
            }
        }

        /// <summary>
        /// get|set:IsChoose,定额(TemplateTool)的是否选择属性
        /// </summary>
        public bool IsChoose
        {
            get { return _IsChoose; }
            set
            {
                // Writing the same value again raises no event, so redundant check-box updates do
                // not cascade into handlers.
                if (_IsChoose != value)
                {
                    _IsChoose = value;
                    OnPropertyChanged("IsChoose");
                }
            }
        }

        /// <summary>
        /// get|set:DynamicChannel,定额(TemplateTool)的对应清单属性
        /// </summary>
        public string DynamicChannel
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:IsSystem,定额(TemplateTool)的IsSystem属性
        /// </summary>
        public bool IsSystem
        {
            // The remaining properties are plain auto-properties, so their edits are not announced
            // to bindings.
            get;
            set;
        }

        /// <summary>
        /// get|set:Demc,定额(TemplateTool)的Demc属性
        /// </summary>
        public string Demc
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:Unit,定额(TemplateTool)的单位属性
        /// </summary>
        public string Unit
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:ToolType,定额(TemplateTool)的类型属性
        /// </summary>
        public int ToolType
        {
            get;
            set;
        }

 

        /// <summary>
        /// get|set:Quantity,定额(TemplateTool)的数量属性
        /// </summary>
        public decimal Quantity
        {
            get;
            set;
        }


        /// <summary>
        /// get|set:UnitPrice,定额(TemplateTool)的单价属性
        /// </summary>
        public decimal UnitPrice
        {
            get;
            set;
        }

        /// <summary>
        /// The backing fields default to false, so a new template tool starts unselected.
        /// </summary>
        private bool _IsHasXz;
        private bool _IsChoose;
    }
}
