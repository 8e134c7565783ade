/*
 * Prepares unit projects (items whose Lb is 3 and that carry dwgc_data) after loading, either for
 * a whole project or for one item. For each one it restores the Ysid counter, gives every record
 * collection fresh sequential Key values from the static Dwgc_Data.iKey counter, and rebuilds
 * parent and child links. The public entry points run RecalculateDwdata first and create the
 * UndoRedo only afterwards. Because iKey is static and only increases here, keys keep growing
 * across unit projects and across calls. GcPropertyBf separately stores a clone of the property
 * object in zjbf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.Win.ZaoJiaSJ.Models;
using BeldeDor.Win.ZaoJiaSJ.Models.UndoRedos;
using BeldeDor.Win.ZaoJiaSJ.Models.GcDatas;

namespace BeldeDor.Win.ConvertData.GcDatas
{
    public class GcDataInitialFile
    {
        /// <summary>
        ///     重新计算项目中所有单位工程数据
        /// </summary>
        /// <param name="xmproject"></param>
        /// <param name="isInit"></param>
        private static void RecalculateXmproject(XmProject_Data xmproject, bool isInit = true)
        {
            // Items with a different Lb or without dwgc_data are skipped; RecalculateDwdata
            // repeats this check itself.
            foreach (ZaoJia_Property item in xmproject.gGcList)
            {
                if (item.Lb == 3 && item.dwgc_data != null)
                {
                    RecalculateDwdata(item, isInit);
                }
            }
        }

        /// <summary>
        ///     获取初始来源（以工程为准，其他调用此函数）
        /// </summary>
        /// <param name="xmproject"></param>
        /// <param name="isInit"></param>
        public static void GcDtInitialFile(XmProject_Data xmproject, bool isInit = true)
        {
            // Every unit project is recalculated before any UndoRedo is created, so each UndoRedo
            // is built from an item whose keys and links are already reset. Clearing g_IsChange
            // last marks the freshly prepared project as unchanged.
            RecalculateXmproject(xmproject, isInit);
            foreach (ZaoJia_Property item in xmproject.gGcList)
            {
                if (item.Lb == 3 && item.dwgc_data != null)
                {
                    item.ur = new UndoRedo(item);
                }
            }
            xmproject.g_IsChange = false;
        }

        /// <summary>
        ///     获取初始来源（以工程为准，其他调用此函数）
        /// </summary>
        /// <param name="xmproject"></param>
        /// <param name="isInit"></param>
        /// <param name="dwdata"></param>
        public static void GcDtInitialFile(XmProject_Data xmproject, ZaoJia_Property dwdata, bool isInit = true)
        {
            // Handles a single unit project; unlike the project-wide overload, g_IsChange is left
            // untouched.
            RecalculateDwdata(dwdata, isInit);
            if (dwdata.Lb == 3 && dwdata.dwgc_data != null)
            {
                dwdata.ur = new UndoRedo(dwdata);
            }
        }

        /// <summary>
        ///     获取初始来源
        /// </summary>
        /// <param name="dwdata"></param>
        /// <param name="isInit">是否还需初始化</param>
        public static void GcDtInitial(ZaoJia_Property dwdata, bool isInit = true)
        {
            // Same steps as the single-item GcDtInitialFile overload, without a project argument.
            RecalculateDwdata(dwdata, isInit);
            if (dwdata.Lb == 3 && dwdata.dwgc_data != null)
            {
                dwdata.ur = new UndoRedo(dwdata);
            }
        }

        /// <summary>
        /// 重新计算單位工程數據（内部方法）
        /// </summary>
        /// <param name="dwdata"></param>
        /// <param name="isInit">是否還需初始化</param>
        private static void RecalculateDwdata(ZaoJia_Property dwdata, bool isInit = true)
        {
            if (dwdata.Lb == 3 && dwdata.dwgc_data != null)
            {
                // zhyss is lazy: each enumeration below re-runs the unions over the three
                // collections. Union yields items equal under their default equality only once, so
                // such an item gets a single Key. Example: Ysid values 3, 9 and 5 give Ysid 9.
                IEnumerable<GcZhysRecord> zhyss =
                    dwdata.dwgc_data.gZhys.gDicFbfx
                        .Union(dwdata.dwgc_data.gZhys.gDicZjCsxm)
                        .Union(dwdata.dwgc_data.gZhys.gDicDjCsxm);

                // When all three record collections are empty, the default value is used, so a
                // unit project with no records can still be prepared. Abs makes the
                // restored item number non-negative even when the largest stored Ysid is negative.
                dwdata.dwgc_data.Ysid = Math.Abs(zhyss.Select(h => h.Ysid).DefaultIfEmpty().Max());
                dwdata.IsInit = isInit;
                // Zero counts as an unset counter, so numbering starts at 2; otherwise it
                // continues from where earlier calls stopped. Example: from 0, three Jjcx items
                // get keys 2, 3 and 4, and the next collection starts at 5.
                if (Dwgc_Data.iKey == 0)
                {
                    Dwgc_Data.iKey = 2;
                }
                foreach (ZaoJia_GC_Jjcx item in dwdata.dwgc_data.gJjcx.gJjcx)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (GcZhysRecord item in zhyss)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (GcDezcRecord item in dwdata.dwgc_data.gZhys.gDicDezc)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Dwhz item in dwdata.dwgc_data.gGchz.gDicDwhz)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Jrg item in dwdata.dwgc_data.gQtxm.gDicJrg)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_JrgFl item in dwdata.dwgc_data.gQtxm.gDicJrgFl)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Qtxm item in dwdata.dwgc_data.gQtxm.gDicQtxm)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Spxcqz item in dwdata.dwgc_data.gQtxm.gDicSpxcqz)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Tsxmzg item in dwdata.dwgc_data.gQtxm.gDicTsxmzg)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Zcbfwf item in dwdata.dwgc_data.gQtxm.gDicZcbfwf)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Zlje item in dwdata.dwgc_data.gQtxm.gDicZlje)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Zygczg item in dwdata.dwgc_data.gQtxm.gDicZygczg)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Zgjclb item in dwdata.dwgc_data.gGchz.gDicZgjcl)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Jgclb item in dwdata.dwgc_data.gGchz.gDicJgcl)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                foreach (ZaoJia_GC_Cetzb item in dwdata.dwgc_data.gGchz.gCetzb)
                {
                    item.Key = Dwgc_Data.iKey++;
                }
                #region 设置子级和父级（改变数据结构之后重新设置结构）

                // Parent and child arrangement runs only after every key has been assigned in this
                // call.
                GcDataArrange.ChuliParentAndChildrenZhys(dwdata);
                InitialDezcAndFbfx(dwdata);
                #endregion
                // bool.Parse accepts only True or False, in any case and with surrounding spaces
                // ignored, and throws on anything else, including null. When the flag is true,
                // gDicIsCal is set and the stored flag is written back as false, so the next run
                // does not set it again from the same flag.
                if (bool.Parse(dwdata.GetValue("D2001、价格、初始化、软件自查", "D2001、价格、初始化、软件自查、是否计算完成")))
                {
                    dwdata.dwgc_data.gDicIsCal = true;
                    dwdata.SetValue("D2001、价格、初始化、软件自查", "D2001、价格、初始化、软件自查、是否计算完成", "false");
                }
            }
        }

        /// <summary>
        /// 初始化底层组成物和分部分项
        /// </summary>
        /// <param name="dwdata"></param>
        private static void InitialDezcAndFbfx(ZaoJia_Property dwdata)
        {
            // Same three-collection union as in RecalculateDwdata, rebuilt here because that local
            // is not passed in.
            IEnumerable<GcZhysRecord> union =
                dwdata.dwgc_data.gZhys.gDicFbfx
                    .Union(dwdata.dwgc_data.gZhys.gDicZjCsxm)
                    .Union(dwdata.dwgc_data.gZhys.gDicDjCsxm);

            // Each call gets its own list built from a fresh enumeration of the union.
            GcDataArrange.InitialDezcParentAndChildren(dwdata, union.ToList());
            GcDataArrange.ChuliFbfxData(dwdata, union.ToList());

            // Only the Fbfx records have their ListGclJss reset; the two Csxm collections are not
            // walked here.
            foreach (var item in dwdata.dwgc_data.gZhys.gDicFbfx)
            {
                GcDataArrange.ResetChildAndParent(item.ListGclJss);
            }
        }

        /// <summary>
        ///     获取初始属性方案
        /// </summary>
        /// <param name="dwdata"></param>
        public static void GcPropertyBf(ZaoJia_Property dwdata)
        {
            // Overwrites any earlier zjbf with a new clone taken from the current state of dwdata.
            dwdata.zjbf = dwdata.Clone(false);
        }
    }
}
