/*
 * Gathers the gDicRcjHz records of one ZaoJia_Property into a new list: records that pass
 * HasNonZeroSl come first, then records joined to gDicDezc entries that pass IsSlZeroInPair.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Beldedor.Lock;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;
 

namespace BeldeDor.WPF.ZaoJia.GcDatas
{
    public partial  class CostCalculator : ICalculate
    {

        #region  再次处理人材机库
        List<RcjRecord> CollectRcjHzItems(ZaoJia_Property a)
        {
            List<RcjRecord> list = new List<RcjRecord>();
            list.AddRange(a.dwgc_data.gGchz.gDicRcjHz.Where(DelegateCache.Instance.HasNonZeroSl));
            // The join runs only when some record passes IsSlZeroAlt. Otherwise the result holds
            // just the first group.
            if (a.dwgc_data.gGchz.gDicRcjHz.Any(DelegateCache.Instance.IsSlZeroAlt))
            {
                List<Holder<RcjRecord>> matched = a.dwgc_data.gGchz.gDicRcjHz
                    .Join(a.dwgc_data.gZhys.gDicDezc,
                          DelegateCache.Instance.ProjectRcjValuesAlt,
                          DelegateCache.Instance.ProjectDezcValues,
                          DelegateCache.Instance.PairRcjDezcAlt)
                    .Where(DelegateCache.Instance.IsSlZeroInPair)
                    .Select(DelegateCache.Instance.WrapRcjHzSelector)
                    .ToList();
                // A record that matches several gDicDezc entries is appended once per match, so it
                // can appear more than once.
                list.AddRange(matched.Select(DelegateCache.Instance.UnwrapRcjHz));
            }
            return list;
        }
        #endregion

    }
}
