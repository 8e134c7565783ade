/*
 * A bindable row model for a project item: its name, profession group, code, Demc and quantity, a
 * CostItem3 main record and a CostItem detail record, plus the material's summary row in rcjhz.
 * ItemName through MainInfo raise ModelBase change notifications on every set, even when the value
 * is unchanged. DetailInfo, Ysid and GcGuid raise none, so a bound view does not refresh when they
 * change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.WPF.FlexGrid;
using C1.WPF.FlexGrid.Util;
using BeldeDor.WPF.ZaoJia.Models;



namespace BeldeDor.WPF.ZaoJia.Views.ProjectViews
{
    public class GcItem : ModelBase
    {
        public GcItem()
        {
            // Created up front so that bindings to MainInfo's members have an object to read
            // before any caller assigns one.
            MainInfo = new CostItem3();
        }
        /// <summary>The project's summary row of this material, which the quota viewer matches.</summary>
        public StrcutRcjHz rcjhz;

        private string itemName;

        public string ItemName
        {
            get { return this.itemName; }
            set {
                this.itemName = value;
                this.OnPropertyChanged("ItemName");
            }
        }
        private string professionGroup;

        public string ProfessionGroup
        {
            get { return professionGroup; }
            set { professionGroup = value; this.OnPropertyChanged("ProfessionGroup"); }
        }
        private string code;

        public string Code
        {
            get { return code; }
            set { code = value; this.OnPropertyChanged("Code"); }
        }
        private string demc;

        public string Demc
        {
            get { return demc; }
            set { demc = value; this.OnPropertyChanged("Demc"); }
        }
        private decimal quantity;

        public decimal Quantity
        {
            get { return quantity; }
            set { quantity = value; this.OnPropertyChanged("Quantity"); }
        }
        private CostItem3 mainInfo;

        public CostItem3 MainInfo
        {
            get { return mainInfo; }
            set { mainInfo = value; this.OnPropertyChanged("MainInfo"); }
        }
       private CostItem detailInfo;

        public CostItem DetailInfo
        {
            get { return detailInfo; }
            // There is no notification here, so a view showing DetailInfo keeps the old object
            // until it re-reads the row.
            set { detailInfo = value; }
        }
        private int ysid;

        public int Ysid
        {
            get { return ysid; }
            set { ysid = value; }
        }
        private string gcGuid;

        public string GcGuid
        {
            get { return gcGuid; }
            set { gcGuid = value; }
        }
    }
}
