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
    /// <summary>
    /// Plain serializable pair with no change notification.
    /// </summary>
    [Serializable]
    public class NoteEntry
    {
        public string Lb { get; set; }

        public string Nr { get; set; }
    }
}
