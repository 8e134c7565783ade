/*
 * One entry of a recent-file list: a display name, a date kept as text, and a path.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public class RecentFile
    {
        /// <summary>
        /// The argument order is name, date, path.
        /// </summary>
        public RecentFile(string DisplayName, string Date, string Path)
        {
            this.DisplayName = DisplayName;
            this.Date = Date;
            this.Path = Path;
            
        }
        public string DisplayName { get; set; }
        public string Path { get; set; }
        public string Date { get; set; }
    }
}
