/*
 * Holds an area name and five file-extension strings; the private setters mean only code inside
 * this class can assign them.
 */
namespace BeldeDor.WPF.ZaoJia.Models
{
    public partial class SoftInfo_BasicInfo : ModelBase
    {
        public string Area{get; private set;}
        public string GcFileExt{get; private set;}
        public string XmFileExt { get; private set; }
        public string VBGcFileExt { get; private set; }
        public string VBXmFileExt { get; private set; }
        public string ZTBFileExt { get; private set; }
    }
}
