/*
 * Holds one pipeline row that ties an insulation type and a pipe quota, with its name and unit, to
 * the quota codes used for derusting and for a first and second paint coat. It also records
 * whether painting is needed, an int GongChengZj and a decimal outer diameter. All members are
 * plain auto-properties, so the quota codes are stored as text and resolved elsewhere.
 */
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 油漆保温(PaintPacking)描述:
    /// </summary>
    public class PipelineMessage
    {

        /// <summary>
        /// get|set:DekID,定额(PaintPacking)的定额库属性
        /// </summary>
        public string DekID
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:PackingType,定额(PaintPacking)的保温类型属性
        /// </summary>
        public string PackingType
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:NeedYouQi,定额(PaintPacking)的是否需要油漆属性
        /// </summary>
        public bool NeedYouQi
        {
            // Defaults to false, so a row whose flag was never loaded reads as not needing paint.
            get;
            set;
        }

        /// <summary>
        /// get|set:GuanDaoDe,定额(PaintPacking)的管道定额属性
        /// </summary>
        public string GuanDaoDe
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:GuanDaoMc,定额(PaintPacking)的管道名称属性
        /// </summary>
        public string GuanDaoMc
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:Unit,定额(PaintPacking)的单位属性
        /// </summary>
        public string Unit
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:ExitPoint,定额(PaintPacking)的除锈定额属性
        /// </summary>
        public string ExitPoint
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:FirstPaintPoint,定额(PaintPacking)的第一遍油漆定额属性
        /// </summary>
        public string FirstPaintPoint
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:SecYouQiDe,定额(PaintPacking)的第二遍油漆定额属性
        /// </summary>
        public string SecYouQiDe
        {
            get;
            set;
        }

        /// <summary>
        /// get|set:GongChengZj,定额(PaintPacking)的GongChengZj属性
        /// </summary>
        public int GongChengZj
        {
            // GongChengZj is an int, while the outer diameter below is a decimal, so only the
            // diameter can hold fractional sizes.
            get;
            set;
        }

        /// <summary>
        /// get|set:GuanDaoWJ,定额(PaintPacking)的管道外径属性
        /// </summary>
        public decimal GuanDaoWJ
        {
            // Decimal, defaulting to 0 when unset.
            get;
            set;
        }



    }





}
