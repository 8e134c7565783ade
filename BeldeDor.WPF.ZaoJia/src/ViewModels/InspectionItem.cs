/*
 * Plain data record for one inspection line item, filled from positional constructor arguments.
 * Label, errLb and Source have protected setters, so outside code sets them only through the
 * constructor or a subclass.
 */
using System;
using BeldeDor.WPF.ZaoJia.Common;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class InspectionItem 
    {
        public string Code { get; set; }

        public string errLb
        {
            get;
            protected set;
        }

        public string Guid
        {
            get;
            set;
        }

        public string ItemName
        {
            get;
            set;
        }

        public string Label
        {
            get;
            protected set;
        }

        public decimal Quantity
        {
            get;
            set;
        }
        public decimal UnitPrice
        {
            get;
            set;
        }

        public string Name { get; set; }

        public string Unit { get; set; }

      
        public object Source
        {
            get;
            protected set;
        }

        public string SerialNo { get; set; }
        public string GcmcShow { get; set; }
        public string errLbShow { get; set; }

        /// <summary>
        /// Quantity and UnitPrice default to 0 and Unit to an empty string when omitted. Guid,
        /// ItemName, GcmcShow and errLbShow are not set here and stay null until assigned.
        /// </summary>
        public InspectionItem(string _xh, string _bh, string _mc, string _lb,string _err, object s, decimal _sl = 0, decimal _dj = 0, string _dw = "")
        {
            this.SerialNo = _xh;
            this.Code = _bh;
            this.Name = _mc;
            this.Label = _lb;
            this.errLb = _err;
            this.Source = s;
            this.Quantity = _sl;
            this.UnitPrice = _dj;
            this.Unit = _dw;
        }
    }

}
