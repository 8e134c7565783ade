using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFeiLvSZViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Uses reflection over CostItem3's public properties; a name counts only when it matches
        /// exactly (case-sensitive). Null, empty or unknown names return false, as do read-only
        /// properties.
        /// </summary>
        private bool HasWritableProperty(string strFydm)
        {
            // 查找与字段名匹配的属性
            var properties = typeof(CostItem3).GetProperties();
            var matchingProperty = properties.FirstOrDefault(p => p.Name == strFydm);

            // 如果找到并且属性可写
            if (matchingProperty != null && matchingProperty.CanWrite)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Compares the enum's integer value with the project's tax method (XMGK/JSFF);
        /// int.Parse throws if the setting is missing or not numeric, and an empty gGcList throws.
        /// </summary>
        private bool IsJsffMatchingSetting(JsffRecord x) => (int)x.eJsff == int.Parse(this.GetXmProjectData().gGcList[0].TaxMethod);
        private bool IsOtherGcProperty(ZaoJia_Property x) => x.Lb == 3 && x.GcGuid != this.GetDwgcProperty().GcGuid;
        /// <summary>
        /// Throws if no list item has the looked-up Fybh, since FirstOrDefault then yields null.
        /// </summary>
        private bool MatchesSelectedItem(ItemFilterBcEntry x) => x.Mc == QfflListItems.FirstOrDefault(b => b.Fybh == StringTable.StringLookup.GetString(120144)).SelectStr;
        private bool IsJsffMatchingSettingAlt(JsffRecord x) => (int)x.eJsff == int.Parse(this.GetXmProjectData().gGcList[0].TaxMethod);

        private bool IsJsffMatchingSettingB(JsffRecord x) => (int)x.eJsff == int.Parse(this.GetXmProjectData().gGcList[0].TaxMethod);
        /// <summary>
        /// Same rule against the current unit project's pricing method (DWGC/JJFF); a non-numeric value throws.
        /// </summary>
        private bool IsJjffMatchingSetting(JjffSetting x) => (int)x.eJjff == int.Parse(this.GetDwgcProperty().PricingMethod);
        private bool IsWritableBinding(BindingEntry x) => HasWritableProperty(x.Bh);
        private bool IsJsffMatchingSettingC(JsffRecord x) => (int)x.eJsff == int.Parse(this.GetXmProjectData().gGcList[0].TaxMethod);
    }
}
