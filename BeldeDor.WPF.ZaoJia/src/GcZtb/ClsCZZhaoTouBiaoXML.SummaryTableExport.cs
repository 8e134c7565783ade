/*
 * Builds the cost-summary XML export from estimate data. It gathers the nonzero resource totals
 * and regroups the quota line items by unit and category. It then folds each grouping into the
 * resource list in turn through ObjectExtension.Round and converts the result to table rows. Next
 * it maps row properties to export codes on the summary-table entry of listTotal. Finally it
 * merges that entry list after a template list loaded from disk and writes the XML.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsCZZhaoTouBiaoXML
    {
        public string UpdateCZZtbXml(DataTable dataSourceCode, List<CostItem3> listZhys, List<RcjRecord> listRcjHz, List<CostItem> ListDezc, List<ZaoJia_GC_ZLH> listZlh, List<ZtbList> listTotal, List<CodeItem> List150000203)
        {
            #region 甲-要审的数据

            List<CostItem3> listzhys = listZhys.Where(h => h.Parent == null).ToList();
            // Only records with a nonzero quantity are kept. The categories are appended in the
            // order 1, 2, 3, so the combined list holds all category-1 rows first, then 2, then 3.
            List<RcjRecord> listRcj = listRcjHz.Where(h => h.Sl != 0 && h.RcjLb == 1).ToList();
            List<RcjRecord> listRcj2 = listRcjHz.Where(h => h.Sl != 0 && h.RcjLb == 2).ToList();
            List<RcjRecord> listRcj3 = listRcjHz.Where(h => h.Sl != 0 && h.RcjLb == 3).ToList();
            listRcj.AddRange(listRcj2);
            listRcj.AddRange(listRcj3);

            //定额跨栏
            //主材    
            var dezcZC = ListDezc.Where(dezc => dezc.Dw == "kg" || dezc.Dw == "m3").
                GroupBy(dezc => new
                {
                    dezc.Bh,
                    dezc.Mc,
                    dezc.RcjLb,
                }).Select(g => new
                {
                    g.Key,
                    Sl = g.Sum(h => MathExtension.Round(h.XHj * h.DeParent.Sjgcl, GlobalZaoJia.gSet.SoftInfo.Precision.PreZCSl)),
                }).ToList();

            //人材机人工
            var dezcRG = ListDezc.Where(dezc => dezc.RcjLb == 1 && dezc.Dw != "kg" && dezc.Dw != "m3" && dezc.PbParent == null && dezc.Children == null).
                GroupBy(dezc => new
                {
                    dezc.ClID,
                    dezc.Dej,
                    dezc.Xxj,
                }).Select(g => new
                {
                    g.Key,
                    Sl = g.Sum(h => h.Sjsl),
                }).ToList();

            var xxNew222 = ListDezc.Where(dezc => dezc.RcjLb == 1 && dezc.Dw != "kg" && dezc.Dw != "m3" && ((dezc.PbParent != null && dezc.IsChaiFen != true) || (dezc.PbParent == null && dezc.Children != null && dezc.IsChaiFen != true)));

            //辅材
            var dezcFZ = ListDezc.Where(dezc => dezc.RcjLb == 2 && dezc.Dw != "kg" && dezc.Dw != "m3" &&
           dezc.PbParent == null && dezc.Children == null).
                GroupBy(dezc => new
                {
                    dezc.ClID,
                    dezc.Dej,
                    dezc.Xxj,
                }).Select(g => new
                {
                    g.Key,
                    Sl = g.Sum(h => h.Sjsl),
                }).ToList();

            var xxNew444 = ListDezc.Where(dezc => dezc.RcjLb == 2 && dezc.Dw != "kg" && dezc.Dw != "m3" &&
   ((dezc.PbParent != null && dezc.IsChaiFen != true) || (dezc.PbParent == null && dezc.Children != null)));

            //机械费
            var dezcJXOne = ListDezc.Where(dezc => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 &&
            dezc.Dw != "kg" && dezc.Dw != "m3" && dezc.PbParent == null && dezc.IsChaiFen == true && dezc.Sjsl != 0).
                GroupBy(dezc => new
                {
                    dezc.ClID,
                    dezc.Dej,
                    dezc.Xxj,
                    dezc.IsChaiFen,
                }).Select(g => new
                {
                    g.Key,
                    Sl = g.Sum(h => h.Sjsl),
                }).ToList();

            var xxNew333 = ListDezc.Where(dezc => dezc.RcjLb == 3 && dezc.RcjLbMx == 0 &&
            dezc.Dw != "kg" && dezc.Dw != "m3" && dezc.PbParent == null && dezc.IsChaiFen != true).
                GroupBy(dezc => new
                {
                    dezc.ClID,
                    dezc.Dej,
                    dezc.Xxj,
                    dezc.IsChaiFen,
                }).Select(g => new
                {
                    g.Key,
                    Sl = g.Sum(h => h.Sjsl),
                });

            // The four groupings are applied in a fixed order: kg/m3 first, then labour, material
            // and machinery. Each pass takes the previous pass's output. Clear runs on the old
            // list only after the new result is held, and then the variable is rebound to that
            // result.
            List<RcjRecord> listZcj = ObjectExtension.Round(listRcj, dezcZC);
            listRcj.Clear();
            listRcj = listZcj;

            List<RcjRecord> listDezc = ObjectExtension.Round(listRcj, dezcRG);
            listRcj.Clear();
            listRcj = listDezc;

            List<RcjRecord> listDezcFZ = ObjectExtension.Round(listRcj, dezcFZ);
            listRcj.Clear();
            listRcj = listDezcFZ;

            List<RcjRecord> listDezcJXone = ObjectExtension.Round(listRcj, dezcJXOne);
            listRcj.Clear();
            listRcj = listDezcJXone;

            List<ZaoJia_GC_Rcj> listDezc7 = TransToRcjWgzl(listRcj); //人材机表

            #region ztb1  20220308修改样式
            // Rows are split by Type into three sets. These sets feed the table for type 1 and the
            // empty-table checks below.
            var ztb1 = listDezc7.Where(h => h.Type == 1).ToList();
            var ztb2 = listDezc7.Where(h => h.Type == 2).ToList();
            var ztb3 = listDezc7.Where(h => h.Type == 3).ToList();

            #region 人材机表
            // First throws if no entry in listTotal carries this exact title.
            ZtbList zecrcj = listTotal.Where(h => h.Title == "6.5人材机汇总表").First();

            // Each code item's Name is split on underscores, and its second segment is matched to
            // a property name of ZaoJia_GC_Rcj; a Name without an underscore throws. For the
            // matched properties whose Lb equals the given code, Param maps the property name to
            // Bm. For example, a Name ending "_Mc" writes Param["Mc"].
            foreach (var pr in typeof(ZaoJia_GC_Rcj).GetProperties().Join(List150000203, pr => pr.Name, Ztb => Ztb.Name.Split('_')[1].ToString(), (pr, Ztb) => new { pr, Ztb }).Where(a => a.Ztb.Lb == "1500002_03010000").Select(a => new { a.pr, a.Ztb.Bm }))
            {
                zecrcj.Data.Param[pr.pr.Name] = pr.Bm;
            }
            zecrcj.Data.Data = ztb1.ToExpandoObject();
            #endregion

            #region 辅材表
            List<ZaoJia_GC_Rcj> listRcjToDepart2 = TransToRcjWgzl(listRcj, 0);
            var ZtbRcj = listRcjToDepart2.Where(h => h.Type == 2).ToList();
            // The entry is fetched by the same title as the first table. The Param keys added here
            // go to whichever entry First returns, and Data is replaced by this table's rows.
            ZtbList zecrcj2 = listTotal.Where(h => h.Title == "6.5人材机汇总表").First();
            foreach (var pr in typeof(ZaoJia_GC_Rcj).GetProperties().Join(List150000203, pr => pr.Name, Ztb => Ztb.Name.Split('_')[1].ToString(), (pr, Ztb) => new { pr, Ztb }).Where(a => a.Ztb.Lb == "1500002_03020000").Select(a => new { a.pr, a.Ztb.Bm }))
            {
                zecrcj2.Data.Param[pr.pr.Name] = pr.Bm;
            }
            zecrcj2.Data.Data = ZtbRcj.ToExpandoObject();
            #endregion

            #region 主材表
            List<ZaoJia_GC_Rcj> listRcjToDepart3 = TransToRcjWgzl(listRcj, 0);
            var ZtbRcj3 = listRcjToDepart3.Where(h => h.Type == 3).ToList();
            ZtbList zecrcj3 = listTotal.Where(h => h.Title == "6.5人材机汇总表").First();
            foreach (var pr in typeof(ZaoJia_GC_Rcj).GetProperties().Join(List150000203, pr => pr.Name, Ztb => Ztb.Name.Split('_')[1].ToString(), (pr, Ztb) => new { pr, Ztb }).Where(a => a.Ztb.Lb == "1500002_03030000").Select(a => new { a.pr, a.Ztb.Bm }))
            {
                zecrcj3.Data.Param[pr.pr.Name] = pr.Bm;
            }
            zecrcj3.Data.Data = ZtbRcj3.ToExpandoObject();
            #endregion

            // Because of the else-if chain, at most one warning is logged, for the first of the
            // three type sets found empty in the order 1, 2, 3.
            if (ztb1.Count <= 0)
            {
                ClsGcZtbMain.AddLogInfo(1, @"名称:分部材料表<br/>信息:已过滤不符合，该表将导出空文档。请检查1、是否有需要出现的人材机数据，2、是否都设置为明细材料，3、系数是否符合");
            }
            else if (ztb2.Count <= 0)
            {
                ClsGcZtbMain.AddLogInfo(1, @"名称:分部材料表<br/>信息:已过滤不符合，该表将导出空文档。请检查1、是否有需要出现的工料机数据，2、是否都设置为明细工料机，3、系数是否符合");
            }
            else if (ztb3.Count <= 0)
            {
                ClsGcZtbMain.AddLogInfo(1, @"名称:分部材料表<br/>信息:已过滤不符合，该表将导出空文档。请检查1、是否有需要出现的人材机数据，2、是否都设置为明细材料，3、系数是否符合");
            }

            #endregion
            #endregion

            #region 输出成XML信息方法

            string fileName = $"示例项目_v1.xml";
            // The template entries come first in the output, and the entries from listTotal are
            // appended after them. The relative path resolves against the process working
            // directory.
            List<ZtbList> resultlist1 = ReadXmlTest.ConvertXmlToClass(@"json\1.xml.json");
            resultlist1.AppendRange(listTotal);
            ClsXmlOutPut clsOutPutNew = new ClsXmlOutPut();
            // The file name is fixed. The method returns whatever string WriteToXml produces.
            string result = clsOutPutNew.WriteToXml(fileName, resultlist1);

            #endregion

            return result;
        }
    }
}
