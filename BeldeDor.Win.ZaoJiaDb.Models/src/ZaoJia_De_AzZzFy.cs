
#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>制作安装费: the labour, material and machine factors of a chapter (Zjh) for the sections Zmsx to Zmxx.</summary>
    public class ZaoJia_De_AzZzFy
    {
        public string DekID { get; set; }
        public string Zjh { get; set; }
        public int Zmsx { get; set; }
        public int Zmxx { get; set; }
        public decimal Rgxs1 { get; set; }
        public decimal Rgxs2 { get; set; }
        public decimal Clxs1 { get; set; }
        public decimal Clxs2 { get; set; }
        public decimal Jxxs1 { get; set; }
        public decimal Jxxs2 { get; set; }
    }
}
