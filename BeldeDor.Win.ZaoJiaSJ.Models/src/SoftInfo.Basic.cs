/*
 * Holds area and file-extension settings as read-only strings: every setter is private and the
 * constructor assigns nothing, so outside code cannot set them through the properties, and each
 * starts out null.
 */
using System.Windows;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using System.ComponentModel.DataAnnotations;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 区位、文件后缀名 基础信息
    /// SoftInfo_BasicInfo
    /// </summary>
    public class SoftInfo_BasicInfo : ModelBase
    {
        public string Area { get; private set; }

        public string GcFileExt { get; private set; }

        public string XmFileExt { get; private set; }

        public string VBGcFileExt { get; private set; }

        public string VBXmFileExt { get; private set; }

        public SoftInfo_BasicInfo()
        {
        }
    }
}
