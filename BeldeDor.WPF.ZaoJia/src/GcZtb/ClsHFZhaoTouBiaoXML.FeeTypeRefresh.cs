using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        #region 更新取费相关工程类取费显示
        /// <summary>
        /// 根据供应方刷新业主方/供应方费用类型  被调用  由于-工程类取费需完善 所以直接对数据进行处理
        /// </summary>
        public static void UpdateFlAboutYgzFl_ZTB(XmProject_Data xmpro, ZaoJia_Property dwgc, bool clearJjcx = true)
        {
            //根据工程类别加载对应费用模板
            #region 重要修改 20170808 先初始化取费模板   所有工程类统一处理
            var gc = GlobalZaoJia.gSet.DeData.GetJjff(dwgc.GetValue(XmlNodeName.dwgc_data, XmlNodeName.gcLb));
            //如果当前取费列表大于1  多余的设为非默认
            if (dwgc.dwgc_data.gJjcx.gJjcxList.Count(h => h.Mrqf == true) > 1)
            {
                // More than one default means no single default can stand, so every flag is
                // cleared and the step below picks the default again.
                foreach (var h in dwgc.dwgc_data.gJjcx.gJjcxList)
                {
                    h.Mrqf = false;
                }
            }
            #region 添加完后记得将mrqf设置为true 
            // Runs after the clearing above, so it also catches lists that had no default
            // beforehand.
            var od = dwgc.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(h => h.Mrqf == true);
            // Index 1 is used, not 0, so a list of exactly one option is left with no default.
            if (od == null && dwgc.dwgc_data.gJjcx.gJjcxList.Count > 1)
                dwgc.dwgc_data.gJjcx.gJjcxList[1].Mrqf = true;//默认取第二个费用
            #endregion
            #endregion
        } 
        #endregion
    }
}
