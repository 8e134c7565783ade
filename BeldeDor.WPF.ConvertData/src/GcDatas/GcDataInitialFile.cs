/*
 * Prepares loaded project data for editing and builds safety-measure item lists from an XML file.
 * The public GcDt entry points run InitialGc on each eligible unit entry (Lb 3 with dwgc_data
 * present). InitialGc derives Ysid, gives every item in many collections a key from the static
 * Dwgc_Data.iKey counter, and rebuilds parent/child links, with InitialGcZhys doing the last pass.
 * The entry points then attach an UndoRedo to each eligible entry. InitialAqwmCs fills gDicAqwmCs
 * from Zhydfj.xml, and SortAqwm links those entries beneath a placeholder root.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Xml;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.WPF.ConvertData.GcDatas
{
    /// <summary>
    /// 工程初始化
    /// </summary>
    public class GcDataInitialFile
    {
        /// <summary>
        /// Qfid values that GetJzOrAzZhys uses to split a list: intlx 1 keeps items outside this
        /// set, and any other intlx keeps items inside it.
        /// </summary>
        private static List<int> AzQfids = (new int[] { 219, 222, 231 }).ToList();

        /// <summary>
        /// 所有工程服务初始化
        /// </summary>
        /// <param name="project"></param>
        /// <param name="isInit"></param>
        private static void InitialAllGc(XmProject_Data project, bool isInit = true)
        {
            foreach (ZaoJia_Property z in project.gGcList)
            {
                // Only entries with Lb 3 that carry dwgc_data are initialized; InitialGc applies
                // the same test again, so calling it directly on other entries does nothing.
                if ((z.Lb != 3) || (z.dwgc_data == null))
                {
                    continue;
                }
                InitialGc(z, isInit);
            }
        }

        /// <summary>
        /// 工程初始化
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="isInit"></param>
        private static void InitialGc(ZaoJia_Property dwgc, bool isInit = true)
        {
            ZaoJia_Property property = dwgc;
            if ((property.Lb != 3) || (property.dwgc_data == null))
            {
                return;
            }
            // zhysList is a lazy query, so each later enumeration reads the three collections
            // again as they stand at that moment.
            var zhysList = (property.dwgc_data.gZhys.gDicFbfx.Union(property.dwgc_data.gZhys.gDicZjCsxm)).Union(property.dwgc_data.gZhys.gDicDjCsxm);
            // Ysid is the largest Ysid across the three item lists, made positive, or 0 when the
            // lists are empty. Union also drops duplicate references before the max.
            property.dwgc_data.Ysid = Math.Abs(zhysList.Select(n => n.Ysid).DefaultIfEmpty().Max());
            property.IsInit = isInit;
            // iKey is static and shared by every unit and every call, so keys continue across
            // units instead of restarting; a zero counter starts at 2.
            if (Dwgc_Data.iKey == 0)
            {
                Dwgc_Data.iKey = 2;
            }

            // Keys are handed out in the order of these loops; for example, three Jjcx items get
            // 2, 3 and 4, and the first Fbfx item then gets 5.
            foreach (ZaoJia_GC_Jjcx z in property.dwgc_data.gJjcx.gJjcx)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            // Covers the Fbfx, ZjCsxm and DjCsxm items through the union; Dezc items are numbered
            // separately in the next loop.
            foreach (ZaoJia_GC_Zhys z in zhysList)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            foreach (var z in property.dwgc_data.gZhys.gDicDezc)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            //单位汇总
            foreach (ZaoJia_GC_Dwhz z in property.dwgc_data.gGchz.gDicDwhz)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            foreach (ZaoJia_GC_Jrg z in property.dwgc_data.gQtxm.gDicJrg)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            foreach (ZaoJia_GC_JrgFl z in property.dwgc_data.gQtxm.gDicJrgFl)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            foreach (ZaoJia_GC_Qtxm z in property.dwgc_data.gQtxm.gDicQtxm)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            foreach (ZaoJia_GC_Spxcqz z in property.dwgc_data.gQtxm.gDicSpxcqz)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            foreach (ZaoJia_GC_Tsxmzg z in property.dwgc_data.gQtxm.gDicTsxmzg)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            foreach (ZaoJia_GC_Zcbfwf z in property.dwgc_data.gQtxm.gDicZcbfwf)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            foreach (ZaoJia_GC_Zlje z in property.dwgc_data.gQtxm.gDicZlje)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            foreach (ZaoJia_GC_Zygczg z in property.dwgc_data.gQtxm.gDicZygczg)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            foreach (ZaoJia_GC_Zgjclb z in property.dwgc_data.gGchz.gDicZgjcl)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            foreach (ZaoJia_GC_Jgclb z in property.dwgc_data.gGchz.gDicJgcl)
            {
                z.Key = Dwgc_Data.iKey++;
            }
            foreach (ZaoJia_GC_Cetzb z in property.dwgc_data.gGchz.gCetzb)
            {
                z.Key = Dwgc_Data.iKey++;
            }

            //处理父子级关系
            GcDataArrange.ChuliParentAndChildrenZhys(property);
            // ToList passes a copy, so gDicAqwmCs keeps its membership and order, and the
            // placeholder SortAqwm adds never enters it; only the items' Parent and Children links
            // change.
            SortAqwm(property.dwgc_data.gZhys.gDicAqwmCs.ToList());

            // Runs after keys and the Zhys parent/child links are in place.
            InitialGcZhys(property);
            //是否执行人材机显示计算
            if (Boolean.Parse(property.GetValue("CssjDatas", "IsCal")))
            {
                // Boolean.Parse accepts only true or false, ignoring case, and throws on any other
                // stored value, including null. The data flag is raised once per true setting, and
                // the setting is then written back as False.
                property.dwgc_data.gDicIsCal = true;
                //执行完成后设置为失败，为了保险，以免执行失败，下次 也不会执行
                property.SetValue("CssjDatas", "IsCal", false.ToString());
            }
        }

        /// <summary>
        /// 初始化工程下项目的数据
        /// </summary>
        /// <param name="dwgc"></param>
        private static void InitialGcZhys(ZaoJia_Property dwgc)
        {
            //清单
            IEnumerable<ZaoJia_GC_Zhys> zhysList = (dwgc.dwgc_data.gZhys.gDicFbfx.Union(dwgc.dwgc_data.gZhys.gDicZjCsxm)).Union(dwgc.dwgc_data.gZhys.gDicDjCsxm);
            // Each ToList captures the three collections at call time, so the second one below
            // reflects any changes this call made.
            GcDataArrange.InitialDezcParentAndChildren(dwgc, zhysList.ToList());
            //在做修改修改分部分项相关数据
            GcDataArrange.ChuliFbfxData(dwgc, zhysList.ToList());
            // Only Fbfx items get their ListGclJss links reset; the ZjCsxm and DjCsxm items are
            // left as they are.
            foreach (ZaoJia_GC_Zhys z in dwgc.dwgc_data.gZhys.gDicFbfx)
            {
                GcDataArrange.ResetChildAndParent(z.ListGclJss);
            }
        }

        /// <summary>
        /// 初始化工程服务
        /// </summary>
        /// <param name="xmproject"></param>
        /// <param name="isInit"></param>
        public static void GcDtInitialFile(XmProject_Data xmproject, bool isInit = true)
        {
            // UndoRedo objects are created only after every unit has been initialized, and
            // g_IsChange is cleared after the key and link updates.
            InitialAllGc(xmproject, isInit);
            foreach (ZaoJia_Property z in xmproject.gGcList)
            {
                if ((z.Lb != 3) || (z.dwgc_data == null))
                {
                    continue;
                }
                z.ur = new ZaoJia.Models.UndoRedos.UndoRedo(z);
            }
            xmproject.g_IsChange = false;
        }

        /// <summary>
        /// 初始化工程
        /// </summary>
        /// <param name="xmproject"></param>
        /// <param name="dwdata"></param>
        /// <param name="isInit"></param>
        public static void GcDtInitialFile(XmProject_Data xmproject, ZaoJia_Property dwdata, bool isInit = true)
        {
            // Ineligible entries pass through InitialGc unchanged and get no UndoRedo; xmproject
            // is not used here.
            InitialGc(dwdata, isInit);
            if ((dwdata.Lb == 3) && (dwdata.dwgc_data != null))
            {
                dwdata.ur = new ZaoJia.Models.UndoRedos.UndoRedo(dwdata);
            }
        }

        /// <summary>
        /// 初始化工程
        /// </summary>
        /// <param name="dwdata"></param>
        /// <param name="isInit"></param>
        public static void GcDtInitial(ZaoJia_Property dwdata, bool isInit = true)
        {
            // Does the same work as the three-argument overload, without a project argument.
            InitialGc(dwdata, isInit);
            if ((dwdata.Lb == 3) && (dwdata.dwgc_data != null))
            {
                dwdata.ur = new ZaoJia.Models.UndoRedos.UndoRedo(dwdata);
            }
        }

        /// <summary>
        /// 备份最初工程数据-存储到数据
        /// </summary>
        /// <param name="dwdata"></param>
        public static void GcPropertyBf(ZaoJia_Property dwdata)
        {
            // Keeps a Clone(false) copy of the entry in zjbf, replacing any earlier one.
            dwdata.zjbf = dwdata.Clone(false);
        }

        /// <summary>
        /// 是否是建筑类型
        /// </summary>
        /// <param name="intlx"></param>
        /// <returns></returns>
        public static List<ZaoJia_GC_Zhys> GetJzOrAzZhys(List<ZaoJia_GC_Zhys> zhyslist, int intlx)
        {
            List<ZaoJia_GC_Zhys> result;
            // Example: an item with Qfid 222 is left out when intlx is 1 and included when intlx
            // is 2.
            if (intlx == 1)
            {
                result = zhyslist.Where(b => !AzQfids.Contains(b.Qfid)).ToList();
            }
            else
            {
                result = zhyslist.Where(b => AzQfids.Contains(b.Qfid)).ToList();
            }
            return result;
        }

        /// <summary>
        /// 初始化安全文明措施
        /// </summary>
        public static void InitialAqwmCs(ZaoJia_Property dwgc)
        {
            // Creates the collection when it is missing and always empties it, so each call
            // rebuilds it from the XML file.
            if (dwgc.dwgc_data.gZhys.gDicAqwmCs == null)
            {
                dwgc.dwgc_data.gZhys.gDicAqwmCs = new ObservableCollection<ZaoJia_GC_Zhys>();
            }
            dwgc.dwgc_data.gZhys.gDicAqwmCs.Clear();

            string filePath = Path.Combine(DirHelper.DataDir, "Zhydfj.xml");
            XmlHelper xmlHelper = new XmlHelper(filePath, false);
            // When the file has no Root element, the collection is left empty.
            XmlElement root = xmlHelper.GetNode("Root") as XmlElement;
            if (root != null)
            {
                foreach (XmlNode z in root.ChildNodes)
                {
                    // Only children of Root named guifan are read; all other nodes are skipped.
                    if (z.Name.Equals("guifan") == false)
                    {
                        continue;
                    }
                    XmlElement guifan = z as XmlElement;
                    // Each guifan becomes a level-1 entry (Fbcch 1) and is followed directly by
                    // its child elements at level 2, so the flat list keeps each parent ahead of
                    // its children.
                    if (guifan != null)
                    {
                        ZaoJia_GC_Zhys parentZhys = new ZaoJia_GC_Zhys();

                        parentZhys.Bh = guifan.GetAttribute("Bh");
                        parentZhys.Zhmc = guifan.GetAttribute("ZHMC");
                        parentZhys.Bz = guifan.GetAttribute("Bz");
                        parentZhys.Fbcch = 1;

                        dwgc.dwgc_data.gZhys.gDicAqwmCs.Add(parentZhys);
                    }
                    foreach (XmlNode y in z.ChildNodes)
                    {
                        // Non-element children such as text or comments are skipped. A missing Bh,
                        // ZHMC or Bz attribute gives an empty string.
                        XmlElement child = y as XmlElement;
                        if (child != null)
                        {
                            ZaoJia_GC_Zhys childZhys = new ZaoJia_GC_Zhys();
                            childZhys.Bh = child.GetAttribute("Bh");
                            childZhys.Zhmc = child.GetAttribute("ZHMC");
                            childZhys.Bz = child.GetAttribute("Bz");
                            childZhys.Fbcch = 2;

                            dwgc.dwgc_data.gZhys.gDicAqwmCs.Add(childZhys);
                        }
                    }
                }
            }
            xmlHelper = null;
        }

        /// <summary>
        /// 对循环找到的安全文明措施进行重新排序和处理
        /// </summary>
        /// <param name="listselzhys"></param>
        public static void SortAqwm(List<ZaoJia_GC_Zhys> listselzhys)
        {
            // Placeholder entries (Fbcch -1) left from an earlier call are removed first, so
            // repeated calls do not pile them up; the filtered list is local.
            listselzhys = listselzhys.Where(c => c.Fbcch != -1).ToList();

            var ze = new ZaoJia_GC_Zhys();
            ze.Fbcch = -1;
            // A new placeholder at index 0 gives every entry a root above it while the links are
            // rebuilt.
            listselzhys.Insert(0, ze);

            //重置父子级关系
            foreach (var z in listselzhys)
            {
                // All old links are cleared so the rebuild starts from nothing and no stale parent
                // or child remains.
                z.Parent = null;
                z.Children.Clear();
            }
            Dwgc_Data.ResetChildAndParent<ZaoJia_GC_Zhys>(0, listselzhys);

            // After the rebuild, level-1 entries are given no parent, so they act as roots
            // whatever link the rebuild set.
            foreach (ZaoJia_GC_Zhys z in listselzhys.Where(c => c.Fbcch == 1))
            {
                z.Parent = null;
            }
        }
    }
}
