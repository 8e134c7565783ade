/*
 * Compares two ZaoJia_Property objects, zbdwgc and tbdwgc, across three gGchz collections
 * (gDicJgcl, gDicZgjcl and gDicJpcl) and records each discrepancy as an InspectionItem2 in the
 * shared ListAllJcxm collection. Entries are matched by Mc alone. Names found only in zbdwgc
 * become 缺少 findings, names found only in tbdwgc become 多余 findings, and names on both sides are
 * compared field by field. Nothing is cleared or returned: findings pile up in ListAllJcxm in the
 * order the collections are processed, so a caller that wants a fresh result must empty that list
 * first.
 */
using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZTBFileViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Every finding is tagged with tbdwgc.Mc, so all rows from one call share that label. For
        /// example, if zbdwgc lists names A and B and tbdwgc lists B and C, then A yields a 缺少 row
        /// and C yields a 多余 row. B yields a row only if one of its compared fields differs.
        /// </summary>
        private void CollectDifferences(ZaoJia_Property zbdwgc, ZaoJia_Property tbdwgc)
        {
            // Any checks names only. A name repeated in zbdwgc is reported once per occurrence
            // when tbdwgc lacks it, but it is never reported when tbdwgc holds it at least once.
            // The 结算部分金额 entry is left out here, in the reverse check and in the join, but not in
            // the other two collections.
            var query = zbdwgc.dwgc_data.gGchz.gDicJgcl.Where(u => u.Mc != "结算部分金额" && !tbdwgc.dwgc_data.gGchz.gDicJgcl.Any(v => v.Mc == u.Mc));
            foreach (var item in query)
            {
                var tListAllJcxm = new InspectionItem2(tbdwgc.Mc, "缺少", "基础项目", item.Xh, "", item.Mc, "投标文件", "招标文件", item, "", "");
                ListAllJcxm.Add(tListAllJcxm);
            }
            // This is the reverse direction: entries that tbdwgc has and zbdwgc lacks. The finding
            // stores the tbdwgc entry itself as its payload.
            query = tbdwgc.dwgc_data.gGchz.gDicJgcl.Where(u => u.Mc != "结算部分金额" && !zbdwgc.dwgc_data.gGchz.gDicJgcl.Any(v => v.Mc == u.Mc));
            foreach (var item in query)
            {
                var tListAllJcxm = new InspectionItem2(tbdwgc.Mc, "多余", "基础项目", item.Xh, "", item.Mc, "投标文件", "招标文件", item, "", "");
                ListAllJcxm.Add(tListAllJcxm);
            }
            // This inner join on Mc yields one pair for every combination of equal names. If a
            // name appears twice on both sides, four pairs are produced, and each pair whose
            // fields differ adds a finding.
            var query1 = from c1 in zbdwgc.dwgc_data.gGchz.gDicJgcl
                         join c2 in tbdwgc.dwgc_data.gGchz.gDicJgcl on c1.Mc equals c2.Mc
                         where c1.Mc != "结算部分金额"
                         select new { c1, c2 };

            foreach (var item in query1)
            {
                // strDifText collects the labels of differing fields. The other two strings
                // collect label-and-value pairs: strZBDifText takes each value from c2 (the tbdwgc
                // entry) and strTBDifText takes it from c1 (the zbdwgc entry). If these properties
                // are strings, != compares them ordinally and case-sensitively, and it treats null
                // and empty as different.
                string strDifText = "";
                string strZBDifText = "";
                string strTBDifText = "";
                if (item.c1.Bh != item.c2.Bh)
                {
                    strDifText += "编号 ";
                    strZBDifText += "编号：" + item.c2.Bh + " ";
                    strTBDifText += "编号：" + item.c1.Bh + " ";
                }
                if (item.c1.Dw != item.c2.Dw)
                {
                    strDifText += "编号 ";
                    strZBDifText += "编号：" + item.c2.Dw + " ";
                    strTBDifText += "编号：" + item.c1.Dw + " ";
                }
                if (item.c1.Gg != item.c2.Gg)
                {
                    strDifText += "项目名称 ";
                    strZBDifText += "项目名称：" + item.c2.Gg + " ";
                    strTBDifText += "项目名称：" + item.c1.Gg + " ";
                }
                if (item.c1.Dj != item.c2.Dj)
                {
                    strDifText += "单价 ";
                    strZBDifText += "单价：" + item.c2.Dj + " ";
                    strTBDifText += "单价：" + item.c1.Dj + " ";
                }
                if (item.c1.Bz != item.c2.Bz)
                {
                    strDifText += "工程内容 ";
                    strZBDifText += "工程内容：" + item.c2.Bz + " ";
                    strTBDifText += "工程内容：" + item.c1.Bz + " ";
                }
                // Trim removes the space that follows the last label. If no field differed, the
                // result stays empty, and the check before Add relies on that.
                strDifText = strDifText.Trim();
                if (strZBDifText.Right(2) == " ") strZBDifText = strZBDifText.Left(strZBDifText.Length - 2);
                if (strTBDifText.Right(2) == " ") strTBDifText = strTBDifText.Left(strTBDifText.Length - 2);


                // A finding is built for every joined pair but added only when at least one field
                // differs. It takes Xh and Mc from the tbdwgc side and stores the anonymous pair
                // as its payload, unlike the 缺少 and 多余 rows, which store a single entry.
                var tListAllJcxm = new InspectionItem2(tbdwgc.Mc, strDifText, "基础项目", item.c2.Xh, "", item.c2.Mc, "投标文件", "招标文件", item, strTBDifText, strZBDifText);
                if (strDifText != "") ListAllJcxm.Add(tListAllJcxm);
            }
            // The gDicZgjcl collection goes through the same three steps with no name excluded, so
            // a 结算部分金额 entry here is compared like any other.
            var queryZgjcl = zbdwgc.dwgc_data.gGchz.gDicZgjcl.Where(u => !tbdwgc.dwgc_data.gGchz.gDicZgjcl.Any(v => v.Mc == u.Mc));
            foreach (var item in queryZgjcl)
            {
                var tListAllJcxm = new InspectionItem2(tbdwgc.Mc, "缺少", "暂估价", item.Xh, "", item.Mc, "投标文件", "招标文件", item, "", "");
                ListAllJcxm.Add(tListAllJcxm);
            }
            queryZgjcl = tbdwgc.dwgc_data.gGchz.gDicZgjcl.Where(u => !zbdwgc.dwgc_data.gGchz.gDicZgjcl.Any(v => v.Mc == u.Mc));
            foreach (var item in queryZgjcl)
            {
                var tListAllJcxm = new InspectionItem2(tbdwgc.Mc, "多余", "暂估价", item.Xh, "", item.Mc, "投标文件", "招标文件", item, "", "");
                ListAllJcxm.Add(tListAllJcxm);
            }
            var query2 = from c1 in zbdwgc.dwgc_data.gGchz.gDicZgjcl
                         join c2 in tbdwgc.dwgc_data.gGchz.gDicZgjcl on c1.Mc equals c2.Mc
                         select new { c1, c2 };

            foreach (var item in query2)
            {
                string strDifText = "";
                string strZBDifText = "";
                string strTBDifText = "";
                if (item.c1.Bh != item.c2.Bh)
                {
                    strDifText += "编号 ";
                    strZBDifText += "编号：" + item.c2.Bh + " ";
                    strTBDifText += "编号：" + item.c1.Bh + " ";
                }
                if (item.c1.Dw != item.c2.Dw)
                {
                    strDifText += "编号 ";
                    strZBDifText += "编号：" + item.c2.Dw + " ";
                    strTBDifText += "编号：" + item.c1.Dw + " ";
                }
                if (item.c1.Gg != item.c2.Gg)
                {
                    strDifText += "项目名称 ";
                    strZBDifText += "项目名称：" + item.c2.Gg + " ";
                    strTBDifText += "项目名称：" + item.c1.Gg + " ";
                }
                if (item.c1.Dj != item.c2.Dj)
                {
                    strDifText += "单价 ";
                    strZBDifText += "单价：" + item.c2.Dj + " ";
                    strTBDifText += "单价：" + item.c1.Dj + " ";
                }
                if (item.c1.Bz != item.c2.Bz)
                {
                    strDifText += "工程内容 ";
                    strZBDifText += "工程内容：" + item.c2.Bz + " ";
                    strTBDifText += "工程内容：" + item.c1.Bz + " ";
                }
                // Only the gDicZgjcl comparison also checks IsSb. If that value is not a string,
                // concatenation formats it with ToString; for example, a bool shows as True or
                // False.
                if (item.c1.IsSb != item.c2.IsSb)
                {
                    strDifText += "是否甲供 ";
                    strZBDifText += "是否甲供：" + item.c2.IsSb + " ";
                    strTBDifText += "是否甲供：" + item.c1.IsSb + " ";
                }
                strDifText = strDifText.Trim();
                if (strZBDifText.Right(2) == " ") strZBDifText = strZBDifText.Left(strZBDifText.Length - 2);
                if (strTBDifText.Right(2) == " ") strTBDifText = strTBDifText.Left(strTBDifText.Length - 2);


                var tListAllJcxm = new InspectionItem2(tbdwgc.Mc, strDifText, "暂估价", item.c2.Xh, "", item.c2.Mc, "投标文件", "招标文件", item, strTBDifText, strZBDifText);
                if (strDifText != "") ListAllJcxm.Add(tListAllJcxm);
            }
            // The gDicJpcl collection repeats the pattern of the first collection, with the same
            // five compared fields and without the name exclusion.
            var queryJpcl = zbdwgc.dwgc_data.gGchz.gDicJpcl.Where(u => !tbdwgc.dwgc_data.gGchz.gDicJpcl.Any(v => v.Mc == u.Mc));
            foreach (var item in queryJpcl)
            {
                var tListAllJcxm = new InspectionItem2(tbdwgc.Mc, "缺少", "甲方拼材料", item.Xh, "", item.Mc, "投标文件", "招标文件", item, "", "");
                ListAllJcxm.Add(tListAllJcxm);
            }
            queryJpcl = tbdwgc.dwgc_data.gGchz.gDicJpcl.Where(u => !zbdwgc.dwgc_data.gGchz.gDicJpcl.Any(v => v.Mc == u.Mc));
            foreach (var item in queryJpcl)
            {
                var tListAllJcxm = new InspectionItem2(tbdwgc.Mc, "多余", "甲方拼材料", item.Xh, "", item.Mc, "投标文件", "招标文件", item, "", "");
                ListAllJcxm.Add(tListAllJcxm);
            }
            var query3 = from c1 in zbdwgc.dwgc_data.gGchz.gDicJpcl
                         join c2 in tbdwgc.dwgc_data.gGchz.gDicJpcl on c1.Mc equals c2.Mc
                         select new { c1, c2 };

            foreach (var item in query3)
            {
                string strDifText = "";
                string strZBDifText = "";
                string strTBDifText = "";
                if (item.c1.Bh != item.c2.Bh)
                {
                    strDifText += "编号 ";
                    strZBDifText += "编号：" + item.c2.Bh + " ";
                    strTBDifText += "编号：" + item.c1.Bh + " ";
                }
                if (item.c1.Dw != item.c2.Dw)
                {
                    strDifText += "编号 ";
                    strZBDifText += "编号：" + item.c2.Dw + " ";
                    strTBDifText += "编号：" + item.c1.Dw + " ";
                }
                if (item.c1.Gg != item.c2.Gg)
                {
                    strDifText += "项目名称 ";
                    strZBDifText += "项目名称：" + item.c2.Gg + " ";
                    strTBDifText += "项目名称：" + item.c1.Gg + " ";
                }
                if (item.c1.Dj != item.c2.Dj)
                {
                    strDifText += "单价 ";
                    strZBDifText += "单价：" + item.c2.Dj + " ";
                    strTBDifText += "单价：" + item.c1.Dj + " ";
                }
                if (item.c1.Bz != item.c2.Bz)
                {
                    strDifText += "工程内容 ";
                    strZBDifText += "工程内容：" + item.c2.Bz + " ";
                    strTBDifText += "工程内容：" + item.c1.Bz + " ";
                }
                strDifText = strDifText.Trim();
                if (strZBDifText.Right(2) == " ") strZBDifText = strZBDifText.Left(strZBDifText.Length - 2);
                if (strTBDifText.Right(2) == " ") strTBDifText = strTBDifText.Left(strTBDifText.Length - 2);


                // Here, as in the other two joins, the category string passed to InspectionItem2
                // is what sets these rows apart from the earlier ones in ListAllJcxm. The row
                // label and the 投标文件 and 招标文件 source strings are otherwise the same.
                var tListAllJcxm = new InspectionItem2(tbdwgc.Mc, strDifText, "甲方拼材料", item.c2.Xh, "", item.c2.Mc, "投标文件", "招标文件", item, strTBDifText, strZBDifText);
                if (strDifText != "") ListAllJcxm.Add(tListAllJcxm);
            }
        }
    }
}
