/*
 * Adds and removes the item rows (CostItem) of one budget line (CostItem3, matched by Ysid) in
 * dwgc.dwgc_data.gZhys.gDicDezc, together with the line's related template and list tables. Add
 * paths fetch rows from DbEntrance, run ApplyYgzDej on them, stamp them with the line's Ysid, a
 * next free RcjID and often a parent RcjID_pb, then insert them into gDicDezc. Most paths then
 * call GcDataArrange.ChuliDezc so the line is recomputed from the changed list. Delete paths
 * follow PbParent links. When an UndoRedoData is passed, the touched rows are recorded as AddRow,
 * DeleteRow or EditRow entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using Beldedor.CLPrice.Model;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;

namespace BeldeDor.WPF.ZaoJia.Models.GcDatas
{
    /// <summary>
    /// Holds no fields, so each call works only on the ZaoJia_Property, CostItem3 and CostItem
    /// arguments it is given and on the shared DbEntrance instance.
    /// </summary>
    public class GcDataOperate
    {
        /// <summary>
        /// 仅仅用于删除物料和取费
        /// </summary>
        /// <param name="dwgc"></param>
        /// <param name="zhys"></param>
        public bool ShanChuDYJL_wgcl(ZaoJia_Property dwgc, CostItem3 zhys, UndoRedoData cmd = null)
        {
            // Any exception returns false, but tables already cleared before the failing step stay
            // cleared, because there is no rollback.
            try
            {
                // Every table below is filtered on this one Ysid, so all rows of the budget line
                // are affected, not only rows tied to a particular parent.
                int intYsid = zhys.Ysid;
                //删除 定额 工料机
                var listtempdwgc = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == intYsid).ToList();
                // The matches are copied with ToList first because removing from gDicDezc while a
                // Where over it is still being enumerated would throw.
                listtempdwgc.ForEach(s => dwgc.dwgc_data.gZhys.gDicDezc.Remove(s));
                //删除 模板  工料机   
                var listtempdwgcmbgj = dwgc.dwgc_data.gZhys.gDicMbGj.Where(h => h.Ysid == intYsid || Math.Abs(h.Ysid_gl) == intYsid).ToList();
                // The rows removed here include those whose Ysid_gl points at this line with
                // either sign: Ysid_gl = -7 and Ysid_gl = 7 both match Ysid 7.
                listtempdwgcmbgj.ForEach(s => dwgc.dwgc_data.gZhys.gDicMbGj.Remove(s));
                //删除 模板  工料机   扩展表
                var listtempdwgcmbgjext = dwgc.dwgc_data.gZhys.gDicMbGjExt.Where(h => h.Ysid == intYsid).ToList();
                listtempdwgcmbgjext.ForEach(s => dwgc.dwgc_data.gZhys.gDicMbGjExt.Remove(s));
                var listtempdwgcqdtz = dwgc.dwgc_data.gZhys.gDicQdtz.Where(h => h.Ysid == intYsid).ToList();
                // The rows are reversed before recording, so the undo array holds them last-first
                // in list order. Only these two tables feed cmd; rows removed from gDicDezc,
                // gDicMbGj and gDicMbGjExt are not recorded.
                listtempdwgcqdtz.Reverse();
                if (cmd != null) cmd.AddData(listtempdwgcqdtz.ToArray(), Operate.DeleteRow, true);
                listtempdwgcqdtz.ForEach(s => dwgc.dwgc_data.gZhys.gDicQdtz.Remove(s));

                // The rows from gDicQdGznr get the same handling as those from gDicQdtz: snapshot,
                // reverse, record, then remove.
                var listtempdwgcqdgz = dwgc.dwgc_data.gZhys.gDicQdGznr.Where(h => h.Ysid == intYsid).ToList();
                listtempdwgcqdgz.Reverse();
                if (cmd != null) cmd.AddData(listtempdwgcqdgz.ToArray(), Operate.DeleteRow, true);
                listtempdwgcqdgz.ForEach(s => dwgc.dwgc_data.gZhys.gDicQdGznr.Remove(s));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Runs the same steps, in the same order, as ShanChuDYJL_wgcl: it clears gDicDezc,
        /// gDicMbGj and gDicMbGjExt without recording them, and records only the gDicQdtz and
        /// gDicQdGznr rows in cmd.
        /// </summary>
        public bool ShanChuDYJL(ZaoJia_Property dwgc, CostItem3 zhys, UndoRedoData cmd = null)
        {
            try
            {
                   // If zhys is null, reading Ysid throws inside the try, so the method returns
                   // false before anything is removed.
                   int intYsid = zhys.Ysid;
                   //删除 定额 工料机
                   var listtempdwgc = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == intYsid).ToList();
                   listtempdwgc.ForEach(s => dwgc.dwgc_data.gZhys.gDicDezc.Remove(s));
                   //删除 模板  工料机   
                   var listtempdwgcmbgj = dwgc.dwgc_data.gZhys.gDicMbGj.Where(h => h.Ysid == intYsid || Math.Abs(h.Ysid_gl) == intYsid).ToList();
                   listtempdwgcmbgj.ForEach(s => dwgc.dwgc_data.gZhys.gDicMbGj.Remove(s));
                   //删除 模板  工料机   扩展表
                   var listtempdwgcmbgjext = dwgc.dwgc_data.gZhys.gDicMbGjExt.Where(h => h.Ysid == intYsid).ToList();
                   listtempdwgcmbgjext.ForEach(s => dwgc.dwgc_data.gZhys.gDicMbGjExt.Remove(s));
                   var listtempdwgcqdtz = dwgc.dwgc_data.gZhys.gDicQdtz.Where(h => h.Ysid == intYsid).ToList();
                   listtempdwgcqdtz.Reverse();
                   if (cmd != null) cmd.AddData(listtempdwgcqdtz.ToArray(), Operate.DeleteRow, true);
                   listtempdwgcqdtz.ForEach(s => dwgc.dwgc_data.gZhys.gDicQdtz.Remove(s));

                   var listtempdwgcqdgz = dwgc.dwgc_data.gZhys.gDicQdGznr.Where(h => h.Ysid == intYsid).ToList();
                   listtempdwgcqdgz.Reverse();
                   if (cmd != null) cmd.AddData(listtempdwgcqdgz.ToArray(), Operate.DeleteRow, true);
                   listtempdwgcqdgz.ForEach(s => dwgc.dwgc_data.gZhys.gDicQdGznr.Remove(s));
                   return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #region 新方式

        //加入工料机
        public void AddGjItemsFromDb(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, CostItem3 zhys, decimal DblXiShu = 1, UndoRedoData cmd = null)
        {
            // The lookup is called with a fixed 1 as its last argument, not a computed next RcjID
            // as most of the other add methods use.
            var resultdwgj = DbDatas.DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, 1);
            // The prices are adjusted before the rows join gDicDezc, so ChuliDezc later sees the
            // adjusted values.
            ApplyYgzDej(xmpro, dwgc, resultdwgj);
            foreach (var item in resultdwgj)
            {
                // Ysid must be set before MarkSpecialRcj runs, because that method copies Ysid
                // into Ysid_Gl.
                item.Ysid = zhys.Ysid;
            }
            #region 计算是人材机用见小工还是见三材
            MarkSpecialRcj(resultdwgj);
            #endregion
            // From here on the same objects sit in resultdwgj and in gDicDezc, so changes made
            // through resultdwgj below also show in the stored list.
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            //工料机汇总打开时候需要把存储过程里处理的东西进行处理
            foreach (var dezc in dwgc.dwgc_data.gZhys.gDicDezc.Where(s => s.Ysid == zhys.Ysid && (s.SpecLB == 1 || s.SpecLB == 2 || s.SpecLB == 11 || s.SpecLB == 12 || s.SpecLB == 21 || s.SpecLB == 22 || s.SpecLB == 23)))
            {
                // The filter spans the whole gDicDezc, so rows added earlier under the same Ysid
                // with one of these SpecLB codes also have Ysid_Gl reset to their own Ysid.
                dezc.Ysid_Gl = dezc.Ysid;
            }

            var firstdezc = resultdwgj.Where(s => s.PbLb == 1 && s.Mc.Contains("空调外机")).ToList();
            foreach (var item in firstdezc)
            {
                // Parent rows (PbLb 1) whose name contains 空调外机 are moved to RcjLbMx 4. This
                // happens after MarkSpecialRcj, so it does not affect which SpecLB those rows
                // received.
                item.RcjLbMx = 4;
            }

            //数量变量  材料 设备  RCJLB > 4
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            //材质变了后取到的数量需要特殊处理
            foreach (var item in resultdwgj)
            {
                if (item.Dw != "判断专用" && item.Dw != "不计单位" && item.RcjLbMx != 1 && item.RcjLbMx != 3)
                {
                    if (item.PbParent == null)
                    {
                        // Scaling runs after ChuliDezc, so ChuliDezc worked with the unscaled
                        // quantity. Example: Sl 2.5 with DblXiShu 1.2 becomes 3.0, and Bzqsl takes
                        // the same value. Child rows (PbParent set), rows with RcjLbMx 1 or 3, and
                        // rows whose unit is 判断专用 or 不计单位 keep their quantity.
                        item.Sl = item.Sl * DblXiShu;//直接数量的处理
                        item.Bzqsl = item.Sl;
                    }
                }

            }

            // The information box is shown only when a non-default factor was applied and the
            // line's Zybj contains one of the two listed specialty names. It blocks until
            // dismissed.
            if (DblXiShu != 1)
            {
                if (zhys.Zybj.IndexOf("电力工程", StringComparison.Ordinal) >= 0 || zhys.Zybj.IndexOf("热力设备", StringComparison.Ordinal) >= 0)
                {
                    MessageBox.Show("该定额进行了换算，换算后人工费金额=" + "换算后材料单价*实际安装的数量+安装机械费"
                            + "\n" +
                            "建筑工程类请您根据实际情况进行调整。", "金软提醒", MessageBoxButton.OK, MessageBoxImage.Information);
                }
            }
        }

        /// <summary>
        /// Sets a SpecLB code, and makes Ysid_Gl equal to Ysid, on rows with certain fixed Bh
        /// codes. RcjLb 1 maps to 1 or 2, RcjLb 2 maps to 11 or 12, and RcjLb 3 maps to 21, 22 or
        /// 23 but only when RcjLbMx is 0. Rows that match none of these keep their SpecLB.
        /// </summary>
        private void MarkSpecialRcj(List<CostItem> resultdwgj)
        {
            foreach (CostItem item in resultdwgj)
            {
                if (item.RcjLb == 1)
                {
                    if (item.Bh == "00640001")
                    {
                        item.SpecLB = 1;
                        item.Ysid_Gl = item.Ysid;
                    }
                    else if (item.Bh == "00640002")
                    {
                        item.SpecLB = 2;
                        item.Ysid_Gl = item.Ysid;
                    }
                }
                else if (item.RcjLb == 2)
                {
                    if (item.Bh == "CSCYRGF")
                    {
                        item.SpecLB = 11;
                        item.Ysid_Gl = item.Ysid;
                    }
                    else if (item.Bh == "CSCYJXF")
                    {
                        item.SpecLB = 12;
                        item.Ysid_Gl = item.Ysid;
                    }
                }
                else if(item.RcjLb == 3)
                {
                    if (item.RcjLbMx == 0)
                    {
                        // A row of RcjLb 3 whose RcjLbMx is not 0 gets no SpecLB here, even if its
                        // Bh matches one of these codes.
                        if (item.Bh == "G000001")
                        {
                            item.SpecLB = 21;
                            item.Ysid_Gl = item.Ysid;
                        }
                        else if (item.Bh == "G000002")
                        {
                            item.SpecLB = 22;
                            item.Ysid_Gl = item.Ysid;
                        }
                        else if (item.Bh == "G000003")
                        {
                            item.SpecLB = 23;
                            item.Ysid_Gl = item.Ysid;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 加入工料机 含有子材料
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="strDekID"></param>
        /// <param name="strDebh"></param>
        /// <param name="zhys"></param>
        /// <param name="DblXiShu"></param>
        /// <param name="cmd"></param>
        public void AddGjItemsWithZc(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, CostItem3 zhys, decimal DblXiShu = 1, UndoRedoData cmd = null)
        {
            // Follows the same fetch, stamp, mark and insert sequence as AddGjItemsFromDb. The
            // differences are in the scaling step below, and this method shows no message.
            var resultdwgj = DbDatas.DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, 1);
            ApplyYgzDej(xmpro, dwgc, resultdwgj);
            foreach (var item in resultdwgj)
            {
                item.Ysid = zhys.Ysid;
            }
            #region 计算是人材机用见小工还是见三材
            MarkSpecialRcj(resultdwgj);
            #endregion
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            //工料机汇总打开时候需要把存储过程里处理的东西进行处理
            foreach (var dezc in dwgc.dwgc_data.gZhys.gDicDezc.Where(s => s.Ysid == zhys.Ysid && (s.SpecLB == 1 || s.SpecLB == 2 || s.SpecLB == 11 || s.SpecLB == 12 || s.SpecLB == 21 || s.SpecLB == 22|| s.SpecLB == 23)))
            {
                dezc.Ysid_Gl = dezc.Ysid;
            }

            var firstdezc = resultdwgj.Where(s => s.PbLb == 1 && s.Mc.Contains("空调外机")).ToList();
            foreach (var item in firstdezc)
            {
                item.RcjLbMx = 4;
            }

            //数量变量  材料 设备  RCJLB > 4
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            //材质变了后取到的数量需要特殊处理
            foreach (var item in resultdwgj)
            {
                // Unlike AddGjItemsFromDb, rows with RcjLbMx 1 or 3 are scaled here as well; only
                // the two special units and child rows are left alone.
                if (!(item.Dw == "判断专用" || item.Dw == "不计单位"))
                {
                    if (item.PbParent == null)
                    {
                        item.Sl = item.Sl * DblXiShu;//直接数量的处理
                        item.Bzqsl = item.Sl;
                    }
                }

            }
        }
        #region 添加类型
        //添加辅材
        public void AddMaterialItem(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, CostItem3 zhys,UndoRedoData cmd = null,DeRcjDetail dercjmx = null)
        {
            // The next RcjID is one past the highest RcjID in zhys.ListRcj, or 1 when that list is
            // empty. Example: RcjIDs 3 and 8 give 9.
            int max = 1;
            if (zhys.ListRcj.Any())
            {
                max = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            if(dercjmx == null)
            {
                // With no DeRcjDetail, the rows come from the lookup. Each non-auxiliary row (IsFu
                // false) gets quantity 1.
                var resultdwgj = DbDatas.DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, max);
                ApplyYgzDej(xmpro, dwgc, resultdwgj);
                foreach (var item in resultdwgj)
                {
                    item.Ysid = zhys.Ysid;
                    if (!item.IsFu) item.Sl = 1;
                }
                dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            }
            else
            {
                // With a DeRcjDetail, a single row is built from its code, name, unit, prices and
                // category. Both Dej and Xxj take dercjmx.Dj. The quota quantity starts at 0 and
                // the row is not a parent (PbLb 0).
                CostItem dezcmx = new CostItem();
                dezcmx.RcjID = max;
                dezcmx.Ysid = zhys.Ysid;
                dezcmx.Bh = dercjmx.Bm;
                dezcmx.Mc = dercjmx.Mc;
                dezcmx.Dw = dercjmx.Dw;
                dezcmx.Dej = dercjmx.Dj;
                dezcmx.Xxj = dercjmx.Dj;
                dezcmx.Hsdj = dercjmx.Hsdj;
                dezcmx.Csdj = dercjmx.Csdj;
                dezcmx.Sjfl = dercjmx.Sjfl;
                dezcmx.Desl = 0;
                dezcmx.PbLb = 0;
                dezcmx.RcjLbMx = dercjmx.RcjLbMx;
                dezcmx.RcjLb = dercjmx.RcjLb;
                if (!dezcmx.IsFu) dezcmx.Sl = 1;
                dwgc.dwgc_data.gZhys.gDicDezc.Add(dezcmx);
            }
            // ChuliDezc runs on both branches, so the line is recomputed whichever way the row was
            // built.
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }

        //添加甲乙丙丁
        public void AddJxItems(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, CostItem3 zhys, UndoRedoData cmd = null)
        {
            int max = 1;
            if (zhys.ListRcj.Any())
            {
                max = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbDatas.DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, max);
            ApplyYgzDej(xmpro, dwgc, resultdwgj);
            foreach (var item in resultdwgj)
            {
                item.Ysid = zhys.Ysid;
                // Only rows with RcjLbMx 0 that are not auxiliary get quantity 1. Every other
                // fetched row keeps the quantity from the lookup.
                if (item.RcjLbMx == 0 && !item.IsFu)
                {

                    item.Sl = 1;
                }
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }

        //添加人工
        public void AddRgItems(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, CostItem3 zhys, UndoRedoData cmd = null)
        {
            int max = 1;
            if (zhys.ListRcj.Any())
            {
                max = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbDatas.DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, max);
            ApplyYgzDej(xmpro, dwgc, resultdwgj);
            foreach (var item in resultdwgj)
            {
                item.Ysid = zhys.Ysid;
                if (!item.IsFu) item.Sl = 1;
                // Every fetched row is forced into RcjLb 1, whatever category the lookup gave it.
                item.RcjLb = 1;
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }

        public void AddPbItems(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, CostItem3 zhys, UndoRedoData cmd = null)
        {
            int max = 1;
            if (zhys.ListRcj.Any())
            {
                max = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbDatas.DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, max);
            ApplyYgzDej(xmpro, dwgc, resultdwgj);
            foreach (var item in resultdwgj)
            {
                item.Ysid = zhys.Ysid;
                // Only the row whose Bh equals the requested code has its quantity set to 1. Other
                // rows returned with it keep the quantities from the lookup.
                if (item.Bh == strClbh)
                {
                    if (!item.IsFu) item.Sl = 1;
                }
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }

        public void JiaRuJX_Idle(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, CostItem3 zhys, UndoRedoData cmd = null)
        {
            int max = 1;
            if (zhys.ListRcj.Any())
            {
                max = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbDatas.DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, max);
            ApplyYgzDej(xmpro, dwgc, resultdwgj);
            // Keeps only RcjLb 3 rows: those with RcjLbMx 0, plus those with another RcjLbMx whose
            // unit equals the listed unit or whose name contains one of the listed markers. Every
            // other fetched row is dropped and never reaches gDicDezc.
            var templist = resultdwgj.Where(h => (h.RcjLb == 3 && h.RcjLbMx == 0)
                || (h.RcjLb == 3 && h.RcjLbMx != 0 && (h.Dw == "<unit>" || h.Mc.IndexOf("<keyword1>", StringComparison.Ordinal) >= 0 || h.Mc.IndexOf("<keyword2>", StringComparison.Ordinal) >= 0))).ToList();
            foreach (var item in templist)
            {
                item.Ysid = zhys.Ysid;
                // Rows with RcjLbMx 0 that are not auxiliary get quantity 1, and 闲置 is appended to
                // their name after an underscore. The other kept rows keep their name and
                // quantity.
                if (item.RcjLbMx == 0 && !item.IsFu)
                {

                    item.Sl = 1;
                    item.Mc += "_闲置";
                }
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(templist);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }


        public void AddGjItemsWithFactor(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, CostItem3 zhys, decimal DblXiShu = 1, UndoRedoData cmd = null)
        {
            int max = 1;
            // The next RcjID is taken from the rows already in gDicDezc for this Ysid, not from
            // zhys.ListRcj as in most other add methods.
            var tempdezc = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid);
            if (tempdezc.Any())
            {
                max = tempdezc.Select(h => h.RcjID).Max() + 1;
            }
            // Rows with the units 判断专用 or 不计单位 are dropped before insertion, so this path never
            // adds them.
            var resultdwgj = DbDatas.DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, max).Where(h => h.Dw != "判断专用" && h.Dw != "不计单位").ToList();
            ApplyYgzDej(xmpro, dwgc, resultdwgj);
            foreach (var item in resultdwgj)
            {
                item.Ysid = zhys.Ysid;
            }
            var firstdezc = resultdwgj.Where(s => s.PbLb == 1 && s.Mc.Contains("空调外机")).ToList();
            foreach (var item in firstdezc)
            {
                item.RcjLbMx = 4;
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            //数量变量  材料 设备  RCJLB > 4
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            //材质变了后取到的数量需要特殊处理
            foreach (var item in resultdwgj)
            {
                if (!(item.Dw == "判断专用" || item.Dw == "不计单位"))
                {
                    if (item.PbParent == null)
                    {
                        // Besides Sl and Bzqsl, Desl also takes the scaled value here. Example: Sl
                        // 4 with factor 0.5 sets all three to 2.
                        item.Sl = item.Sl * DblXiShu;//直接数量的处理
                        item.Desl = item.Sl;
                        item.Bzqsl = item.Sl;
                    }
                }
            }
        }
        /// <summary>
        /// 复合子目 添加附加人材机
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="strDekID"></param>
        /// <param name="strDebh"></param>
        /// <param name="zhys"></param>
        /// <param name="dezc"></param>
        /// <param name="cmd"></param>
        public void AddSplitGjItems(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, CostItem3 zhys,CostItem dezc, UndoRedoData cmd = null)
        {
            // The next RcjID counts from zhys.ListRcj. It is passed into the lookup together with
            // the code.
            int max = 1;
            if (zhys.ListRcj.Any())
            {
                max = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbDatas.DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, max);

            ApplyYgzDej(xmpro, dwgc, resultdwgj);

            foreach (var item in resultdwgj)
            {
                item.Ysid = zhys.Ysid;

                //将自己的PbParent赋值给函数传入的
                if (item.RcjID_pb <= 0)
                {
                    // Rows that arrive without a parent link (RcjID_pb 0 or less) are attached to
                    // dezc. Rows that already carry a link keep it.
                    item.RcjID_pb = dezc.RcjID;
                }
                //将ISFU设置为true防止添加进去后ISFU为false导致计算不行
                if (item.IsFu) item.IsPbfz = true;
                item.IsFu = true;
            }

            //添加完成后定位到该定额下面
            dwgc.dwgc_data.gZhys.gDicDezc.InsertRange(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, resultdwgj);
            //子材料记录了每一次操作 暂时不管之前操作添加的定额所以只记录新添加的
            if (cmd != null)
            {
                // The undo entry holds all fetched rows as added. This includes rows that
                // JiaRuFTRGCLJXSameLeve may remove next; each removal gets its own DeleteRow
                // entry.
                cmd.AddData(resultdwgj.ToArray(),Operate.AddRow,true);
            }
            //同级甲乙丙丁
            JiaRuFTRGCLJXSameLeve(dwgc, strDekID, resultdwgj, zhys, dezc, cmd);

            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);//解决换算问题
        }

        /// <summary>
        /// For each fetched row whose Bh contains the listed marker and that has children in
        /// gDicDezc, moves those children up to dezc and then deletes the row. Marker rows without
        /// children are left in place.
        /// </summary>
        private static void JiaRuFTRGCLJXSameLeve(ZaoJia_Property dwgc, string strDekID, List<CostItem> listftrcj, CostItem3 zhys, CostItem dezc, UndoRedoData cmd = null)
        {
            foreach (var item in listftrcj.Where(h => h.Bh.IndexOf("<bh-marker>", StringComparison.Ordinal) >= 0))
            {
                // Children are matched by Ysid and by RcjID_pb equal to the marker row's RcjID,
                // not by PbParent.
                var tempzcl = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == item.Ysid && h.RcjID_pb == item.RcjID).ToList();
                if (tempzcl.Any())
                {
                    foreach (var template in tempzcl)
                    {
                        // The child's quantity is multiplied by the marker row's quantity, because
                        // the child now hangs directly under dezc. Example: child Sl 0.5 under a
                        // marker row of Sl 4 becomes Sl 2, and Desl 2.
                        template.Sl = template.Sl * item.Sl;
                        template.Desl = template.Sl;
                        template.RcjID_pb = dezc.RcjID;
                        if (template.IsPbfz) template.IsPbfz = false;
                    }
                    if (cmd != null)
                    {
                        cmd.AddData(item, Operate.DeleteRow, false);
                    }
                    // Removing the row from gDicDezc leaves it in the caller's list, so the
                    // caller's list and gDicDezc then differ.
                    dwgc.dwgc_data.gZhys.gDicDezc.Remove(item);
                }
            }
        }

        /// <summary>
        /// 删除工料机是函数用复合子目判断是否删除
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="zhys"></param>
        /// <param name="dezc"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public bool ShanChuDYJL_GJCL(XmProject_Data xmpro, ZaoJia_Property dwgc, CostItem3 zhys,CostItem dezc, UndoRedoData cmd = null)
        {
            // Direct children are found by object reference through PbParent. Each child is then
            // handled recursively, so the whole subtree under dezc is removed.
            var tempdezc = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid && h.PbParent == dezc).ToList();
            // With no children, nothing is recorded or recomputed, and the result is still true.
            // No path in this method returns false.
            if (!tempdezc.Any()) return true;
            else
            {
                if (cmd != null)
                {
                    // Each recursion level records its own children before removing them. The undo
                    // data therefore lists a subtree level by level, parents before their
                    // descendants.
                    cmd.AddData(tempdezc.ToArray(), Operate.DeleteRow, true);
                }
                foreach (var item in tempdezc)
                {
                    dwgc.dwgc_data.gZhys.gDicDezc.Remove(item);
                    ShanChuDYJL_GJCL(xmpro, dwgc, zhys, item, cmd);
                }
                // ChuliDezc runs once for every node that had children, so a deep subtree triggers
                // several recomputations.
                GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);//解决换算问题
                return true;
            }

        }

        /// <summary>
        /// 删除工料机 见甲乙丙丁材料处理
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="zhys"></param>
        /// <param name="dezc"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public bool ShanChuDYJL_GJJX(XmProject_Data xmpro, ZaoJia_Property dwgc, CostItem3 zhys, CostItem dezc, UndoRedoData cmd = null)
        {
            // Unlike ShanChuDYJL_GJCL, only direct children are removed. Grandchildren stay in
            // gDicDezc with their PbParent still pointing at the removed rows.
            var tempdezc = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid && h.PbParent == dezc).ToList();
            if(cmd != null)
            {
                // This records even when no children match, in which case an empty array is
                // passed.
                cmd.AddData(tempdezc.ToArray(), Operate.DeleteRow, true);
            }
            tempdezc.ForEach(s => dwgc.dwgc_data.gZhys.gDicDezc.Remove(s));
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);//解决换算问题
            return true;
        }

        /// <summary>
        /// 工料机 增加定额附加项
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="strDekID"></param>
        /// <param name="strClbh"></param>
        /// <param name="zhys"></param>
        /// <param name="dezc"></param>
        /// <param name="cmd"></param>
        public void AddGjLinkedItems(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, CostItem3 zhys, CostItem dezc, UndoRedoData cmd = null)
        {
            //需要增加父级定额的RCJID号 复合子目的存在导致传播串联增加操作异常 单次增加不影响
            int max = 1;
            if (zhys.ListRcj.Any())
            {
                max = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbDatas.DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, max);
            // An empty lookup returns before ChuliDezc and before anything is recorded.
            if (!resultdwgj.Any()) return;
            ApplyYgzDej(xmpro, dwgc, resultdwgj);
            // Only rows with RcjLbMx not 0 are stamped and inserted. The others are dropped,
            // although ApplyYgzDej already ran on them.
            foreach (var item in resultdwgj.Where(h => h.RcjLbMx != 0))
            {
                item.Ysid = zhys.Ysid;
                item.RcjID_pb = dezc.RcjID;
                // Each row goes in directly below dezc, so later rows push earlier ones down and
                // the inserted block ends up in reverse order. Example: fetched A then B gives
                // dezc, B, A.
                dwgc.dwgc_data.gZhys.gDicDezc.Insert(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, item);
            }
            //数量变量  材料 设备  RCJLB > 4
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            if (cmd != null)
            {
                // Recording happens after ChuliDezc, so the recorded rows carry the values
                // ChuliDezc gave them.
                cmd.AddData(resultdwgj.Where(h => h.RcjLbMx != 0).ToArray(), Operate.AddRow, true);
            }
        }


        /// <summary>
        /// 工料机 增加定额附加项 针对甲乙丙丁不进行处理 定额表里面没有甲乙丙丁
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="strDekID"></param>
        /// <param name="listdezc"></param>
        public void AddGjItemsFromGroups(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, List<CostItem> listdezc)
        {
            // Rows are grouped by Bh so each distinct code is looked up once. The result is then
            // shared by every row in the group that carries that code.
            var dezcgroup = listdezc.GroupBy(dezc => dezc.Bh).Select(g => new { Key = g.Key, listdercj = g.ToList() }).ToList();
            foreach (var item in dezcgroup)
            {
                var dekmcList = DbDatas.DbEntrance.getInstance().GetRcjDezc(strDekID, item.Key, 1);
                // Codes with no lookup result are skipped, so their existing child rows are
                // neither removed nor replaced.
                if (!dekmcList.Any())
                {
                    continue;
                }
                ApplyYgzDej(xmpro, dwgc, dekmcList);

                foreach (CostItem dezc in item.listdercj)
                {
                    // A fresh deep copy is made for each parent row, so parents sharing a code
                    // never share child objects.
                    var newList = EntityHelper.DeepCopyObjectWithSerializable(dekmcList.Where(h => h.RcjLbMx != 0).ToList());
                    // Old children are removed before the next RcjID is computed, so their IDs can
                    // be reused. Example: parent at RcjID 4 whose only later rows were children 5
                    // and 6 gives the new children 5, 6 and so on.
                    dwgc.dwgc_data.gZhys.gDicDezc.RemoveAll(h => h.PbParent == dezc);
                    int intTmpRcjID = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == dezc.Ysid).Max(h => h.RcjID) + 1;
                    foreach (CostItem dezcItem in newList.Where(s => s.RcjLbMx != 0))
                    {
                        // IsChaiFen is set only when at least one child is added. A parent whose
                        // copy is empty is not marked.
                        dezc.IsChaiFen = true;
                        dezcItem.Ysid = dezc.Ysid;
                        dezcItem.RcjID_pb = dezc.RcjID;
                        dezcItem.RcjID = intTmpRcjID++;
                        // Xxj is zeroed on each new child, while Dej keeps the value from the
                        // lookup.
                        dezcItem.Xxj = 0;
                    }
                    dwgc.dwgc_data.gZhys.gDicDezc.InsertRange(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, newList);
                }

                //存在两个同样的定额特殊处理
                var elsedekmclist = dekmcList.Where(ele => ele.RcjLbMx == 11).ToList();
                foreach (var dezctemp in elsedekmclist)
                {
                    var listgc = dwgc.dwgc_data.gGchz.gDicRcjHz.Where(h => h.Bh == dezctemp.Bh && h.Mc == dezctemp.Mc && h.Dw == dezctemp.Dw).ToList();
                    foreach (var dezctemp2 in listgc)
                    {
                        dezctemp2.Dej = dezctemp.Dej;
                    }
                }

            }
        }

        /// <summary>
        /// 工料机 增加定额附加项 针对甲乙丙丁不进行处理 定额表里面没有甲乙丙丁
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="strDekID"></param>
        /// <param name="strClbh"></param>
        /// <param name="zhys"></param>
        /// <param name="dezc"></param>
        /// <param name="cmd"></param>
        public void AddGjPbItems(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, CostItem3 zhys, CostItem dezc, UndoRedoData cmd = null)
        {
            //需要增加父级定额的RCJID号 复合子目的存在导致传播串联增加操作异常 单次增加不影响
            int max = 1;
            if (zhys.ListRcj.Any())
            {
                max = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbDatas.DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, max);
            if (resultdwgj.Any())
            {
                ApplyYgzDej(xmpro, dwgc, resultdwgj);
                // The first parent-type row (PbLb 1) in the result is not inserted. Its PbLb and
                // IsChaiFen are copied onto dezc instead.
                var dezcParent = resultdwgj.FirstOrDefault(h => h.PbLb == 1);
                if (dezcParent != null)
                {
                    dezc.PbLb = dezcParent.PbLb;//2019年11月15日 定额管理系统不能识别历史数据是否时换算状态 所以这里需要新增
                    dezc.IsChaiFen = dezcParent.IsChaiFen;
                }
                // The remaining rows are linked to dezc and inserted directly below it one at a
                // time, so they appear in reverse of their lookup order.
                foreach (var item in resultdwgj.Where(h => h.PbLb != 1))
                {
                    item.Ysid = zhys.Ysid;
                    item.RcjID_pb = dezc.RcjID;
                    dwgc.dwgc_data.gZhys.gDicDezc.Insert(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, item);
                }
            }
            //数量变量  材料 设备  RCJLB > 4
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            if (cmd != null)
            {
                cmd.AddData(resultdwgj.Where(h => h.PbLb != 1).ToArray(), Operate.AddRow, true);
            }
        }

        /// <summary>
        /// 删除工料机 盘被分案例同级关系优先 
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="strDekID"></param>
        /// <param name="zhys"></param>
        /// <param name="dezc"></param>
        /// <param name="cmd"></param>
        /// <returns></returns>
        public bool ShanChuDYJL_Pbf_SameLevel(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, CostItem3 zhys, CostItem dezc, UndoRedoData cmd = null)
        {
            // Bz text containing 系数换算 marks a row that was already handled. The append near the
            // end writes that text, so a second call on the same row returns immediately.
            if (dezc.Bz.Contains("系数换算")) return true;
            var strTempDekMc = GcDataArrange.GetDekMcByDekID(strDekID);
            // Only quota names containing one of the two listed names together with (换) are
            // processed. Every other dezc returns true untouched.
            if ((strTempDekMc.Contains("炉墙砖砌体") || strTempDekMc.Contains("双密封测力计")) && strTempDekMc.Contains("(换)"))
            {
                //获取同级的顶层机械
                var listftrcj = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid && h.PbParent == null && h.RcjLb == 2).ToList();
                if (!listftrcj.Any()) return true;
                var listRcjParentTemp = DbDatas.DbEntrance.getInstance().GetRcjDezc(strDekID, dezc.Bh, 1).Where(h => h.PbLb != 1);
                // The tolerance is 0.02. It becomes 0.1 when the line's Bh contains GZC or GZGC.
                var decCeValue = 0.02M;
                if (zhys.Bh.Contains("GZC") || zhys.Bh.Contains("GZGC"))
                {
                    decCeValue = 0.1M;
                }
                var listResult = new List<CostItem>();
                foreach (var item in listftrcj)
                {

                    // Code, name and unit together form the key. Once a key has been deleted or
                    // reduced, later rows with the same key are skipped.
                    if (listResult.Any(h => h.Bh == item.Bh && h.Mc == item.Mc && h.Dw == item.Dw)) continue;
                    // A row is treated as coming entirely from dezc when its quantity matches the
                    // composition quantity times dezc.Sl within the tolerance. Example:
                    // composition Sl 0.3 with dezc.Sl 10 expects 3, so a row of 3.01 differs by
                    // 0.01, below 0.02, and is deleted with its subtree.
                    if (listRcjParentTemp.Any(h => h.Bh == item.Bh && h.Mc == item.Mc && h.Dw == item.Dw && Math.Abs(h.Sl * dezc.Sl - item.Sl) < decCeValue))
                    {
                        if (cmd != null)
                        {
                            cmd.AddData(item, Operate.DeleteRow, false);
                        }
                        listResult.Add(item);
                        dwgc.dwgc_data.gZhys.gDicDezc.Remove(item);
                        ShanChuDYJL_GJCL(xmpro, dwgc, zhys, item, cmd);
                    }
                    else
                    {
                        var temp = listRcjParentTemp.FirstOrDefault(h => h.Bh == item.Bh && h.Mc == item.Mc && h.Dw == item.Dw);
                        if (temp != null)
                        {
                            if (cmd != null)
                            {
                                cmd.AddData(item, Operate.EditRow, false);
                            }
                            // A row that matches by key but not by quantity keeps the remainder.
                            // Example: 5 − 0.3 × 10 = 2. The value before the change is recorded
                            // as EditRow first.
                            item.Sl = item.Sl - temp.Sl * dezc.Sl;
                            listResult.Add(item);
                        }
                    }
                }
                if (listResult.Any() && !dezc.Bz.Contains("系数换算"))
                {
                    // The marker is added only when at least one row was deleted or reduced. It is
                    // also the text the first check looks for.
                    dezc.Bz += "系数换算不含人材机,";
                }
                GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);//解决换算问题
            }
            return true;
        }

        /// <summary>
        /// 复合子目盘被分
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="strDekID"></param>
        /// <param name="strClbh"></param>
        /// <param name="zhys"></param>
        /// <param name="dezc"></param>
        /// <param name="cmd"></param>
        public void AddSplitPbItems(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, CostItem3 zhys, CostItem dezc, UndoRedoData cmd = null)
        {
            int max = 1;
            if (zhys.ListRcj.Any())
            {
                max = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbDatas.DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, max);
            // Returns early on an empty lookup. Unlike AddGjPbItems, it then skips ChuliDezc and
            // records nothing.
            if (!resultdwgj.Any()) return;
            ApplyYgzDej(xmpro, dwgc, resultdwgj);
            var dezcParent = resultdwgj.FirstOrDefault(h => h.PbLb == 1);
            if (dezcParent != null)
            {
                dezc.PbLb = dezcParent.PbLb;//2019年11月15日 定额管理系统不能识别历史数据是否时换算状态 所以这里需要新增
                dezc.IsChaiFen = dezcParent.IsChaiFen;
            }
            foreach (var item in resultdwgj.Where(h => h.PbLb != 1))
            {
                item.Ysid = zhys.Ysid;
                item.RcjID_pb = dezc.RcjID;
                // Rows that are auxiliary in the source get IsPbfz set. Their IsFu is left as is.
                if (item.IsFu) item.IsPbfz = true;
                dwgc.dwgc_data.gZhys.gDicDezc.Insert(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, item);
            }
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            if (cmd != null)
            {
                cmd.AddData(resultdwgj.Where(h => h.PbLb != 1).ToArray(), Operate.AddRow, true);
            }
        }

        /// <summary>
        /// 复合子目增加子目
        /// </summary>
        /// <param name="xmpro"></param>
        /// <param name="dwgc"></param>
        /// <param name="strDekID"></param>
        /// <param name="strClbh"></param>
        /// <param name="zhys"></param>
        /// <param name="dezc"></param>
        /// <param name="cmd"></param>
        public void AddSplitJxItems(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, CostItem3 zhys, CostItem dezc, UndoRedoData cmd = null)
        {
            int max = 1;
            if (zhys.ListRcj.Any())
            {
                max = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            var resultdwgj = DbDatas.DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, max);
            if (!resultdwgj.Any()) return;
            ApplyYgzDej(xmpro, dwgc, resultdwgj);
            // The RcjLbMx filter decides which rows are inserted here; the undo data below uses
            // the same filter.
            foreach (var item in resultdwgj.Where(h => h.RcjLbMx != 0))
            {
                // Each row is linked to dezc and inserted directly below it one at a time, so the
                // block ends up in reverse of the lookup order.
                item.Ysid = zhys.Ysid;
                item.RcjID_pb = dezc.RcjID;
                // IsFu is copied into IsPbfz here, unlike AddGjLinkedItems, which inserts the same
                // kind of rows without touching IsPbfz.
                if (item.IsFu) item.IsPbfz = true;
                dwgc.dwgc_data.gZhys.gDicDezc.Insert(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, item);
            }
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            if (cmd != null)
            {
                cmd.AddData(resultdwgj.Where(h => h.RcjLbMx != 0).ToArray(), Operate.AddRow, true);
            }
        }

        #endregion


        //加入超高人材机
        public void JiaRuChaoGaoRCJ(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, CostItem3 zhys, List<int> listYSID, UndoRedoData cmd = null)
        {
            // Any exception is swallowed, and changes made before it stay in place.
            try
            {
                int max = 1;
                if (zhys.ListRcj.Any())
                {
                    max = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
                }
                var resultdwgj = DbDatas.DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, max);
                // All labor (RcjLb 1) and RcjLb 3 rows of this line are recorded and removed. This
                // happens even when the lookup below returns nothing, so those rows can end up
                // simply cleared.
                if (cmd != null) cmd.AddData(dwgc.dwgc_data.gZhys.gDicDezc.Where( h=> h.Ysid == zhys.Ysid && (h.RcjLb == 1 || h.RcjLb == 3)).ToArray(), Operate.DeleteRow, true);
                dwgc.dwgc_data.gZhys.gDicDezc.RemoveAll(h => h.Ysid == zhys.Ysid && (h.RcjLb == 1 || h.RcjLb == 3));
                if (resultdwgj.Any())
                {
                    ApplyYgzDej(xmpro, dwgc, resultdwgj);
                    foreach (var ysitem in listYSID)
                    {
                        // Each id in listYSID gets its own deep copy of the top-level rows that
                        // are not RcjLb 2. Rows with a parent link are left out.
                        var tempdwgj = EntityHelper.DeepCopyObjectWithSerializable(resultdwgj.Where(h => h.RcjLb != 2 && h.RcjID_pb <= 0).ToList());
                        foreach (var item in tempdwgj)
                        {
                            // max is incremented before use, so IDs start one above the value
                            // passed to the lookup. Example: max 6, two rows and listYSID {10, 11}
                            // give RcjIDs 7 and 8 with Ysid_Gl 10, then 9 and 10 with Ysid_Gl 11.
                            max++;
                            item.RcjID = max;
                            item.Ysid = zhys.Ysid;
                            item.Ysid_Gl = ysitem;
                            // The unit 判断专用 takes these copies out of the quantity scaling in the
                            // add methods above. SpecLB is set to 1 for labor rows and to 21 for
                            // all others.
                            item.Dw = "判断专用";
                            if (item.RcjLb == 1)
                            {
                                item.SpecLB = 1;
                            }
                            else
                            {
                                item.SpecLB = 21;
                            }
                            if (item.IsFu) item.IsPbfz = true;
                            dwgc.dwgc_data.gZhys.gDicDezc.Add(item);
                        }
                        // ChuliDezc and the undo record run once per id in listYSID, not once at
                        // the end.
                        GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);//解决定额调整后换算的问题
                        if (cmd != null) cmd.AddData(tempdwgj.ToArray(), Operate.AddRow, true);
                    }
                }
            }
            catch (Exception)
            {
                
            }
           
        }

        /// <summary>
        /// Clears Ysid_Gl on every given row and appends them as they are. The rows get no new Ysid
        /// or RcjID and are not recomputed with ChuliDezc.
        /// </summary>
        public void ResetYsidGlAndAdd(ZaoJia_Property dwgc, List<CostItem> listdezc)
        {
            foreach (var item in listdezc)
            {
                item.Ysid_Gl = 0;
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(listdezc);
        }

        /// <summary>
        /// Loads and inserts the same rows as AddGjItemsFromDb but does not call ChuliDezc, does
        /// not scale quantities and shows no message.
        /// </summary>
        public void AddGjItemsToBucket(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, CostItem3 zhys)
        {
            var resultdwgj = DbDatas.DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, 1);
            ApplyYgzDej(xmpro, dwgc, resultdwgj);
            foreach (var item in resultdwgj)
            {
                item.Ysid = zhys.Ysid;
            }
            var firstdezc = resultdwgj.Where(s => s.PbLb == 1 && s.Mc.Contains("空调外机")).ToList();
            foreach (var item in firstdezc)
            {
                item.RcjLbMx = 4;
            }
            // Here MarkSpecialRcj runs after the 空调外机 change. A row that had both that name and
            // one of the RcjLb 3 codes would therefore get no SpecLB, because its RcjLbMx is no
            // longer 0.
            MarkSpecialRcj(resultdwgj);
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            foreach (var item in resultdwgj)
            {
                // Bzqsl copies the current quantity only for rows without a parent link (RcjID_pb
                // 0 or less), outside the two special units, and with RcjLbMx other than 1 or 3.
                if (item.Dw != "判断专用" && item.Dw != "不计单位" && item.RcjLbMx != 1 && item.RcjLbMx != 3 && item.RcjID_pb <= 0)
                {
                    item.Bzqsl = item.Sl;
                }
            }
        }

        //增加人工到上部链表中
        public void AddDlfItem(XmProject_Data xmpro, ZaoJia_Property dwgc, CostItem3 zhys, UndoRedoData cmd = null)
        {
            //这个有点生硬但没想到其他简单的方式去进行操作
            CostItem dezcItem = new CostItem();
            // The new labor row copies code, name and the combined price Zhdj from the budget
            // line, with quantity and both totals fixed at 1. RcjID is not assigned, so it keeps
            // the CostItem default.
            dezcItem.Ysid = zhys.Ysid;
            dezcItem.Bh = zhys.Bh;
            dezcItem.Mc = zhys.Mc;
            dezcItem.Dw = "工日";
            dezcItem.Dej = zhys.Zhdj;
            dezcItem.Xxj = zhys.Zhdj;
            dezcItem.Sl = 1;
            dezcItem.DeHj = 1;
            dezcItem.XHj = 1;
            dezcItem.RcjLb = 1;
            dwgc.dwgc_data.gZhys.gDicDezc.Add(dezcItem);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);//解决定额调整后换算的问题
        }

        private void ApplyYgzDej(XmProject_Data xmpro, ZaoJia_Property dwgc, List<CostItem> listdezc)
        {
            // With a null dwgc, SetYgzDej is never called and the rows keep the prices returned by
            // the lookup.
            if (dwgc == null) return;
            GcDataArrange.SetYgzDej(xmpro, dwgc, listdezc, true);
        }
        #endregion
    }
}
