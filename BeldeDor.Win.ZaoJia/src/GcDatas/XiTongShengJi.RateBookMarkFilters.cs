using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.GcDatas;
using System.Runtime.Remoting;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJiaDb.Models;
namespace BeldeDor.Win.ZaoJia.GcDatas
{
    public partial class XiTongShengJi
    {
        // The rate books each upgrade step touches are picked by their specialty mark (Zybj).
        // Those marks are hidden text whose ids the steps do not give: each rule compares with a
        // mark of its own name, which no shipped rate book
        // carries, so the steps that use them pass over every book.
        private static bool MatchesZybjRule15(DeList h) => h.Zybj == "ZybjRule15";

        private sealed partial class FilterCache
        {
            internal bool MatchesZybjRule01(DeList h) => h.Zybj == "ZybjRule01";

            internal bool MatchesZybjRule02(DeList h) => h.Zybj == "ZybjRule02";

            internal bool MatchesZybjRule22(DeList h) => h.Zybj == "ZybjRule22";

            internal bool MatchesZybjRule32(DeList h) => h.Zybj == "ZybjRule32";

            internal bool MatchesZybjRule33(DeList h) => h.Zybj == "ZybjRule33";

            internal bool MatchesZybjRule34(DeList h) => h.Zybj == "ZybjRule34";

            internal bool MatchesZybjRule35(DeList h) => h.Zybj == "ZybjRule35";

            internal bool MatchesZybjRule36(DeList h) => h.Zybj == "ZybjRule36";

            // The parts of an '@'-separated range: empty parts are dropped.
            internal bool HasTextValue3(string s) => !string.IsNullOrEmpty(s);

            internal bool HasTextValue4(string s) => !string.IsNullOrEmpty(s);
        }
    }
}
