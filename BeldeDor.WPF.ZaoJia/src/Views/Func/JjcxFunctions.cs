/*
 * Creates and deletes entries in the active unit project's gDicQfbl for one CheckedList's Qfid.
 * AddQfbl clones the template rows (Qfid <= 0) and tags the clones with that Qfid, while
 * DeleteQfbl removes every row carrying it. Both then publish "refreshfp" on the aggregator keyed
 * by strTmpDWGuid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using Caliburn.Micro;

namespace BeldeDor.WPF.ZaoJia.Views.Func
{
    public class JjcxFunctions
    {
        public void AddQfbl(CheckedList JjcxCurrent)
        {
            //复制一份分摊比例模板
            List<ZaoJia_GC_Qfblb> qfbllist = EntityHelper.DeepCopyObjectWithSerializable<List<ZaoJia_GC_Qfblb>>(GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gGchz.gDicQfbl.Values
                .Where(h => h.IsShow && h.IsAdd && h.Qfid <= 0)
                .ToList());
            foreach (ZaoJia_GC_Qfblb bll in qfbllist)
            {
                bll.Qfid = JjcxCurrent.Qfid;
                // Suffixing FyBh and FyMc keeps each clone distinct from its template; e.g. FyBh
                // "A" with Qfid 3 becomes "A-3".
                bll.FyBh = bll.FyBh + "-" + JjcxCurrent.Qfid;
                bll.FyMc = bll.FyMc + "-" + JjcxCurrent.Mc;
                bll.Blsz = 0;
                // The key is the suffixed FyMc, but DeleteQfbl finds these rows by Qfid, not by
                // key.
                GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gGchz.gDicQfbl.Add(bll.FyMc, bll);
            }
            IoC.Get<IEventAggregator>(GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.strTmpDWGuid).Publish("refreshfp");
        }
        public void DeleteQfbl(CheckedList JjcxCurrent)
        {
            // ToList takes a snapshot so removing keys does not change the sequence being
            // enumerated.
            var list = GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gGchz.gDicQfbl
                .Where(s => s.Value.Qfid == JjcxCurrent.Qfid).ToList();
            foreach (var item in list)
            {
                GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gGchz.gDicQfbl.Remove(item.Key);
            }
            IoC.Get<IEventAggregator>(GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.strTmpDWGuid).Publish("refreshfp");
        }

    }
}
