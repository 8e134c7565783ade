/*
 * OK = 0 is the default value. Values 1 to 3, including Null = 3, are the other outcomes.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public enum isOK
    {
        OK=0,
        未指定清单项=1,
        未指定措施项=2,
        Null=3
    }
}
