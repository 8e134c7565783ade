/*
 * A plain row that holds a selection flag, a CostRecord, a label, an integer count and an upload
 * flag. None of its setters raise any change notification.
 */
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia.Views.AZFYSR
{
    public class RelationUploadItem
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSel { get; set; }

        /// <summary>
        /// 专业预算
        /// </summary>
        public CostRecord RelationNode { get; set; }

        public string Label { get; set; }

        /// <summary>
        /// 专业预算分项数量(为下面计算用)
        /// </summary>
        public int YsidCode { get; set; }

        /// <summary>
        /// This is the backing field for IsUpload, and the property adds no logic over it.
        /// </summary>
        private bool _isupload;
        /// <summary>
        /// 是否已经上传服务器,标识当前合计是否参与计算
        /// </summary>
        public bool IsUpload
        {
            set { _isupload = value; }
            get { return _isupload; }
        }
    }
}
