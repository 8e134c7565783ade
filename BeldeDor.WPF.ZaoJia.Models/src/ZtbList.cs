/*
 * Plain data classes form a three-level tree, where a ZtbList with Dq and Title owns CodeItem
 * entries, and each CodeItem owns Items entries with Bm and Name.
 */
using System.Collections.Generic;

namespace BeldeDor.WPF.ZaoJia.Models
{
    public partial class ZtbList
    {
        public string Dq { get; set; }
        public string Title { get; set; }      

        public List<CodeItem> CodeList { get; set; }

        public ZtbList()
        {
            // Starting with an empty list lets callers add at once, though the public setter can
            // still replace it with null.
            this.CodeList = new List<CodeItem>();
        }


    }

    public class CodeItem
    {
        public string Xh { get; set; }
        public string Lb { get; set; }      
        public string Bm { get; set; }
        public string Name { get; set; }

        public List<Items> Items { get; set; }   
        
    
        public CodeItem()
        {
            // Same rule one level down: Items starts empty, not null.
            this.Items = new List<Items>();
        }     

    }


    public class Items
    {
        public string Bm { get; set; }
        public string Name { get; set; }

        public Items()
        { 
        
        }
    }
}
