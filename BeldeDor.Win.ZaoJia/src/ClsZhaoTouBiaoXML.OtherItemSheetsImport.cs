#region

using System.Xml;
using BeldeDor.Win.ZaoJiaDb.Models;

#endregion

namespace BeldeDor.Win.ZaoJia
{
    public partial class ClsZhaoTouBiaoXML
    {
        /// <summary>
        /// 读取其他项目及明细表: the other items of a unit project and their sheets (暂列金额,
        /// 政策性价格材料, 暂估价材料, 甲供材料, 专业工程暂估, 计日工, 总承包服务费), in that order.
        /// The first sheet that fails stops the import.
        /// </summary>
        private bool ImportDataSheet(ref XmlNode DanWeiGCXML, int iOrder, ZaoJia_Property dwgc = null)
        {
            return GetOtherItems(ref DanWeiGCXML, iOrder, dwgc)
                && GetZLJE(ref DanWeiGCXML, dwgc)
                && GetProvisionalMaterials(ref DanWeiGCXML, dwgc)
                && GetJGCL(ref DanWeiGCXML, dwgc)
                && GetCBRGYCL(ref DanWeiGCXML, dwgc)
                && ReadProvisionalWorks(ref DanWeiGCXML, dwgc)
                && GetJiRiGong(ref DanWeiGCXML, dwgc)
                && GetZongChengBaoFWF(ref DanWeiGCXML, dwgc);
        }
    }
}
