/*
 * Holds one Demc text as a bindable model, raising a change notification through ModelBase each
 * time it is set.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;

namespace BeldeDor.WPF.ZaoJia.Views.Demcgl
{
   public  class ItemNameRecord : ModelBase
    {
        private String demc;

        public String Demc
        {
            get { return demc; }
            set { demc = value; OnPropertyChanged("Demc"); }
        }


    }
}
