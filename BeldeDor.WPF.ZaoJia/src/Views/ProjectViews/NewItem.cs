/*
 * A bindable model for a replacement material: its new name (NewMc), code (NewBh), unit (NewDw),
 * price (NewDj), a subtotal and the StrcutRcjHz summary row it belongs to. Every setter raises a
 * ModelBase change notification, and Fxzj exposes the price under a second name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using C1.WPF.FlexGrid;
using C1.WPF.FlexGrid.Util;
using BeldeDor.WPF.ZaoJia.Models;



namespace BeldeDor.WPF.ZaoJia.Views.ProjectViews
{
    public class NewItem : ModelBase
    {
        public NewItem() { }

        private decimal subtotal;
        public decimal Subtotal
        {
            get { return subtotal; }
            // Subtotal is stored exactly as given; nothing in this class recomputes it from NewDj.
            set { subtotal = value; this.OnPropertyChanged("Subtotal"); }
        }
        private decimal newDj;
        public decimal NewDj
        {
            get { return newDj; }
            set { newDj = value; this.OnPropertyChanged("NewDj"); }
        }
        /// <summary>The new price, under the name the same-material dialog's (frmSameCl) price column edits.</summary>
        public decimal Fxzj
        {
            get { return NewDj; }
            // Writes through NewDj, so a change raises only the NewDj notification. A view bound
            // to Fxzj is not told, and it shows the old price until it re-reads.
            set { NewDj = value; }
        }
        private string newMc;

        public string NewMc
        {
            get { return this.newMc; }
            set {
                this.newMc = value;
                this.OnPropertyChanged("NewMc");
            }
        }
        private string newBh;

        public string NewBh
        {
            get { return newBh; }
            set { newBh = value; this.OnPropertyChanged("NewBh"); }
        }
        private string newDw;

        public string NewDw
        {
            get { return newDw; }
            set { newDw = value; this.OnPropertyChanged("NewDw"); }
        }
        private StrcutRcjHz costSummary;

        public StrcutRcjHz CostSummary
        {
            get { return costSummary; }
            set { costSummary = value; this.OnPropertyChanged("CostSummary"); }
        }

    }
}
