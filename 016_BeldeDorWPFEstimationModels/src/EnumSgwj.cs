namespace BeldeDor.WPF.ZaoJia.Models
{
    public enum EnumSgwj
    {
        /// <summary>
        /// 无 is 1, not 0, so an uninitialised value is not the same as 无.
        /// </summary>
        无 = 1,
        财税2018年32号 = 2,
        财税2019年39号 = 3
    }
}
