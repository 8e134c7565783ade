#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.Report
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.Report
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.Report
#else
namespace BeldeDor.WPF.ZaoJia.Models.Report
#endif
{
    /// <summary>
    /// Up to ten sub-projects are held as numbered properties Gc1 to Gc10, not as a collection,
    /// plus one BiaoDuan line. Adding an eleventh project means adding a property to every series.
    /// Slots that are not used stay at 0 for decimals and null for strings.
    /// </summary>
    public class Zbkzj_Szdt
    {
        /// <summary>
        /// 标段
        /// </summary>
        public decimal Bdj_BiaoDuan { get; set; }

        /// <summary>
        /// 不竞争费基数
        /// </summary>
        public decimal BxfJg_BiaoDuan { get; set; }

        /// <summary>
        /// Zbkzj_BiaoDuan is stored, not summed from Zbkzj_Gc1 to Zbkzj_Gc10, so callers must set
        /// it themselves.
        /// </summary>
        public decimal Zbkzj_BiaoDuan { get; set; }

        /// <summary>
        /// 不竞争费
        /// </summary>
        public string str_Mc_Bxfbf_TsInfo { get; set; }



        /// <summary>
        /// 工程1
        /// </summary>
        public string Mc_Gc1 { get; set; }
        /// <summary>
        /// 工程二
        /// </summary>
        public string Mc_Gc2 { get; set; }
        /// <summary>
        /// 工程三
        /// </summary>
        public string Mc_Gc3 { get; set; }
        /// <summary>
        /// 工程四
        /// </summary>
        public string Mc_Gc4 { get; set; }
        /// <summary>
        /// 工程五
        /// </summary>
        public string Mc_Gc5 { get; set; }
        /// <summary>
        /// 工程六
        /// </summary>
        public string Mc_Gc6 { get; set; }
        /// <summary>
        /// 工程七
        /// </summary>
        public string Mc_Gc7 { get; set; }
        /// <summary>
        /// 工程八
        /// </summary>
        public string Mc_Gc8 { get; set; }
        /// <summary>
        /// 工程九
        /// </summary>
        public string Mc_Gc9 { get; set; }
        /// <summary>
        /// 工程十
        /// </summary>
        public string Mc_Gc10 { get; set; }


        /// <summary>
        /// 标段1
        /// </summary>
        public decimal Bdj_Gc1 { get; set; }
        /// <summary>
        /// 标段2
        /// </summary>
        public decimal Bdj_Gc2 { get; set; }
        /// <summary>
        /// 标段3
        /// </summary>
        public decimal Bdj_Gc3 { get; set; }
        /// <summary>
        /// 标段4
        /// </summary>
        public decimal Bdj_Gc4 { get; set; }
        /// <summary>
        /// 标段5
        /// </summary>
        public decimal Bdj_Gc5 { get; set; }
        /// <summary>
        /// 标段6
        /// </summary>
        public decimal Bdj_Gc6 { get; set; }
        /// <summary>
        /// 标段7
        /// </summary>
        public decimal Bdj_Gc7 { get; set; }
        /// <summary>
        /// 标段8
        /// </summary>
        public decimal Bdj_Gc8 { get; set; }
        /// <summary>
        /// 标段9
        /// </summary>
        public decimal Bdj_Gc9 { get; set; }
        /// <summary>
        /// 标段10
        /// </summary>
        public decimal Bdj_Gc10 { get; set; }




        /// <summary>
        /// 不竞争费1
        /// </summary>
        public decimal BxfJg_Gc1 { get; set; }


        /// <summary>
        /// 不竞争费2
        /// </summary>
        public decimal BxfJg_Gc2 { get; set; }


        /// <summary>
        /// 不竞争费3
        /// </summary>
        public decimal BxfJg_Gc3 { get; set; }


        /// <summary>
        /// 不竞争费4
        /// </summary>
        public decimal BxfJg_Gc4 { get; set; }


        /// <summary>
        /// 不竞争费5
        /// </summary>
        public decimal BxfJg_Gc5 { get; set; }


        /// <summary>
        /// 不竞争费6
        /// </summary>
        public decimal BxfJg_Gc6 { get; set; }


        /// <summary>
        /// 不竞争费7
        /// </summary>
        public decimal BxfJg_Gc7 { get; set; }


        /// <summary>
        /// 不竞争费8
        /// </summary>
        public decimal BxfJg_Gc8 { get; set; }


        /// <summary>
        /// 不竞争费9
        /// </summary>
        public decimal BxfJg_Gc9 { get; set; }


        /// <summary>
        /// 不竞争费10
        /// </summary>
        public decimal BxfJg_Gc10 { get; set; }


        /// <summary>
        /// The str_BxfJg series is separate text, not formatted from BxfJg_Gc1 to BxfJg_Gc10.
        /// Setting one side leaves the other unchanged, so both must be filled when both are shown.
        /// </summary>
        public string str_BxfJg_Gc1 { get; set; }
        public string str_BxfJg_Gc2 { get; set; }
        public string str_BxfJg_Gc3 { get; set; }
        public string str_BxfJg_Gc4 { get; set; }
        public string str_BxfJg_Gc5 { get; set; }
        public string str_BxfJg_Gc6 { get; set; }
        public string str_BxfJg_Gc7 { get; set; }
        public string str_BxfJg_Gc8 { get; set; }
        public string str_BxfJg_Gc9 { get; set; }
        public string str_BxfJg_Gc10 { get; set; }




        /// <summary>
        /// 投资系数1
        /// </summary>
        public decimal Tzxs_Gc1 { get; set; }
        /// <summary>
        /// 投资系数2
        /// </summary>
        public decimal Tzxs_Gc2 { get; set; }
        /// <summary>
        /// 投资系数3
        /// </summary>
        public decimal Tzxs_Gc3 { get; set; }
        /// <summary>
        /// 投资系数4
        /// </summary>
        public decimal Tzxs_Gc4 { get; set; }
        /// <summary>
        /// 投资系数5
        /// </summary>
        public decimal Tzxs_Gc5 { get; set; }
        /// <summary>
        /// 投资系数6
        /// </summary>
        public decimal Tzxs_Gc6 { get; set; }
        /// <summary>
        /// 投资系数7
        /// </summary>
        public decimal Tzxs_Gc7 { get; set; }
        /// <summary>
        /// 投资系数8
        /// </summary>
        public decimal Tzxs_Gc8 { get; set; }
        /// <summary>
        /// 投资系数9
        /// </summary>
        public decimal Tzxs_Gc9 { get; set; }
        /// <summary>
        /// 投资系数10
        /// </summary>
        public decimal Tzxs_Gc10 { get; set; }





        /// <summary>
        /// 招标控制1
        /// </summary>
        public decimal Zbkzj_Gc1 { get; set; }
        /// <summary>
        /// 招标控制2
        /// </summary>
        public decimal Zbkzj_Gc2 { get; set; }
        /// <summary>
        /// 招标控制3
        /// </summary>
        public decimal Zbkzj_Gc3 { get; set; }
        /// <summary>
        /// 招标控制4
        /// </summary>
        public decimal Zbkzj_Gc4 { get; set; }
        /// <summary>
        /// 招标控制5
        /// </summary>
        public decimal Zbkzj_Gc5 { get; set; }
        /// <summary>
        /// 招标控制6
        /// </summary>
        public decimal Zbkzj_Gc6 { get; set; }
        /// <summary>
        /// 招标控制7
        /// </summary>
        public decimal Zbkzj_Gc7 { get; set; }
        /// <summary>
        /// 招标控制8
        /// </summary>
        public decimal Zbkzj_Gc8 { get; set; }
        /// <summary>
        /// 招标控制9
        /// </summary>
        public decimal Zbkzj_Gc9 { get; set; }
        /// <summary>
        /// 招标控制10
        /// </summary>
        public decimal Zbkzj_Gc10 { get; set; }


        /// <summary>
        /// The str_Zbkzj series is likewise independent of Zbkzj_Gc1 to Zbkzj_Gc10 and starts as
        /// null.
        /// </summary>
        public string str_Zbkzj_Gc1 { get; set; }
        public string str_Zbkzj_Gc2 { get; set; }
        public string str_Zbkzj_Gc3 { get; set; }
        public string str_Zbkzj_Gc4 { get; set; }
        public string str_Zbkzj_Gc5 { get; set; }
        public string str_Zbkzj_Gc6 { get; set; }
        public string str_Zbkzj_Gc7 { get; set; }
        public string str_Zbkzj_Gc8 { get; set; }
        public string str_Zbkzj_Gc9 { get; set; }
        public string str_Zbkzj_Gc10 { get; set; }
    }
}
