/*
 * Row object bound to each grid row. AzfylCellFactory reads its Data, through ZmColor and Ysid_Gl,
 * to choose cell colors. Setters raise change notices through ModelBase.
 */
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.Views.Cells
{
    public class GridItem : ModelBase
    {
        bool isSel;
        LineValue azfymx;
        private CostItem3 zhys;

        public bool IsSelected
        {
            get { return isSel; }
            set
            {
                isSel = value;
                // The raised name matches the property name, so bindings to IsSelected get the
                // change notice.
                OnPropertyChanged("IsSelected");
            }
        }

        public LineValue LineValue
        {
            get { return azfymx; }
            set { azfymx = value; OnPropertyChanged("Azfymx"); }
        }

        /// <summary>
        /// The cost record behind the row; its fields drive the cell factory's color rules.
        /// </summary>
        public CostItem3 Data
        {
            get { return zhys; }
            set { zhys = value;OnPropertyChanged("Zhys"); }
        }
    }
}
