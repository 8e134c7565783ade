/*
 * Translates a Qfid into the Mc of the matching gJjcxList entry, and back, using the
 * ZaoJia_Property given to the constructor.
 */
using System;
using System.Linq;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia.Views.Qdxm
{
    public class QfidConvert
    {
        ZaoJia_Property TheZjProperty;
        public QfidConvert(ZaoJia_Property _dwgc)
        {
            #region
            TheZjProperty = null;
            TheZjProperty = _dwgc;
            #endregion
        }

        public object Convert(object value)
        {
            // value must be a boxed int or the cast throws; the first entry with that Qfid wins,
            // and no match or Qfid ≤ 0 gives "".
            ZaoJiaDb.Models.ZaoJia_GC_JjcxList gJjcx = TheZjProperty.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(o => o.Qfid == (int)value);
            if (gJjcx == null || gJjcx.Qfid <= 0)
            {
                return "";
            }
            else
                return gJjcx.Mc;
        }

        public object ConvertBack(object value)
        {
            // No match by Mc, or a non-positive Qfid, yields 0, so 0 means unresolved.
            ZaoJiaDb.Models.ZaoJia_GC_JjcxList gJjcx = TheZjProperty.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(o => o.Mc == (string)value);
            if (gJjcx == null || gJjcx.Qfid <= 0)
            {
                return 0;
            }
            else
                return gJjcx.Qfid;
        }
    }
}
