using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.Models;
using BeldeDor.Win.ZaoJia.Update;
using System.Runtime.Remoting;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJiaDb.Common.Index;
using BeldeDor.Win.ZaoJiaDb.Models;
namespace BeldeDor.Win.ZaoJia.GcDatas
{
    public partial class XiTongShengJi
    {
    }
}
