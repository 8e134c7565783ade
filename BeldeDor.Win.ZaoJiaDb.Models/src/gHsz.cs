using System;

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
    /// <summary>回收站: a deleted unit project kept in the recycle-bin folder: its name, when it was deleted and the
    /// file that holds it.</summary>
    public class gHsz
    {
        public gHsz(string mc, string ms, string path)
        {
            Mc = mc;
            Ms = ms;
            Path = path;
        }

        public string Mc { get; set; }
        public string Ms { get; set; }
        public string Path { get; set; }
    }
}
