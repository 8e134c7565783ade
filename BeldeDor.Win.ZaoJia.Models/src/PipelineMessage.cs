using System;
using System.ComponentModel.DataAnnotations;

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
    /// Pipeline quota settings for a category code; NeedYouQi is a plain flag read together with
    /// the SecYouQiDe code.
    /// </summary>
    public class PipelineMessage
    {
        public string CategoryCode { get; set; }

        public string MessageType { get; set; }

        public System.Boolean NeedYouQi { get; set; }

        public string GuanDaoDe { get; set; }

        public string GuanDaoMc { get; set; }

        public string Unit { get; set; }

        public string OutletCode { get; set; }

        public string FirstPipelineCode { get; set; }

        public string SecYouQiDe { get; set; }

        public System.Int32 GongChengZj { get; set; }

        public decimal GuanDaoWJ { get; set; }
    }
}
