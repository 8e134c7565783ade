/*
 * Builds the row data for several project-level reports. Each builder creates a
 * ListAndMeasureReport and adds one RptGcInfo header whose project name comes from the first entry
 * of projectData.gGcList. Most builders also set the unit name from the property's "UnitName"
 * value. Each builder then sets Data to rows taken from the unit's material summary or cost
 * collections. The rules for which rows are kept live in the PredicateCache.Instance predicates.
 * The items report instead walks the project list, loading unit data from storage when it is not
 * yet loaded.
 */
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.Report;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using BeldeDor.WPF.ZaoJia.GcDatas;
using System.Runtime.CompilerServices;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    public partial class ReportData : DataAccess.IReportBuilder<Stimulsoft.Report.StiReport>
    {
        /// <summary>
        /// Keeps the material records of the unit's gDicZgjcl for which IsNotSb holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ListAndMeasureReport<GcZgjclRecord> BuildGcSummaryReport(ZaoJia_Property property, string templet)
        {
            ListAndMeasureReport<GcZgjclRecord> returnData = new ListAndMeasureReport<GcZgjclRecord>();
            RptGcInfo gcInfo = new RptGcInfo();
            gcInfo.Dwgcmc = property.GetValue("UnitName", "");
            // projectData.gGcList must hold at least one entry, otherwise this indexing throws;
            // the same holds in every builder here.
            gcInfo.Xmmc = this.projectData.gGcList[0].Mc;
            returnData.GcInfo.Add(gcInfo);
            List<GcZgjclRecord> returnSub = new List<GcZgjclRecord>();
            // ToList copies the matching records into a new list, so later changes to gDicZgjcl do
            // not add or remove report rows, though the records themselves are shared.
            returnSub = property.dwgc_data.gGchz.gDicZgjcl.Where(PredicateCache.Instance.IsNotSb).ToList();
            returnData.Data = returnSub;
            return returnData;
        }

        /// <summary>
        /// Reads the same gDicZgjcl collection as the summary report but keeps the records for
        /// which IsSb holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ListAndMeasureReport<GcZgjclRecord> BuildGcListReport(ZaoJia_Property property, string templet)
        {
            ListAndMeasureReport<GcZgjclRecord> returnData = new ListAndMeasureReport<GcZgjclRecord>();
            RptGcInfo gcInfo = new RptGcInfo();
            gcInfo.Dwgcmc = property.GetValue("UnitName", "");
            gcInfo.Xmmc = this.projectData.gGcList[0].Mc;
            returnData.GcInfo.Add(gcInfo);
            List<GcZgjclRecord> returnSub = new List<GcZgjclRecord>();
            returnSub = property.dwgc_data.gGchz.gDicZgjcl.Where(PredicateCache.Instance.IsSb).ToList();
            returnData.Data = returnSub;
            return returnData;
        }

        /// <summary>
        /// Rows are the cost items of the unit's gZhys.gDicFbfx for which IsLittleQdZd holds.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ListAndMeasureReport<CostItem3> BuildGcFbfxReport(ZaoJia_Property property, string templet)
        {
            ListAndMeasureReport<CostItem3> returnData = new ListAndMeasureReport<CostItem3>();
            RptGcInfo gcInfo = new RptGcInfo();
            gcInfo.Dwgcmc = property.GetValue("UnitName", "");
            gcInfo.Xmmc = this.projectData.gGcList[0].Mc;
            returnData.GcInfo.Add(gcInfo);
            List<CostItem3> returnSub = new List<CostItem3>();
            returnSub = property.dwgc_data.gZhys.gDicFbfx.Where(PredicateCache.Instance.IsLittleQdZd).ToList();
            returnData.Data = returnSub;
            return returnData;
        }

        /// <summary>
        /// Produces one row per project entry matching IsPropertyLbThree, numbered in list order.
        /// The header carries only the project name, with no unit name.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ListAndMeasureReport<CostItem3> BuildGcItemsReport(ZaoJia_Property property)
        {
            ListAndMeasureReport<CostItem3> returnData = new ListAndMeasureReport<CostItem3>();
            RptGcInfo gcInfo = new RptGcInfo();
            gcInfo.Xmmc = this.projectData.gGcList[0].Mc;
            returnData.GcInfo.Add(gcInfo);
            List<CostItem3> returnSub = new List<CostItem3>();
            List<ZaoJia_Property> gcLvlList = this.projectData.gGcList.Where(PredicateCache.Instance.IsPropertyLbThree).ToList();
            int xh = 1;
            foreach (ZaoJia_Property dGc in gcLvlList)
            {
                // Unit data is loaded on demand before the row is added. If loading fails, a
                // message is shown and null is returned, discarding rows already built, so callers
                // must handle a null result.
                if (dGc.dwgc_data == null)
                {
                    if (!GcOpenSave.DeserializeDWGC(dGc, false, false, true))
                    {
                        ShowMessage("没有内容，查不到数据", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
                        return null;
                    }
                }
                var item = new CostItem3();
                // The post-increment numbers the rows "1", "2", "3" and so on.
                item.Xh = (xh++).ToString();
                item.Mc = dGc.Mc;
                // The total comes from the list entry's own Zzj, not from the loaded unit data.
                item.Zhhj = dGc.Zzj;
                item.Bz = "";
                returnSub.Add(item);
            }
            returnData.Data = returnSub;
            return returnData;
        }

        /// <summary>
        /// Row order is the first item matching IsXmlbMatchB followed by its Children, then every
        /// item matching HasOtherXmlb. The rows are then copied and renumbered.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private ListAndMeasureReport<CostItem3> BuildGcChildItemsReport(ZaoJia_Property property, string templet)
        {
            ListAndMeasureReport<CostItem3> returnData = new ListAndMeasureReport<CostItem3>();
            RptGcInfo gcInfo = new RptGcInfo();
            gcInfo.Dwgcmc = property.GetValue("UnitName", "");
            gcInfo.Xmmc = this.projectData.gGcList[0].Mc;
            returnData.GcInfo.Add(gcInfo);
            List<CostItem3> returnSub = new List<CostItem3>();

            var spa = property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(PredicateCache.Instance.IsXmlbMatchB);
            if (spa != null)
            {
                returnSub.Add(spa); returnSub.AddRange(spa.Children);
            }
            else
            {
                ShowMessage("没有内容，查不到数据", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None);
            }
            // Each of these lookups only decides whether to show the no-data message, and the
            // items they find are not added to the rows. A single call can therefore show up to
            // six messages.
            spa = property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(PredicateCache.Instance.IsXmlbMatchC);
            if (spa == null) { ShowMessage("没有内容，查不到数据", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None); }
            spa = property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(PredicateCache.Instance.IsXmlbMatchD);
            if (spa == null) { ShowMessage("没有内容，查不到数据", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None); }
            spa = property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(PredicateCache.Instance.IsXmlbMatchE);
            if (spa == null) { ShowMessage("没有内容，查不到数据", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None); }
            spa = property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(PredicateCache.Instance.IsXmlbMatchF);
            if (spa == null) { ShowMessage("没有内容，查不到数据", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None); }
            spa = property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(PredicateCache.Instance.IsXmlbMatchG);
            if (spa == null) { ShowMessage("没有内容，查不到数据", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk, MessageBoxResult.None); }
            returnSub.AddRange(property.dwgc_data.gZhys.gDicFbfx.Where(PredicateCache.Instance.HasOtherXmlb));

            // The rows are copied into new CostItem3 objects, so renumbering, blanking Bh and
            // zeroing amounts leave the source items untouched.
            List<CostItem3> returnSub2 = new List<CostItem3>();
            int xh2 = 1;
            foreach (CostItem3 item in returnSub)
            {
                var item1 = new CostItem3();
                item1.Xh = xh2.ToString();
                item1.Bh = item.Bh;
                item1.Mc = item.Mc;
                item1.Yssl = item.Yssl;
                item1.Zhdj = item.Zhdj;
                item1.Zhhj = item.Zhhj;
                // Rows with a non-empty Xmlb show no code.
                if (!string.IsNullOrEmpty(item.Xmlb))
                {
                    item1.Bh = "";
                }
                returnSub2.Add(item1);
                xh2++;
            }
            // Only Zhhj is cleared. For example, a row with Yssl 4, Zhdj 12.5 and Zhhj 50 still
            // shows 4 and 12.5 but a total of 0.
            if (ZeroAmounts)
            {
                foreach (CostItem3 item in returnSub2)
                {
                    item.Zhhj = 0m;
                }
            }

            returnData.Data = returnSub2;
            return returnData;
        }

    }
}
