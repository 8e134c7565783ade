namespace BeldeDor.WPF.ZaoJia.Models
{
    public enum EnumSgwj
    {
        /// <summary>
        /// 无 is 1, not 0, so an uninitialised value is not the same as 无.
        /// </summary>
        无 = 1,
        财税2018年32号 = 2,
        财税2019年39号 = 3,
        // The names the callers use besides: the same value where the meaning is the same, else a value of its own.
        Base = 4,
        SGWJ = 5,
        Sgwj2018 = 6,
        Sgwj_HFJS = 7,
        Tbwj = 8,
        ZBWJ = 9,
        丙 = 10,
        乙 = 11,
        地方文件 = 12,
        安全 = 13,
        定额工程 = 14,
        市政地方文件 = 15,
        市政文件 = 16,
        招标工程量清单 = 17,
        清单规则计算 = 18,
        甲 = 19,
        经手人 = 20,
    }
}
