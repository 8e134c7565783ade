/*
 * Cleans up a project's cost data and then recalculates it. It wraps the property in a CostScope,
 * passes qualifying Dezc items to the scope for removal, builds an exclusion list of ysid values,
 * and passes the remaining non-excluded Dezc items to duplicate removal. Any exception becomes its
 * message string.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    /// <summary>
    /// 数据计算统一入口
    /// </summary>
    public partial class CostCalculator : ICalculate
    {
        public string Calculate(ZaoJia_Property dwgc)
        {
            var scope = new CostScope();
            scope.Property = dwgc;
            try
            {
                var filter = new ExcludedDezcYsidFilter();
                // Union is deferred and drops duplicates, so this is only enumerated when Listysid
                // is built, after the first removals.
                var listZhys = scope.Property.dwgc_data.gZhys.gDicFbfx
                               .Union(scope.Property.dwgc_data.gZhys.gDicZjCsxm)
                               .Union(scope.Property.dwgc_data.gZhys.gDicDjCsxm);
                // ToList takes a snapshot, so RemoveDezc runs over a fixed list rather than a live
                // query.
                List<CostItem> listDezc = scope.Property.dwgc_data.gZhys.gDicDezc
                                          .Where(DelegateCache.Instance.HasDeParentFbcch).ToList();

                listDezc.ForEach(scope.RemoveDezc);

                // The distinct ysid values of the three collections form the list that
                // IsNotExcluded consults below.
                filter.Listysid = listZhys.Select(DelegateCache.Instance.PassThroughZhys)
                                          .Select(DelegateCache.Instance.GetZhysYsid)
                                          .Distinct().ToList();

                // This is queried again so the result reflects the state after the first removals.
                listDezc = scope.Property.dwgc_data.gZhys.gDicDezc
                           .Where(filter.IsNotExcluded).ToList();
                listDezc.ForEach(scope.RemoveDezcDuplicate);

                RecalculateGcData(scope.Property);
                // An empty string means success, while the catch returns the exception's message
                // instead.
                return "";
            }
            catch (Exception es)
            {
                return es.Message;
            }
        }
    }
}
