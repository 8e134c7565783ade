#region

#endregion

namespace BeldeDor.Win.ZaoJia
{
    public partial class ClsZhaoTouBiaoXML
    {
    }
}
