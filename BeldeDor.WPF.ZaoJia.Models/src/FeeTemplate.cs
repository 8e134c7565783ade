/*
 * Carries one fee template record as a flat set of text values. Every member is a string
 * auto-property with no length check and no change notification, even though the class derives
 * from ModelBase. Views bound to these values do not refresh when they are set in code, and any
 * numeric use of the fee fields must parse the strings first.
 */
using System;
using System.ComponentModel.DataAnnotations;   
using System.Xml.Serialization;

namespace BeldeDor.WPF.ZaoJia.Models
{
    [Serializable()]
    public partial class FeeTemplate : ModelBase
    {
        public string CategoryCode { get; set; }
        public string City { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
        public string LaborTransportFee { get; set; }
        public string MachineryTransportFee { get; set; }
        public string VehicleUsageFee { get; set; }
        public string LaborSalvageFee { get; set; }
        public string MachinerySalvageFee { get; set; }
        public string SteelMaterialFee { get; set; }
        public string OtherMaterialFee { get; set; }
        public string WorkItem1 { get; set; }
        public string WorkItem2 { get; set; }
        public string WorkItem31 { get; set; }
        public string WorkItem32 { get; set; }
        public string WorkItem33 { get; set; }
        public string TaxCalcRegion{ get; set; }
        public string Depth { get; set; }
        public string EquipmentFee { get; set; }
        public string EngineeringStructureFee { get; set; }
        public string EngineeringStructureFeeLevel1 { get; set; }
        public string ProtectionFee { get; set; }
        public string ProtectionFeeLevel1 { get; set; }
        public string WorkItem11 { get; set; }
        public string ClassificationNote { get; set; }
        /// <summary>
        /// OperationStatus, like the others, is free text; nothing here restricts it to a fixed set
        /// of values.
        /// </summary>
        public string OperationStatus { get; set; }

	
    }
}
