using System;
using System.Collections.Generic;
using System.Linq;
#if WPF
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#else
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
#endif
using System.Windows.Forms;

#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models.GcDatas
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models.GcDatas
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models.GcDatas
#else
namespace BeldeDor.WPF.ZaoJia.Models.GcDatas
#endif
{
    using DbDatas;
    using UndoRedos;
    /// <summary>
    /// 工程文档显示及计算相关操作类
    /// </summary>
    public class GcDataOperate
    {
        
        /// <summary>
        /// Removes every record of the item from the quota, template, extension, feature and
        /// work-content tables. Only the feature and work-content removals are recorded for undo.
        /// Returns false if any step throws.
        /// </summary>
        public bool ShanChuDYJL_wgcl(ZaoJia_Property dwgc, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            try
            {
                int intYsid = zhys.Ysid;
                var listDeList = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == intYsid).ToList();
                listDeList.ForEach(s => dwgc.dwgc_data.gZhys.gDicDezc.Remove(s));

                // Records whose Ysid_gl equals this item's Ysid with either sign are also removed,
                // so links stored as a negative id are cleared too.
                var listMbgj = dwgc.dwgc_data.gZhys.gDicMbGj.Where(h => h.Ysid == intYsid || Math.Abs(h.Ysid_gl) == intYsid).ToList();
                listMbgj.ForEach(s => dwgc.dwgc_data.gZhys.gDicMbGj.Remove(s));

                var listMbgjExt = dwgc.dwgc_data.gZhys.gDicMbGjExt.Where(h => h.Ysid == intYsid).ToList();
                listMbgjExt.ForEach(s => dwgc.dwgc_data.gZhys.gDicMbGjExt.Remove(s));

                var listqdtz = dwgc.dwgc_data.gZhys.gDicQdtz.Where(h => h.Ysid == intYsid).ToList();
                // The list is reversed before it is recorded for undo and removed, so both happen
                // in the reverse of collection order.
                listqdtz.Reverse();
                if (cmd != null)
                {
                    cmd.AddData(listqdtz.ToArray(), Models.UndoRedos.Operate.Del, true, NeedCal.None);
                }
                listqdtz.ForEach(s => dwgc.dwgc_data.gZhys.gDicQdtz.Remove(s));
                var listqdgznr = dwgc.dwgc_data.gZhys.gDicQdGznr.Where(h => h.Ysid == intYsid).ToList();
                listqdgznr.Reverse();
                if (cmd != null)
                {
                    cmd.AddData(listqdgznr.ToArray(), Models.UndoRedos.Operate.Del, true, NeedCal.None);
                }
                listqdgznr.ForEach(s => dwgc.dwgc_data.gZhys.gDicQdGznr.Remove(s));
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
       
        /// <summary>
        /// Same steps as ShanChuDYJL_wgcl: removes the item's records across all tables, records
        /// only feature and work-content removals for undo, and returns false on any exception.
        /// </summary>
        public bool ShanChuDYJL(ZaoJia_Property dwgc, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            try
            {
                int intYsid = zhys.Ysid;
                var listDeList = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == intYsid).ToList();
                listDeList.ForEach(s => dwgc.dwgc_data.gZhys.gDicDezc.Remove(s));

                var listMbgj = dwgc.dwgc_data.gZhys.gDicMbGj.Where(h => h.Ysid == intYsid || Math.Abs(h.Ysid_gl) == intYsid).ToList();
                listMbgj.ForEach(s => dwgc.dwgc_data.gZhys.gDicMbGj.Remove(s));

                var listMbgjExt = dwgc.dwgc_data.gZhys.gDicMbGjExt.Where(h => h.Ysid == intYsid).ToList();
                listMbgjExt.ForEach(s => dwgc.dwgc_data.gZhys.gDicMbGjExt.Remove(s));

                var listqdtz = dwgc.dwgc_data.gZhys.gDicQdtz.Where(h => h.Ysid == intYsid).ToList();
                listqdtz.Reverse();
                if (cmd != null)
                {
                    cmd.AddData(listqdtz.ToArray(), Models.UndoRedos.Operate.Del, true, NeedCal.None);
                }
                listqdtz.ForEach(s => dwgc.dwgc_data.gZhys.gDicQdtz.Remove(s));
                var listqdgznr = dwgc.dwgc_data.gZhys.gDicQdGznr.Where(h => h.Ysid == intYsid).ToList();
                listqdgznr.Reverse();
                if (cmd != null)
                {
                    cmd.AddData(listqdgznr.ToArray(), Models.UndoRedos.Operate.Del, true, NeedCal.None);
                }
                listqdgznr.ForEach(s => dwgc.dwgc_data.gZhys.gDicQdGznr.Remove(s));
            }
            catch (System.Exception)
            {
                return false;
            }
            return true;
        }
        
        public void JiaRuGJRGCLJX(XmProject_Data xmpro,ZaoJia_Property dwgc, string strDekID, string strDebh, ZaoJia_GC_Zhys zhys, decimal DblXiShu = 1, UndoRedoData cmd = null)
        {
            var resultdwgj = DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1);
            SetYgzDej(xmpro, dwgc, resultdwgj);
            foreach (ZaoJia_GC_Dezc item in resultdwgj)
            {
                item.Ysid = zhys.Ysid; 
            }
            SetJccJx(resultdwgj);
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            // This sets Ysid_Gl on every special-type row of this item, including rows that were
            // already present, not only the ones just added.
            foreach (var item in dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid && (h.SpecLB == 1 || h.SpecLB == 2 || h.SpecLB == 11 || h.SpecLB == 12|| h.SpecLB == 21 || h.SpecLB == 22|| h.SpecLB == 23)))
            { item.Ysid_Gl = item.Ysid; }
            GcDataArrange.ChuliDezc(xmpro,dwgc, zhys);
            foreach (var item in resultdwgj)
            {
                // Scaling runs after ChuliDezc, so the arrange step sees unscaled quantities.
                // Percent units, RcjLbMx 1 and 2, and child rows keep their quantity. Example: Sl
                // 3 with coefficient 2 gives 6.
                if (item.Dw != "%" && item.Dw != "％" && item.RcjLbMx != 1 && item.RcjLbMx != 2 && item.PbParent == null)
                {
                    item.Sl = item.Sl * DblXiShu;
                    item.Bzqsl = item.Sl;
                }
            }
            if (DblXiShu != 1)
            {
                // The notice is shown only when a coefficient other than 1 is used and Zybj
                // contains one of these characters.
                if (zhys.Zybj.IndexOf("安", StringComparison.Ordinal) >= 0 || zhys.Zybj.IndexOf("市", StringComparison.Ordinal) >= 0)
                {
                    MessageBox.Show(@"注意子目乘系数时，主材含量不会乘系数！如果需要主材也乘系数，请在系数后输入字符“Z”，如“11-51*2Z”。", @"提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
        }
        /// <summary>
        /// 调差的时候用，标记为特殊类型，相关安装计算不会使用
        /// </summary>
        /// <param name="resultdwgj"></param>
        private void SetJccJx(List<ZaoJia_GC_Dezc> resultdwgj)
        {
            foreach (var item in resultdwgj)
            {
                // The code and category pairs map to SpecLB values: labour 1/2, material 11/12,
                // machinery 21/22/23. Each marked row is linked to its own item through Ysid_Gl.
                if (item.RcjLb == 1 && item.Bh == "0000FE")
                {
                    item.SpecLB = 1; item.Ysid_Gl = item.Ysid;
                }
                else if (item.RcjLb == 1 && item.Bh == "0000FF")
                {
                    item.SpecLB = 2; item.Ysid_Gl = item.Ysid;
                }
                else if (item.RcjLb == 2 && item.Bh == "1000FE")
                {
                    item.SpecLB = 11; item.Ysid_Gl = item.Ysid;
                }
                else if (item.RcjLb == 2 && item.Bh == "1000FF")
                {
                    item.SpecLB = 12; item.Ysid_Gl = item.Ysid;
                }
                else if (item.RcjLb == 3 && item.RcjLbMx == 0 && item.Bh == "J000FE")
                {
                    item.SpecLB = 21; item.Ysid_Gl = item.Ysid;
                }
                else if (item.RcjLb == 3 && item.RcjLbMx == 0 && item.Bh == "J000FF")
                {
                    item.SpecLB = 22; item.Ysid_Gl = item.Ysid;
                }
                else if (item.RcjLb == 3 && item.RcjLbMx == 0 && item.Bh == "J000FG")
                {
                    item.SpecLB = 23; item.Ysid_Gl = item.Ysid;
                }
            }
        }        
        
        public void JiaRuGJRGCLJXHasZC(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, ZaoJia_GC_Zhys zhys, decimal DblXiShu = 1, UndoRedoData cmd = null)
        {
            var resultdwgj = DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1);
            SetYgzDej(xmpro, dwgc, resultdwgj);
            foreach (ZaoJia_GC_Dezc item in resultdwgj)
            {
                item.Ysid = zhys.Ysid;
            }
            SetJccJx(resultdwgj);
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            foreach (var item in dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid && (h.SpecLB == 1 || h.SpecLB == 2 || h.SpecLB == 11 || h.SpecLB == 12|| h.SpecLB == 21 || h.SpecLB == 22 || h.SpecLB == 23)))
            { item.Ysid_Gl = item.Ysid; }
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            foreach (var item in resultdwgj)
            {
                // Unlike JiaRuGJRGCLJX, rows with RcjLbMx 1 and 2 are scaled here as well.
                if (item.Dw != "%" && item.Dw != "％" && item.PbParent == null)
                {
                    item.Sl = item.Sl * DblXiShu;
                    item.Bzqsl = item.Sl;
                }
            }
        }
        
        public void JiaRuCL(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null, ZaoJia_De_RcjMx dercjmx = null)
        {
            // The new id is one past the largest RcjID in the item's ListRcj, or 1 when the list
            // is empty.
            int intMaxId = 1;
            if (zhys.ListRcj.Any())
            {
                intMaxId = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            List<ZaoJia_GC_Dezc> resultdwgj;
            ZaoJia_GC_Dezc dezc;
            //如果dercjmx没有传值那么直接插入材料排除掉
            if (dercjmx == null)
            {
                resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, intMaxId);
                SetYgzDej(xmpro, dwgc, resultdwgj);
                foreach (ZaoJia_GC_Dezc item in resultdwgj)
                {
                    // Rows that are not child parts get a quantity of 1.
                    item.Ysid = zhys.Ysid; if (!item.IsFu) item.Sl = 1;
                }
                dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            }
            else
            {
                dezc = new ZaoJia_GC_Dezc();
                dezc.RcjID = intMaxId;
                dezc.Ysid = zhys.Ysid;
                dezc.Bh = dercjmx.DekID;
                dezc.Mc = dercjmx.Mc;
                dezc.Dw = dercjmx.Dw;
                dezc.Dej = dercjmx.Dj;
                dezc.Xxj = dercjmx.Dj;
                dezc.Hsdj = dercjmx.Hsdj;
                dezc.Csdj = dercjmx.Csdj;
                dezc.Sjfl = dercjmx.Sjfl;
                dezc.Desl = 0;
                dezc.PbLb = 0;
                dezc.RcjLbMx = dercjmx.RcjLbMx;
                dezc.RcjLb = dercjmx.RcjLb;
                // A manually built row takes its fields from dercjmx, starts with a standard
                // quantity (Desl) of 0, and gets a quantity of 1 unless it is a child part.
                if (!dezc.IsFu) dezc.Sl = 1;
                dwgc.dwgc_data.gZhys.gDicDezc.Add(dezc);
            }
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }
        
        public void JiaRuJX(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            int intMaxId = 1;
            if (zhys.ListRcj.Any())
            {
                intMaxId = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, intMaxId);
            SetYgzDej(xmpro, dwgc, resultdwgj);
            foreach (ZaoJia_GC_Dezc item in resultdwgj)
            {
                item.Ysid = zhys.Ysid;
                // Only main machinery rows (RcjLbMx 0) are given a quantity of 1; their sub-parts
                // keep their queried quantities.
                if (item.RcjLbMx == 0 && !item.IsFu)
                {
                    item.Sl = 1;
                }
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }        
        
        public void JiaRuRG(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            int intMaxId = 1;
            if (zhys.ListRcj.Any())
            {
                intMaxId = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, intMaxId);
            SetYgzDej(xmpro, dwgc, resultdwgj);
            foreach (ZaoJia_GC_Dezc item in resultdwgj)
            {
                item.Ysid = zhys.Ysid;
                if (!item.IsFu) item.Sl = 1;
                // Every added row is forced into the labour category, whatever the query returned.
                item.RcjLb = 1;
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }
        
        public void JiaRuPB(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            int intMaxId = 1;
            if (zhys.ListRcj.Any())
            {
                intMaxId = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, intMaxId);
            SetYgzDej(xmpro, dwgc, resultdwgj);
            foreach (ZaoJia_GC_Dezc item in resultdwgj)
            {
                // Only the row whose code matches the requested code is set to quantity 1.
                item.Ysid = zhys.Ysid; if (item.Bh == strClbh && !item.IsFu) item.Sl = 1;
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }        
		/// <summary>
        /// 机械台班怠工时间计算时需要 排除掉人工
        /// </summary>
        public void JiaRuJX_Idle(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            int intMaxId = 1;
            if (zhys.ListRcj.Any())
            {
                intMaxId = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, intMaxId);
            SetYgzDej(xmpro, dwgc, resultdwgj);
            // Main machinery rows are kept, plus machinery sub-parts measured in workdays or named
            // as depreciation or other material cost. Everything else is dropped.
            var jxs = resultdwgj.Where(h => (h.RcjLb == 3 && h.RcjLbMx == 0) || (h.RcjLb == 3 && h.RcjLbMx != 0 && (h.Dw == "工日" || h.Mc.IndexOf("折旧费", StringComparison.Ordinal) >= 0 || h.Mc.IndexOf("其他材料费", StringComparison.Ordinal) >= 0))).ToList();
            foreach (var item in jxs)
            {
                item.Ysid = zhys.Ysid;
                if (item.RcjLbMx == 0 && !item.IsFu)
                {
                    item.Sl = 1;
                    // The idle suffix is added only to main rows, not to sub-parts.
                    item.Mc += " 停置台班费";
                }
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(jxs);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }
        
        public void JiaRuGJRGCLJX_FHZM(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, ZaoJia_GC_Zhys zhys, decimal DblXiShu = 1, UndoRedoData cmd = null)
        {
            int intMaxId = 1;
            // The next id here comes from the item's rows in gDicDezc rather than from ListRcj.
            var resultdwgj = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid);
            if (resultdwgj.Any())
            {
                intMaxId = resultdwgj.Select(h => h.RcjID).Max() + 1;
            }
            // Percent-unit rows are filtered out before anything is added.
            var listdealfter = DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, intMaxId).Where(h=>h.Dw!="%"&& h.Dw != "％").ToList();
            SetYgzDej(xmpro, dwgc, listdealfter);
            foreach (var item in listdealfter)
            {
                item.Ysid = zhys.Ysid;
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(listdealfter);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            foreach (var item in listdealfter)
            {
                if (item.Dw != "%" && item.Dw != "％"&& item.PbParent == null)
                {
                    item.Sl = item.Sl * DblXiShu;
                    // The standard quantity (Desl) is also set to the scaled value in this method.
                    item.Desl = item.Sl;
                    item.Bzqsl= item.Sl;
                }
            }
        }
       
        public void JiaRuFTRGCLJX(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            int intMaxId = 1;
            if (zhys.ListRcj.Any())
            {
                intMaxId = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, intMaxId);
            SetYgzDej(xmpro, dwgc, resultdwgj);
            foreach (ZaoJia_GC_Dezc item in resultdwgj)
            {
                item.Ysid = zhys.Ysid;
                // Rows without a parent are attached to dezc, so the whole split hangs under it.
                if (item.RcjID_pb <= 0)
                {
                    item.RcjID_pb = dezc.RcjID;
                }
                // IsPbfz marks rows that were already child parts before every row is forced to be
                // a child.
                if (item.IsFu) item.IsPbfz = true;
                item.IsFu = true;
            }
            
            // The rows are inserted directly after dezc, so the split stays next to its parent.
            dwgc.dwgc_data.gZhys.gDicDezc.InsertRange(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, resultdwgj);
            if (cmd != null)
            {
                cmd.AddData(resultdwgj.ToArray(), Models.UndoRedos.Operate.Add, true, NeedCal.None);
            }
            ChuLiFTCL(dwgc, strDekID, resultdwgj, zhys, dezc, cmd);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }
        /// <summary>
        /// 插入排班拆分，反查一下是否在材料表里面也，有，那么设置子级的数量
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="strDekID"></param>
        /// <param name="listftrcj"></param>
        /// <param name="zhys"></param>
        /// <param name="dezc"></param>
        /// <param name="cmd"></param>
        private void ChuLiFTCL(ZaoJia_Property dwgc, string strDekID, List<ZaoJia_GC_Dezc> listftrcj, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            //寻找对象机械里面的材料数量
            var qtcllist = listftrcj.Where(h => h.Bh.IndexOf("-", StringComparison.Ordinal) >= 0);
            // Only parts whose code contains "-" are matched against existing child rows.
            foreach (var item in qtcllist)
            {
                //找到匹配的
                var matchcllist = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == item.Ysid && h.RcjID_pb == item.RcjID).ToList();
                if (matchcllist.Any())
                {
                    //先缩减数量，之后再在之后删除掉
                    foreach (var item1 in matchcllist)
                    {
                        // A matched row's quantity is scaled by the split part's quantity (e.g. 2
                        // × 0.5 = 1) and re-parented to dezc before the split part is removed.
                        item1.Sl = item1.Sl * item.Sl;
                        item1.Desl = item1.Sl;
                        item1.RcjID_pb = dezc.RcjID;
                        if (item1.IsPbfz) item1.IsPbfz = false;
                    }
                    if (cmd != null)
                    {
                        cmd.AddData(item, Models.UndoRedos.Operate.Del, false, NeedCal.None);
                    }
                    dwgc.dwgc_data.gZhys.gDicDezc.Remove(item);
                }
            }
        }
       
        public bool ShanChuDYJL_GJCL(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc,UndoRedoData cmd=null)
        {
            var listdezc = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid && h.PbParent == dezc).ToList();
            // A row with no children needs no recalculation, so the method returns early.
            if (!listdezc.Any()) return true;
            if (cmd != null)
            {
                cmd.AddData(listdezc.ToArray(), Operate.Del, true, NeedCal.None);
            }
            foreach (var item in listdezc)
            {
                dwgc.dwgc_data.gZhys.gDicDezc.Remove(item);
                // The recursion removes grandchildren and deeper rows, and each level is recorded
                // for undo separately.
                ShanChuDYJL_GJCL(xmpro, dwgc, zhys, item, cmd);
            }
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            return true;
        }
        public bool ShanChuDYJL_GJJX(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            var listdezc = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid && h.PbParent == dezc).ToList();
            if (cmd != null)
            {
                cmd.AddData(listdezc.ToArray(), Operate.Del, true, NeedCal.None);
            }
            listdezc.ForEach(h => dwgc.dwgc_data.gZhys.gDicDezc.Remove(h));
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            return true;
        }
        public void  JiaRuGJJXF(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            int intMaxId = 1;
            if (zhys.ListRcj.Any())
            {
                intMaxId = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, intMaxId);
            // When the query returns nothing, the method returns before arranging or recording.
            if(!resultdwgj.Any()) return;
            SetYgzDej(xmpro, dwgc, resultdwgj);
            foreach (ZaoJia_GC_Dezc item in resultdwgj.Where(h => h.RcjLbMx != 0))
            {
                item.Ysid = zhys.Ysid;
                item.RcjID_pb = dezc.RcjID;
                // Each row goes in directly after dezc, so the new rows end up in reverse of the
                // query order (a, b, c becomes c, b, a).
                dwgc.dwgc_data.gZhys.gDicDezc.Insert(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, item);
            }
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            if (cmd != null)
            {
                cmd.AddData(resultdwgj.Where(h => h.RcjLbMx != 0).ToArray(), Models.UndoRedos.Operate.Add, true, NeedCal.None);
            }
        }
        /// <summary>
        /// 招投标用，人工费台班费计算
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="strDekID"></param>
        /// <param name="listdezc"></param>
        public void JiaRuGJJXF_ZTB(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, List<ZaoJia_GC_Dezc> listdezc)
        {
            // Grouping by code means each code is queried only once for all rows that share it.
            var listbxg = listdezc.GroupBy(dezc=>new CodeKey<string>(dezc.Bh)).Select(g => new KeyedGroup2<CodeKey<string>,List<ZaoJia_GC_Dezc>>(
                    g.Key,g.ToList())).ToList();
            foreach (var item in listbxg)
            {
                var listclinfo = DbEntrance.getInstance().GetRcjDezc(strDekID, item.Key.Bh, 1);
                if(!listclinfo.Any()) continue;
                SetYgzDej(xmpro, dwgc, listclinfo);
                foreach (var dercjmx in item.listdercj)
                {
                    // Each parent gets a deep copy, so split rows are never shared between
                    // parents.
                    var listclred=EntityHelper.DeepCopyObjectWithSerializable(listclinfo.Where(h => h.RcjLbMx != 0).ToList());
                    // Earlier children of this parent are removed first, so repeating the call
                    // does not duplicate them.
                    dwgc.dwgc_data.gZhys.gDicDezc.RemoveAll(h=>h.PbParent==dercjmx);
                    // Ids continue from the largest RcjID in the parent's item.
                    var intNum = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == dercjmx.Ysid).Select(h => h.RcjID).Max()+1;
                    foreach (var cl in listclred)
                    {
                        dercjmx.IsChaiFen = true; 
                        cl.Ysid = dercjmx.Ysid;
                        cl.RcjID_pb = dercjmx.RcjID;
                        cl.RcjID = intNum++;
                        cl.Xxj = 0;
                    }
                    dwgc.dwgc_data.gZhys.gDicDezc.InsertRange(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dercjmx) + 1, listclred);
                }
                // Rows with RcjLbMx 11 push their price to the summary rows that share code, name
                // and unit.
                var iGJREndezc = listclinfo.Where(h => h.RcjLbMx == 11).ToList();
                foreach (var dezctemp in iGJREndezc)
                {
                    var listhz = dwgc.dwgc_data.gGchz.gDicRcjHz.Where(h => h.Bh == dezctemp.Bh && h.Mc == dezctemp.Mc&&h.Dw==dezctemp.Dw).ToList();
                    foreach (var itemhz in listhz)
                    {
                        itemhz.Dej = dezctemp.Dej;
                    }
                }
            }
        }
        public void JiaRuGJPBF(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            int intMaxId = 1;
            if (zhys.ListRcj.Any())
            {
                intMaxId = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, intMaxId);
            if (resultdwgj.Any())
            {
                SetYgzDej(xmpro, dwgc, resultdwgj);
                // The PbLb 1 row itself is not inserted; only its PbLb and IsChaiFen are copied
                // onto dezc.
                var pblb = resultdwgj.FirstOrDefault(h => h.PbLb == 1);
                if (pblb != null)
                {
                    dezc.PbLb = pblb.PbLb;dezc.IsChaiFen = pblb.IsChaiFen;
                }
                foreach (ZaoJia_GC_Dezc item in resultdwgj.Where(h => h.PbLb != 1))
                {
                    item.Ysid = zhys.Ysid;
                    item.RcjID_pb = dezc.RcjID;
                    dwgc.dwgc_data.gZhys.gDicDezc.Insert(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, item);
                }
            }
            // The item is arranged again even when the query returned nothing.
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            if (cmd != null)
            {
                cmd.AddData(resultdwgj.Where(h => h.PbLb != 1).ToArray(), Models.UndoRedos.Operate.Add, true, NeedCal.None);
            }
        }
        public void JiaRuFTPBF(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            int intMaxId = 1;
            if (zhys.ListRcj.Any())
            {
                intMaxId = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, intMaxId);
            if (!resultdwgj.Any()) return;
            SetYgzDej(xmpro, dwgc, resultdwgj);
            var pblb = resultdwgj.FirstOrDefault(h => h.PbLb == 1);
            if (pblb != null)
            {
                dezc.PbLb = pblb.PbLb; dezc.IsChaiFen = pblb.IsChaiFen;
            }
            foreach (ZaoJia_GC_Dezc item in resultdwgj.Where(h => h.PbLb != 1))
            {
                item.Ysid = zhys.Ysid;
                item.RcjID_pb = dezc.RcjID;
                if (item.IsFu) item.IsPbfz = true;
                dwgc.dwgc_data.gZhys.gDicDezc.Insert(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, item);
            }            
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            if (cmd != null)
            {
                cmd.AddData(resultdwgj.Where(h => h.PbLb != 1).ToArray(), Models.UndoRedos.Operate.Add, true, NeedCal.None);
            }
        }
        public void JiaRuFTJXF(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            int intMaxId = 1;
            if (zhys.ListRcj.Any())
            {
                intMaxId = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, intMaxId);
            if (!resultdwgj.Any()) return;
            SetYgzDej(xmpro, dwgc, resultdwgj);
            foreach (ZaoJia_GC_Dezc item in resultdwgj.Where(h => h.RcjLbMx!=0))
            {
                item.Ysid = zhys.Ysid;
                item.RcjID_pb = dezc.RcjID;
                if (item.IsFu) item.IsPbfz = true;
                dwgc.dwgc_data.gZhys.gDicDezc.Insert(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, item);
            }
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            if (cmd != null)
            {
                cmd.AddData(resultdwgj.Where(h => h.RcjLbMx != 0).ToArray(), Models.UndoRedos.Operate.Add, true, NeedCal.None);
            }
        }
        public void JiaRuChaoGaoRCJ(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, ZaoJia_GC_Zhys zhys, List<int> listYSID, UndoRedoData cmd = null)
        {
            try
            {
                int intMaxId = 1;
                if (zhys.ListRcj.Any())
                {
                    intMaxId = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
                }
                var resultdwgj = DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, intMaxId);
                if (listYSID.Any())
                {
                    if (cmd != null)
                    {
                        cmd.AddData(dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid && (h.RcjLb == 1 || h.RcjLb == 3)).ToArray(), Models.UndoRedos.Operate.Del, true, NeedCal.None);
                    }
                    // When linked items are given, the item's existing labour (1) and machinery
                    // (3) rows are dropped before the new rows are added.
                    dwgc.dwgc_data.gZhys.gDicDezc.RemoveAll(h => h.Ysid == zhys.Ysid && (h.RcjLb == 1 || h.RcjLb == 3));
                }
                if (resultdwgj.Any())
                {
                    SetYgzDej(xmpro, dwgc, resultdwgj);
                    foreach (var ysid in listYSID)
                    {
                        // Each linked item gets its own deep copy, so no row instance is shared
                        // between them. Material rows (RcjLb 2) and child rows (RcjID_pb > 0) are
                        // left out.
                        var iclredlist = EntityHelper.DeepCopyObjectWithSerializable(resultdwgj.Where(h => h.RcjLb != 2 && h.RcjID_pb <= 0).ToList());
                        foreach (ZaoJia_GC_Dezc item in iclredlist)
                        {
                            // The id is incremented before it is assigned, so the first new row
                            // gets intMaxId + 1.
                            intMaxId = intMaxId + 1;
                            item.RcjID = intMaxId;
                            item.Ysid = zhys.Ysid;
                            item.Ysid_Gl = ysid;
                            // Unit "%" keeps these rows out of the coefficient scaling, which
                            // skips percent units.
                            item.Dw = "%";
                            if (item.RcjLb == 1)
                            {
                                item.SpecLB = 1;
                            }
                            else
                            {
                                item.SpecLB = 21;
                            }
                            if(item.IsFu) item.IsPbfz=true;
                            dwgc.dwgc_data.gZhys.gDicDezc.Add(item);
                        }
                        if (cmd != null)
                        {
                            cmd.AddData(iclredlist.ToArray(), Models.UndoRedos.Operate.Add, true, NeedCal.None);
                        }

                    }
                
                    GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
                }
                
            }
            catch (Exception)
            { }
            
        }
        /// <summary>
        /// div/pb 格式字母复制
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="listdezc"></param>
        public void ZiMuFuZhi(ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listdezc)
        {
            foreach (var dezc in listdezc)
            {
                // Ysid_Gl is reset to 0, so copied rows lose any link to another item.
                dezc.Ysid_Gl = 0;
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(listdezc);
        }
        /// <summary>
        /// 招投标计价用
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="strDekID"></param>
        /// <param name="strDebh"></param>
        /// <param name="zhys"></param>
        public void JiaRuGJRGCLJX_ZTB(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, ZaoJia_GC_Zhys zhys)
        {
            var resultdwgj = DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1);
            SetYgzDej(xmpro, dwgc, resultdwgj);
            foreach (ZaoJia_GC_Dezc item in resultdwgj)
            {
                item.Ysid = zhys.Ysid;
            }
            SetJccJx(resultdwgj);
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            foreach (var item in resultdwgj)
            {
                if (item.Dw != "%" && item.Dw != "％" && item.RcjLbMx != 1 && item.RcjLbMx != 2 && item.RcjID_pb <= 0)
                {
                    item.Bzqsl = item.Sl;
                }
            }
        }
        /// <summary>
        /// 标准用
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="zhys"></param>
        public void JiaRuGJR_DLF(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            ZaoJia_GC_Dezc dezc = new ZaoJia_GC_Dezc();
            dezc.Ysid = zhys.Ysid;
            dezc.Bh = zhys.Bh;
            dezc.Mc = zhys.Mc;
            dezc.Dw = "元";
            dezc.Dej = zhys.Zhdj;
            dezc.Xxj = zhys.Zhdj;
            dezc.Sl = 1;
            // A single quantity-1 row priced at the item's composite price carries the whole item
            // as one material amount.
            dezc.DeHj = 1;
            dezc.XHj = 1;
            dezc.RcjLb = 2;
            dwgc.dwgc_data.gZhys.gDicDezc.Add(dezc);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }
        private void SetYgzDej(XmProject_Data xmpro, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listdezc)
        {
            // Without a project part the prices are left as queried.
            if (dwgc == null) return;
            GcDataArrange.SetYgzDej(xmpro, dwgc, listdezc, true);
        }
    }
}
