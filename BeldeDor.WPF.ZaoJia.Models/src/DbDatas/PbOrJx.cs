/*
 * Two members, Pb = 0 and Jx = 1; default(PbOrJx) is Pb.
 */
namespace BeldeDor.WPF.ZaoJia.Models.DbDatas
{
    public enum PbOrJx
    {
        Pb=0,
        Jx=1
        
    }
}
