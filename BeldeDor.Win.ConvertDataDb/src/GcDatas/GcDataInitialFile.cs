/*
 * Prepares loaded unit-project data: for each property whose Lb is 3 and whose dwgc_data is
 * present, it resets the data's Ysid from the largest Ysid in its three Zhys collections and sets
 * the IsInit flag. It then gives every row in a fixed series of collections a Key taken from the
 * static counter Dwgc_Data.iKey, and finally hands the property to GcDataArrange to link parent
 * and child rows. Because the counter is static and only moves forward here, keys keep rising
 * across collections, properties and calls. Callers can start from a whole project, which also
 * clears its change flag, or from one property; GcPropertyBf separately stores a clone of a
 * property.
 */
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Models.GcDatas;
using System.Linq;

namespace BeldeDor.Win.ConvertDataDb.GcDatas
{
    /// <summary>
    /// Has only static methods apart from the empty constructor; all state it touches lives on the
    /// passed objects and on Dwgc_Data.iKey.
    /// </summary>
    public class GcDataInitialFile
    {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public GcDataInitialFile()
        {
        }

        /// <summary>
        /// Visits the project's gGcList in order, so keys are handed out property by property.
        /// Properties with another Lb or with null dwgc_data are left untouched.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void InitialProject(global::BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data project, bool isInit = true)
        {
            foreach (var zaoJia_Property in project.gGcList)
            {
                if (zaoJia_Property.Lb == 3 && zaoJia_Property.dwgc_data != null)
                {
                    GcDataInitialFile.InitialDwgc(zaoJia_Property, isInit);
                }
            }
        }

        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void InitialDwgc(global::BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property property, bool isInit = true)
        {
            ZaoJia_Property zaoJia_Property = property;
            // Repeats the caller's check because the single-property entry points call this
            // directly; a property that fails it is returned unchanged, without IsInit being set.
            if (zaoJia_Property.Lb == 3 && zaoJia_Property.dwgc_data != null)
            {
                // Union is lazy, so this sequence is enumerated again by the Ysid step and the
                // Zhys key loop. It also drops items that are equal under the type's default
                // equality, so such a row gets only one key.
                System.Collections.Generic.IEnumerable<ZaoJia_GC_Zhys> enumerable = zaoJia_Property.dwgc_data.gZhys.gDicFbfx.Union(zaoJia_Property.dwgc_data.gZhys.gDicZjCsxm).Union(zaoJia_Property.dwgc_data.gZhys.gDicDjCsxm);
                // DefaultIfEmpty makes Max return the type's default when all three lists are
                // empty, giving Ysid 0. Abs turns a negative maximum positive. For Ysids -7 and
                // -2, Max is -2 and Ysid becomes 2. For Ysids -5 and 3, Ysid becomes 3.
                zaoJia_Property.dwgc_data.Ysid = System.Math.Abs(enumerable.Select(delegate (ZaoJia_GC_Zhys zhys)
                {
                    return zhys.Ysid;
                }).DefaultIfEmpty().Max());
                zaoJia_Property.IsInit = isInit;
                // A counter of 0 is treated as unset and restarted at 2. For example, 0 becomes 2,
                // the first Jjcx row gets Key 2, and the counter moves to 3.
                if (Dwgc_Data.iKey == 0uL)
                {
                    Dwgc_Data.iKey = 2uL;
                }
                // The order of these loops decides which key range each collection gets: Jjcx
                // first, then Zhys, Dezc, Dwhz, and so on through Cetzb. Reordering them changes
                // every later Key.
                foreach (var zaoJia_GC_Jjcx in zaoJia_Property.dwgc_data.gJjcx.gJjcx)
                {
                    ZaoJia_GC_Jjcx item = zaoJia_GC_Jjcx;
                    // Each row takes the current counter value and the counter then advances by
                    // one, so keys within a call are consecutive and never repeat.
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_Zhys in enumerable)
                {
                    ZaoJia_GC_Zhys item = zaoJia_GC_Zhys;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_Dezc in zaoJia_Property.dwgc_data.gZhys.gDicDezc)
                {
                    ZaoJia_GC_Dezc item = zaoJia_GC_Dezc;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_Dwhz in zaoJia_Property.dwgc_data.gGchz.gDicDwhz)
                {
                    ZaoJia_GC_Dwhz item = zaoJia_GC_Dwhz;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_Jrg in zaoJia_Property.dwgc_data.gQtxm.gDicJrg)
                {
                    ZaoJia_GC_Jrg item = zaoJia_GC_Jrg;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_JrgFl in zaoJia_Property.dwgc_data.gQtxm.gDicJrgFl)
                {
                    ZaoJia_GC_JrgFl item = zaoJia_GC_JrgFl;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_Qtxm in zaoJia_Property.dwgc_data.gQtxm.gDicQtxm)
                {
                    ZaoJia_GC_Qtxm item = zaoJia_GC_Qtxm;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_Spxcqz in zaoJia_Property.dwgc_data.gQtxm.gDicSpxcqz)
                {
                    ZaoJia_GC_Spxcqz item = zaoJia_GC_Spxcqz;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_Tsxmzg in zaoJia_Property.dwgc_data.gQtxm.gDicTsxmzg)
                {
                    ZaoJia_GC_Tsxmzg item = zaoJia_GC_Tsxmzg;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_Zcbfwf in zaoJia_Property.dwgc_data.gQtxm.gDicZcbfwf)
                {
                    ZaoJia_GC_Zcbfwf item = zaoJia_GC_Zcbfwf;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_Zlje in zaoJia_Property.dwgc_data.gQtxm.gDicZlje)
                {
                    ZaoJia_GC_Zlje item = zaoJia_GC_Zlje;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_Zygczg in zaoJia_Property.dwgc_data.gQtxm.gDicZygczg)
                {
                    ZaoJia_GC_Zygczg item = zaoJia_GC_Zygczg;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_Zgjclb in zaoJia_Property.dwgc_data.gGchz.gDicZgjcl)
                {
                    ZaoJia_GC_Zgjclb item = zaoJia_GC_Zgjclb;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_Jgclb in zaoJia_Property.dwgc_data.gGchz.gDicJgcl)
                {
                    ZaoJia_GC_Jgclb item = zaoJia_GC_Jgclb;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                foreach (var zaoJia_GC_Cetzb in zaoJia_Property.dwgc_data.gGchz.gCetzb)
                {
                    ZaoJia_GC_Cetzb item = zaoJia_GC_Cetzb;
                    ulong key = Dwgc_Data.iKey;
                    Dwgc_Data.iKey = key + 1uL;
                    item.Key = key;
                }
                // Runs only after every collection has its keys, and before ArrangeZhys.
                GcDataArrange.ChuliParentAndChildrenZhys(zaoJia_Property);
                GcDataInitialFile.ArrangeZhys(zaoJia_Property);
            }
        }

        /// <summary>
        /// Rebuilds the same union of the three Zhys collections. It passes each GcDataArrange call
        /// a separate ToList copy, so neither call gets the list the other was given. It then
        /// resets child and parent links in each Fbfx row's ListGclJss.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ArrangeZhys(global::BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property property)
        {
            System.Collections.Generic.IEnumerable<ZaoJia_GC_Zhys> source = property.dwgc_data.gZhys.gDicFbfx.Union(property.dwgc_data.gZhys.gDicZjCsxm).Union(property.dwgc_data.gZhys.gDicDjCsxm);
            GcDataArrange.InitialDezcParentAndChildren(property, source.ToList<ZaoJia_GC_Zhys>());
            GcDataArrange.ChuliFbfxData(property, source.ToList<ZaoJia_GC_Zhys>());
            foreach (var zaoJia_GC_Zhys in property.dwgc_data.gZhys.gDicFbfx)
            {
                GcDataArrange.ResetChildAndParent(zaoJia_GC_Zhys.ListGclJss);
            }
        }

        /// <summary>
        /// Initializes every qualifying property, then sets g_IsChange to false, so the project
        /// reads as unchanged after initialization.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void GcDtInitialFile(global::BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data xmproject, bool isInit = true)
        {
            GcDataInitialFile.InitialProject(xmproject, isInit);
            xmproject.g_IsChange = false;
        }

        /// <summary>
        /// Initializes just the given property and leaves the project's g_IsChange as it is.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void GcDtInitialFile(global::BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data xmproject, global::BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property dwdata, bool isInit = true)
        {
            GcDataInitialFile.InitialDwgc(dwdata, isInit);
        }

        /// <summary>
        /// Same work as the overload above, without a project argument.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void GcDtInitial(global::BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property dwdata, bool isInit = true)
        {
            GcDataInitialFile.InitialDwgc(dwdata, isInit);
        }

        /// <summary>
        /// Replaces zjbf with a fresh Clone(false) of the property, overwriting any copy made
        /// before.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void GcPropertyBf(global::BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property dwdata)
        {
            dwdata.zjbf = dwdata.Clone(false);
        }
    }
}
