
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
    /// <summary>A chapter range of a fee program: chapter Zjbh, sections Fw1 to Fw2.</summary>
    public class JjcxZmfw
    {
        public string Zjbh { get; set; }
        public int Fw1 { get; set; }
        public int Fw2 { get; set; }
    }
}
