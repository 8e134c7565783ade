/*
 * Pairs a selection flag with a ZaoJia_GC_LnAzfyValue detail and a related CostRecord. Each setter
 * stores its value and then reports the change under the property's name through
 * OnPropertyChanged.
 */
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia.Views.Azfyzdjs
{
   public class AzfyItemView : BeldeDor.Win.ZaoJiaDb.Models.ModelBase
    {
        private bool isSel;
        public bool IsSelected
        {
            get
            {
                return isSel;

            }
            set
            {
                isSel = value;
                this.OnPropertyChanged("IsSelected");
            }
        }

       /// <summary>
       /// This field backs Detail, and the notification uses the name "Detail", not the field's
       /// name.
       /// </summary>
       private ZaoJia_GC_LnAzfyValue _Azfymx;
       public ZaoJia_GC_LnAzfyValue Detail
       {
           get
           {
               return _Azfymx;

           }
           set
           {
               _Azfymx = value;
               this.OnPropertyChanged("Detail");
           }
       }



       /// <summary>
       /// This field backs RelationNode, which notifies under "RelationNode".
       /// </summary>
       private CostRecord _zhys;
       public CostRecord RelationNode
       {
           get
           {
               return _zhys;

           }
           set
           {
               _zhys = value;
               this.OnPropertyChanged("RelationNode");
           }
       }

    }
}
