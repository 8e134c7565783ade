/*
 * Adds and removes the rows that belong to one ZaoJia_GC_Zhys, matched by its Ysid, in the
 * collections under dwgc.dwgc_data.gZhys, mainly gDicDezc. The removal methods first gather the
 * matching rows with ToList. Some of them hand part of those rows to an UndoRedoData as
 * Operate.Del before removing them. The adding methods fetch rows through DbEntrance.getInstance()
 * with GetDezc or GetRcjDezc and pass them through SetYgzDej. They then stamp each row with the
 * owner's Ysid and, where a parent row is given, link it through RcjID_pb, insert it into gDicDezc
 * and finish with GcDataArrange.ChuliDezc. New RcjIDs usually start one past the largest existing
 * RcjID, or at 1 when there are none.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.Win.ZaoJiaSJ.Models.UndoRedos;
using BeldeDor.Win.ZaoJiaSJ.Models.DbDatas;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJiaSJ.Models.GcDatas
{
    /// <summary>
    /// The class has no fields, so all state lives in the objects passed to each method and in what
    /// DbEntrance.getInstance() and GcDataArrange share.
    /// </summary>
    public class GcDataOperate
    {
        public GcDataOperate()
        {
        }

        /// <summary>
        /// Removes every row with zhys.Ysid from gDicDezc, gDicMbGj, gDicMbGjExt, gDicQdtz and
        /// gDicQdGznr, and returns true. If any step throws it returns false, and the removals
        /// already done stay in place. It runs the same steps in the same order as ShanChuDYJL. cmd
        /// receives only the gDicQdtz and gDicQdGznr rows.
        /// </summary>
        public bool ShanChuDYJL_wgcl(ZaoJia_Property dwgc, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            try
            {
                // The Ysid is read once, so all five filters compare against the same value.
                int intYsid = zhys.Ysid;
                //定额子目
                List<ZaoJia_GC_Dezc> listdezc = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == intYsid).ToList();
                // The matches are collected with ToList first, so the removals do not change the
                // collection that the Where query is still reading.
                listdezc.ForEach(s => dwgc.dwgc_data.gZhys.gDicDezc.Remove(s));
                //管理费率
                List<ZaoJia_GC_Mbgj> gjlist = dwgc.dwgc_data.gZhys.gDicMbGj.Where(h => h.Ysid == intYsid || Math.Abs(h.Ysid_gl) == intYsid).ToList();
                gjlist.ForEach(s => dwgc.dwgc_data.gZhys.gDicMbGj.Remove(s));
                //管理费率分摊说明
                List<ZaoJia_GC_MbgjSl> mbgjslList = dwgc.dwgc_data.gZhys.gDicMbGjExt.Where(h => h.Ysid == intYsid).ToList();
                mbgjslList.ForEach(s => dwgc.dwgc_data.gZhys.gDicMbGjExt.Remove(s));
                //清单调整
                List<ZaoJia_GC_Qdtz> qdtzlist = dwgc.dwgc_data.gZhys.gDicQdtz.Where(h => h.Ysid == intYsid).ToList();
                // Reverse puts the matches in last-to-first order before they are recorded.
                // Matches found at positions 2, 5 and 9 reach cmd as 9, 5, 2.
                qdtzlist.Reverse();

                // The rows are recorded while they are still in gDicQdtz; the removal happens only
                // afterwards.
                if (cmd != null)
                {
                    cmd.AddData(qdtzlist.ToArray(), Operate.Del, true);
                }

                qdtzlist.ForEach(s => dwgc.dwgc_data.gZhys.gDicQdtz.Remove(s));
                //清单工作内容
                List<ZaoJia_GC_QdGznr> qdlist = dwgc.dwgc_data.gZhys.gDicQdGznr.Where(h => h.Ysid == intYsid).ToList();
                // Same last-to-first ordering as for gDicQdtz, applied to the gDicQdGznr matches
                // before they are recorded.
                qdlist.Reverse();

                if (cmd != null)
                {
                    cmd.AddData(qdlist.ToArray(), Operate.Del, true);
                }

                qdlist.ForEach(s => dwgc.dwgc_data.gZhys.gDicQdGznr.Remove(s));
                return true;
            }
            catch (Exception ex)
            {
                // The exception is not rethrown; the caller only sees false.
                return false;
            }
        }

        /// <summary>
        /// Same removal sequence as ShanChuDYJL_wgcl, including the Ysid_gl rule for gDicMbGj and
        /// recording only gDicQdtz and gDicQdGznr rows in cmd.
        /// </summary>
        public bool ShanChuDYJL(ZaoJia_Property dwgc, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            try
            {
                int intYsid = zhys.Ysid;
                //定额子目
                List<ZaoJia_GC_Dezc> listdezc = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == intYsid).ToList();
                listdezc.ForEach(s => dwgc.dwgc_data.gZhys.gDicDezc.Remove(s));
                //管理费率
                List<ZaoJia_GC_Mbgj> gjlist = dwgc.dwgc_data.gZhys.gDicMbGj.Where(h => h.Ysid == intYsid || Math.Abs(h.Ysid_gl) == intYsid).ToList();
                gjlist.ForEach(s => dwgc.dwgc_data.gZhys.gDicMbGj.Remove(s));
                //管理费率分摊说明
                List<ZaoJia_GC_MbgjSl> mbgjslList = dwgc.dwgc_data.gZhys.gDicMbGjExt.Where(h => h.Ysid == intYsid).ToList();
                mbgjslList.ForEach(s => dwgc.dwgc_data.gZhys.gDicMbGjExt.Remove(s));
                //清单调整
                List<ZaoJia_GC_Qdtz> qdtzlist = dwgc.dwgc_data.gZhys.gDicQdtz.Where(h => h.Ysid == intYsid).ToList();
                qdtzlist.Reverse();

                if (cmd != null)
                {
                    cmd.AddData(qdtzlist.ToArray(), Operate.Del,true);
                }

                qdtzlist.ForEach(s => dwgc.dwgc_data.gZhys.gDicQdtz.Remove(s));
                //清单工作内容
                List<ZaoJia_GC_QdGznr> qdlist = dwgc.dwgc_data.gZhys.gDicQdGznr.Where(h => h.Ysid == intYsid).ToList();
                qdlist.Reverse();

                if (cmd != null)
                {
                    cmd.AddData(qdlist.ToArray(), Operate.Del, true);
                }

                qdlist.ForEach(s => dwgc.dwgc_data.gZhys.gDicQdGznr.Remove(s));
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        #region 加入工料机信息(2012.11.14已重新梳理——完成)
        /// <summary>
        /// 加入工料机信息
        /// </summary>
        public void JiaRuGJRGCLJX(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, ZaoJia_GC_Zhys zhys, decimal DblXiShu = 1m, UndoRedoData cmd = null)
        {
            //有可能根据清单加入定额，在这里重新生成的定额id
            List<ZaoJia_GC_Dezc> resultdwgj = DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, 1);

            // The fourth GetDezc argument is 1 here, while most other adding methods pass the
            // owner's next free RcjID in that position. SetYgzDej runs before the rows get the
            // owner's Ysid.
            SetYgzDej(xmpro, dwgc, resultdwgj);
            foreach (ZaoJia_GC_Dezc c in resultdwgj)
            {
                c.Ysid = zhys.Ysid;
            }
            // SetJccJx copies Ysid into Ysid_Gl for the rows it tags, so it must run after the
            // Ysid loop above.
            SetJccJx(resultdwgj);
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            //将加工费情况和机械组价中 加入的设备调整费、脚手架修理及摊销费 设置为
            var temp = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid&&(h.SpecLB==1||h.SpecLB==2||h.SpecLB==11||h.SpecLB==12||h.SpecLB==21||h.SpecLB==22 || h.SpecLB == 23));
            foreach (ZaoJia_GC_Dezc item in temp)
            {
                item.Ysid_Gl = item.Ysid;
            }

            //处理定额
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);

            // Scaling happens after ChuliDezc. Rows are skipped when Dw is "%" or "％", when
            // RcjLbMx is 1 or 2, or when PbParent is set. Every other row gets Sl multiplied by
            // DblXiShu, and Bzqsl takes the new value. For example, Sl 0.5 with DblXiShu 2 becomes
            // 1.0 in both fields.
            foreach (ZaoJia_GC_Dezc xres in resultdwgj)
            {
                if (xres.Dw != "%" && xres.Dw != "％" && xres.RcjLbMx != 1 && xres.RcjLbMx != 2 && xres.PbParent == null)
                {
                    xres.Sl = xres.Sl * DblXiShu;
                    xres.Bzqsl = xres.Sl;
                }
            }

            if (DblXiShu != 1)
            {
                // Zybj must be non-null when DblXiShu is not 1, because IndexOf is called on it.
                // The modal MessageBox appears only when Zybj contains "安" or "市", and the method
                // does not return until it is closed.
                if (zhys.Zybj.IndexOf("安") >= 0 || zhys.Zybj.IndexOf("市") >= 0)
                {
                    MessageBox.Show("注意子目乘系数时，主材含量不会乘系数！如果需要主材也乘系数，请在系数后输入字符“Z”，如“11-51*2Z”。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
        }
        //设置争分专项类别
        void SetJccJx(List<ZaoJia_GC_Dezc> resultdwgj)
        {
            // Each row is compared with seven (RcjLb, Bh) pairs. With RcjLb 1, "0000FE" and
            // "0000FF" give SpecLB 1 and 2. With RcjLb 2, "1000FE" and "1000FF" give 11 and 12.
            // With RcjLb 3 and RcjLbMx 0, "J000FE", "J000FF" and "J000FG" give 21, 22 and 23. A
            // matching row also gets Ysid_Gl = Ysid; any other row is left untouched.
            foreach (ZaoJia_GC_Dezc item in resultdwgj)
            {
                if (item.RcjLb == 1 && item.Bh == "0000FE")
                {
                    item.SpecLB = 1;
                    item.Ysid_Gl = item.Ysid;
                }
                else if (item.RcjLb == 1 && item.Bh == "0000FF")
                {
                    item.SpecLB = 2;
                    item.Ysid_Gl = item.Ysid;
                }
                else if (item.RcjLb == 2 && item.Bh == "1000FE")
                {
                    item.SpecLB = 11;
                    item.Ysid_Gl = item.Ysid;
                }
                else if (item.RcjLb == 2 && item.Bh == "1000FF")
                {
                    item.SpecLB = 12;
                    item.Ysid_Gl = item.Ysid;
                }
                else if (item.RcjLb == 3 && item.RcjLbMx == 0 && item.Bh == "J000FE")
                {
                    item.SpecLB = 21;
                    item.Ysid_Gl = item.Ysid;
                }
                else if (item.RcjLb == 3 && item.RcjLbMx == 0 && item.Bh == "J000FF")
                {
                    item.SpecLB = 22;
                    item.Ysid_Gl = item.Ysid;
                }
                else if (item.RcjLb == 3 && item.RcjLbMx == 0 && item.Bh == "J000FG")
                {
                    item.SpecLB = 23;
                    item.Ysid_Gl = item.Ysid;
                }
                else
                {
                    // This is the last statement in the loop body, so it behaves the same as
                    // falling through to the next row.
                    continue;
                }
            }

        }

        //加入工料机信息（含主材）
        public void JiaRuGJRGCLJXHasZC(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, ZaoJia_GC_Zhys zhys, decimal DblXiShu = 1m, UndoRedoData cmd = null)
        {
            //有可能根据清单加入定额，在这里重新生成的定额id
            List<ZaoJia_GC_Dezc> resultdwgj = DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, 1);

            // Same steps as JiaRuGJRGCLJX up to ChuliDezc. The difference is in the scaling loop
            // below, and this method shows no message.
            SetYgzDej(xmpro, dwgc, resultdwgj);
            foreach (ZaoJia_GC_Dezc c in resultdwgj)
            {
                c.Ysid = zhys.Ysid;
            }
            SetJccJx(resultdwgj);
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);
            //将加工费情况和机械组价中 加入的设备调整费、脚手架修理及摊销费 设置为
            var temp = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid && (h.SpecLB == 1 || h.SpecLB == 2 || h.SpecLB == 11 || h.SpecLB == 12 || h.SpecLB == 21 || h.SpecLB == 22 || h.SpecLB==23));
            foreach (ZaoJia_GC_Dezc item in temp)
            {
                item.Ysid_Gl = item.Ysid;
            }

            //处理定额
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);

            // Unlike JiaRuGJRGCLJX, rows with RcjLbMx 1 or 2 are scaled too. Only percent-unit
            // rows and rows with a PbParent keep their Sl.
            foreach (ZaoJia_GC_Dezc xres in resultdwgj)
            {
                if (xres.Dw != "%" && xres.Dw != "％" && xres.PbParent == null)
                {
                    xres.Sl = xres.Sl * DblXiShu;
                    xres.Bzqsl = xres.Sl;
                }
            }
        }
        #endregion

        // <summary>
        // 加入材料（2012.11.14已重新梳理——完成）
        // </summary>
        public void JiaRuCL(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null, ZaoJia_De_RcjMx dercjmx = null)
        {
            // The next RcjID comes from zhys.ListRcj, not from gDicDezc. With existing RcjIDs 3, 7
            // and 4 it is 8; with an empty list it stays 1.
            int maxrcjid = 1;
            //有可能是空的
            if (zhys.ListRcj.Any())
            {
                maxrcjid = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            // Without dercjmx the rows come from the database by strClbh. With dercjmx a single
            // row is built from its fields instead.
            if (dercjmx == null)
            {
                List<ZaoJia_GC_Dezc> resultxm = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, maxrcjid);

                SetYgzDej(xmpro, dwgc, resultxm);
                foreach (ZaoJia_GC_Dezc c in resultxm)
                {
                    c.Ysid = zhys.Ysid;
                    // Only rows whose IsFu is false are set to Sl 1; IsFu rows keep the Sl that
                    // GetRcjDezc returned.
                    if (!(c.IsFu))
                        c.Sl = 1;
                }
                dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultxm);
            }
            else
            {
                // The built row takes UnitPrice for both Dej and Xxj, and gets Desl 0 and PbLb 0.
                // It does not go through SetYgzDej, so it keeps the prices from dercjmx.
                ZaoJia_GC_Dezc dercj = new ZaoJia_GC_Dezc();
                dercj.RcjID = maxrcjid;
                dercj.Ysid = zhys.Ysid;
                dercj.Bh = dercjmx.Code;
                dercj.Mc = dercjmx.Name;
                dercj.Dw = dercjmx.Unit;
                dercj.Dej = dercjmx.UnitPrice;
                dercj.Xxj = dercjmx.UnitPrice;
                dercj.Hsdj = dercjmx.Hsdj;
                dercj.Csdj = dercjmx.Csdj;
                dercj.Sjfl = dercjmx.Sjfl;
                dercj.Desl = 0;
                dercj.PbLb = 0;
                dercj.RcjLbMx = dercjmx.RcjLbMx;
                dercj.RcjLb = dercjmx.RcjLb;
                if (!(dercj.IsFu))
                    dercj.Sl = 1;
                dwgc.dwgc_data.gZhys.gDicDezc.Add(dercj);
            }

            // ChuliDezc runs on both paths, after the new rows are already in gDicDezc.
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }
        #region jiarujixie
        // <summary>
        // 加入机械（2012.11.14已重新梳理——完成）
        // </summary>
        public void JiaRuJX(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            int maxrcjid = 1;
            //有可能是空的
            if (zhys.ListRcj.Any())
            {
                maxrcjid = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            List<ZaoJia_GC_Dezc> resultxm = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, maxrcjid);

            SetYgzDej(xmpro, dwgc, resultxm);
            foreach (ZaoJia_GC_Dezc c in resultxm)
            {
                c.Ysid = zhys.Ysid;
                // Only rows with RcjLbMx 0 that are not IsFu get Sl 1. Rows with any other RcjLbMx
                // keep their fetched quantities.
                if (c.RcjLbMx == 0 && !(c.IsFu))
                {
                    c.Sl = 1;
                }
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultxm);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }
        #endregion jiarujixie
        #region jiarurengong
        // <summary>
        // 加入人工
        // </summary>
        public void JiaRuRG(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            int maxrcjid = 1;
            //有可能是空的
            if (zhys.ListRcj.Any())
            {
                maxrcjid = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            List<ZaoJia_GC_Dezc> resultxm = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, maxrcjid);

            SetYgzDej(xmpro, dwgc, resultxm);
            foreach (ZaoJia_GC_Dezc c in resultxm)
            {
                c.Ysid = zhys.Ysid;
                if (!(c.IsFu))
                    c.Sl = 1;
                // RcjLb is forced to 1 on every fetched row, whatever the database returned for
                // it.
                c.RcjLb = 1;
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultxm);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }

        #endregion jiarurengong
        #region jiaru可调定额
        /// <summary>
        /// Fetches rows for strClbh with GetRcjDezc and adds all of them under zhys.Ysid. Only the
        /// row whose Bh equals strClbh, and which is not IsFu, is set to Sl 1; any other returned
        /// rows keep their fetched Sl.
        /// </summary>
        public void JiaRuPB(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            int maxrcjid = 1;
            //有可能是空的
            if (zhys.ListRcj.Any())
            {
                maxrcjid = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            List<ZaoJia_GC_Dezc> resultxm = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, maxrcjid);

            SetYgzDej(xmpro, dwgc, resultxm);
            foreach (ZaoJia_GC_Dezc c in resultxm)
            {
                c.Ysid = zhys.Ysid;
                if (c.Bh == strClbh && !(c.IsFu))
                {
                    c.Sl = 1;
                }
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultxm);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }
        #endregion jiaru可调定额
        #region Jixie idle
        // <summary>
        // 加入机械（停置台班费）（2012.11.14已重新梳理——完成）
        // </summary>
        public void JiaRuJX_Idle(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            int maxrcjid = 1;
            //有可能是空的
            if (zhys.ListRcj.Any())
            {
                maxrcjid = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            List<ZaoJia_GC_Dezc> resultxm = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, maxrcjid);

            SetYgzDej(xmpro, dwgc, resultxm);

            // Only RcjLb 3 rows are kept. A row with RcjLbMx 0 is always kept. A row with another
            // RcjLbMx is kept only if its Dw is "工日" or its Mc contains "折旧费" or "其他材料费". Every
            // other fetched row is dropped and never reaches gDicDezc.
            List<ZaoJia_GC_Dezc> resultxmtemp = resultxm.Where(h => (h.RcjLb == 3 && h.RcjLbMx == 0) || (h.RcjLb == 3 && h.RcjLbMx != 0 && (h.Dw == "工日" || h.Mc.IndexOf("折旧费") >= 0 || h.Mc.IndexOf("其他材料费") >= 0))).ToList();
            foreach (ZaoJia_GC_Dezc c in resultxmtemp)
            {
                c.Ysid = zhys.Ysid;
                if (c.RcjLbMx == 0 && !(c.IsFu))
                {
                    // Rows with RcjLbMx 0 that are not IsFu get Sl 1 and " 停置台班费" appended to Mc.
                    // The kept detail rows only receive the Ysid.
                    c.Sl = 1;
                    c.Mc = c.Mc + " 停置台班费";
                }
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultxmtemp);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }
        #endregion
        #region 工程量加入工料机信息(浮动标准)
        /// <summary>
        /// 加入工程量工料机信息(浮动标准)(2012.11.14已重新梳理——完成)
        /// </summary>
        public void JiaRuGJRGCLJX_FHZM(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, ZaoJia_GC_Zhys zhys, decimal DblXiShu = 1m, UndoRedoData cmd = null)
        {
            int maxrcjid = 1;
            // Unlike most adding methods, the next RcjID here comes from the gDicDezc rows of this
            // Ysid rather than from zhys.ListRcj.
            var temp = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid);
            //有可能是空的
            if (temp.Any())
            {
                maxrcjid = temp.Select(h => h.RcjID).Max() + 1;
            }
            // Percent-unit rows, with Dw "%" or "％", are filtered out right after the fetch, so
            // they are never priced or added.
            List<ZaoJia_GC_Dezc> resultdwgj = DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, maxrcjid).Where(h => h.Dw != "%" && h.Dw != "％").ToList();
            SetYgzDej(xmpro, dwgc, resultdwgj);
            foreach (ZaoJia_GC_Dezc c in resultdwgj)
            {
                c.Ysid = zhys.Ysid;
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);

            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);

            // The factor is applied after ChuliDezc, and the result goes into Desl as well as
            // Bzqsl. A row with Sl 2 and DblXiShu 1.5 ends with Sl, Desl and Bzqsl all 3.
            foreach (ZaoJia_GC_Dezc xres in resultdwgj)
            {
                if (xres.Dw != "%" && xres.Dw != "％" && xres.PbParent == null)
                {
                    xres.Sl = xres.Sl * DblXiShu;
                    xres.Desl = xres.Sl;
                    xres.Bzqsl = xres.Sl;
                }
            }
        }
        #endregion 工程量加入工料机信息(浮动标准)
        #region 复合子目
        /// <summary>
        /// 加入复合子目工料机
        /// </summary>
        public void JiaRuFTRGCLJX(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            int maxrcjid = 1;
            //有可能是空的
            if (zhys.ListRcj.Any())
            {
                maxrcjid = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            List<ZaoJia_GC_Dezc> resultdwgj = DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, maxrcjid);
            SetYgzDej(xmpro, dwgc, resultdwgj);
            // A row with no positive RcjID_pb is linked to dezc.RcjID. IsPbfz is set from the
            // fetched IsFu value before IsFu is forced to true on the next line, so this order
            // must stay.
            foreach (ZaoJia_GC_Dezc c in resultdwgj)
            {
                c.Ysid = zhys.Ysid;
                if (!(c.RcjID_pb > 0))
                    c.RcjID_pb = dezc.RcjID;
                if (c.IsFu)
                    c.IsPbfz = true;
                c.IsFu = true;
            }

            // InsertRange keeps the fetched order and places the block directly after dezc. If
            // dezc is not in gDicDezc, IndexOf gives -1 and the block goes to the front.
            dwgc.dwgc_data.gZhys.gDicDezc.InsertRange(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, resultdwgj);
            if (cmd != null)
            {
                cmd.AddData(resultdwgj.ToArray(), Operate.Add, true);
            }
            // ChuLiFTCL runs after the insert, because it looks up the children of the new rows
            // inside gDicDezc.
            ChuLiFTCL(dwgc, strDekID, resultdwgj, zhys, dezc, cmd);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }

        //处理复合子目中 带分摊材料的
        private void ChuLiFTCL(ZaoJia_Property dwgc, string strDekID, List<ZaoJia_GC_Dezc> listftrcj, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            //需要计入分摊材料子目调整含量
            foreach (var items in listftrcj.Where(h => h.Bh.IndexOf("-") >= 0).ToList())
            {
                // For each new row whose Bh contains "-", this finds the gDicDezc rows of the same
                // Ysid whose RcjID_pb equals that row's RcjID.
                var list = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == items.Ysid && h.RcjID_pb == items.RcjID).ToList();
                if (list.Any())
                {
                    foreach (ZaoJia_GC_Dezc it in list)
                    {
                        // Each child's Sl is multiplied by its parent row's Sl and copied to Desl.
                        // The child is then relinked to dezc and its IsPbfz is cleared. A child
                        // with Sl 3 under a row with Sl 0.5 ends with 1.5.
                        it.Sl = it.Sl * items.Sl;
                        it.Desl = it.Sl;
                        it.RcjID_pb = dezc.RcjID;
                        if (it.IsPbfz)
                            it.IsPbfz = false;
                    }

                    if (cmd != null)
                    {
                        // The row is recorded as Operate.Del with false and then removed, so its
                        // children hang directly under dezc. A "-" row that has no children stays
                        // in gDicDezc.
                        cmd.AddData(items, Operate.Del, false);
                    }
                    dwgc.dwgc_data.gZhys.gDicDezc.Remove(items);
                }
            }

        }
        #endregion 复合子目
        #region 工程量分摊垂脚子目(浮动标准)
        // <summary>
        // 分摊垂脚子目(2012.11.14已重新梳理——完成)
        // </summary>
        public bool ShanChuDYJL_GJCL(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            // Collects the rows of this Ysid whose PbParent is dezc.
            List<ZaoJia_GC_Dezc> listzidongd = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid && (h.PbParent == dezc)).ToList();
            // When there are no children the method returns true at once, without calling
            // ChuliDezc or touching cmd.
            if (!listzidongd.Any())
                return true;
            if (cmd != null)
            {
                cmd.AddData(listzidongd.ToArray(), Operate.Del, true);
            }
            // Each child is removed and the method calls itself with that child, so deeper
            // descendants are removed depth-first. Every level that finds children records its own
            // batch in cmd and calls ChuliDezc, and the method always returns true.
            foreach (var item in listzidongd)
            {
                dwgc.dwgc_data.gZhys.gDicDezc.Remove(item);
                ShanChuDYJL_GJCL(xmpro, dwgc, zhys, item, cmd);
            }

            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            return true;
        }

        #endregion 工程量分摊垂脚子目(浮动标准)
        #region 机械进场费分摊垂脚子目(浮动标准)
        // <summary>
        // 分摊垂脚子目(2012.11.14已重新梳理——完成)
        // </summary>
        public bool ShanChuDYJL_GJJX(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            // Removes only the direct children of dezc; unlike ShanChuDYJL_GJCL it does not
            // recurse.
            List<ZaoJia_GC_Dezc> listzidongd = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid && (h.PbParent == dezc)).ToList();

            // cmd receives the array even when it is empty. ChuliDezc also runs whether or not
            // anything was removed.
            if (cmd != null)
            {
                cmd.AddData(listzidongd.ToArray(), Operate.Del, true);
            }
            listzidongd.ForEach(s => dwgc.dwgc_data.gZhys.gDicDezc.Remove(s));
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            return true;
        }

        #endregion 机械进场费分摊垂脚子目(浮动标准)
        #region 加入工料机信息(工程分摊垂脚子目(浮动标准))
        /// <summary>
        /// 加入工料机信息(工程分摊垂脚子目(浮动标准))
        /// </summary>
        public void JiaRuGJJXF(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            int maxrcjid = 1;
            //有可能是空的
            if (zhys.ListRcj.Any())
            {
                maxrcjid = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            List<ZaoJia_GC_Dezc> resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, maxrcjid);

            // An empty fetch ends the method before ChuliDezc and before anything is recorded in
            // cmd.
            if (!resultdwgj.Any())
                return;
            SetYgzDej(xmpro, dwgc, resultdwgj);
            //不计入垂脚
            foreach (ZaoJia_GC_Dezc c in resultdwgj.Where(h => h.RcjLbMx != 0))
            {
                c.Ysid = zhys.Ysid;
                c.RcjID_pb = dezc.RcjID;
                // Each row is inserted at IndexOf(dezc)+1, directly after dezc, ahead of rows
                // inserted earlier in this loop. Fetched rows A, B, C therefore end up as dezc, C,
                // B, A.
                dwgc.dwgc_data.gZhys.gDicDezc.Insert(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, c);
            }
            // Here ChuliDezc runs before the rows are recorded in cmd, which is the reverse of the
            // order used in JiaRuFTRGCLJX.
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            if (cmd != null)
            {
                cmd.AddData(resultdwgj.Where(h => h.RcjLbMx != 0).ToArray(), Operate.Add, true);
            }
        }
        #endregion 加入工料机信息(工程分摊垂脚子目(浮动标准))
        #region 工料机分摊垂脚取费(指标库)
        // <summary>
        // 工料机分摊垂脚子目(2012.11.14已重新梳理)
        // </summary>
        public void JiaRuGJJXF_ZTB(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, List<ZaoJia_GC_Dezc> listdezc)
        {

            // The rows are grouped by Bh, so the database is queried once per distinct Bh. Five
            // rows carrying two Bh values lead to two GetRcjDezc calls.
            var temp1 = from dezc in listdezc group dezc by new { dezc.Bh } into g select new { key = g.Key, listdercj = g.ToList() };
            foreach (var item in temp1.ToList())
            {
                // The id argument is 1 because the real RcjIDs are assigned per parent further
                // down.
                List<ZaoJia_GC_Dezc> resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, item.key.Bh, 1);
                if (!resultdwgj.Any())
                    continue;
                SetYgzDej(xmpro, dwgc, resultdwgj);
                foreach (var dezc in item.listdercj)
                {
                    // The helper is called once per dezc on the RcjLbMx-not-0 rows of the shared
                    // result. The rows it returns are the ones renumbered and inserted for that
                    // dezc.
                    List<ZaoJia_GC_Dezc> listnew = EntityHelper.DeepCopyObjectWithSerializable(resultdwgj.Where(h => h.RcjLbMx != 0).ToList());
                    // Existing rows whose PbParent is dezc are removed before the new ones go in.
                    dwgc.dwgc_data.gZhys.gDicDezc.RemoveAll(h => h.PbParent == dezc);
                    // gDicDezc must hold at least one row with dezc.Ysid, because Max on an empty
                    // int sequence throws. With a largest RcjID of 12, the new rows get 13, 14 and
                    // so on.
                    int maxid = dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == dezc.Ysid).Select(h => h.RcjID).Max() + 1;

                    foreach (var c in listnew)
                    {
                        // IsChaiFen is set inside the loop, so dezc is marked only when at least
                        // one row is added for it.
                        dezc.IsChaiFen = true;
                        c.Ysid = dezc.Ysid;
                        c.RcjID_pb = dezc.RcjID;
                        c.RcjID = maxid++;
                        // Xxj is cleared on every inserted row.
                        c.Xxj = 0;
                    }
                    // InsertRange keeps the fetched order after dezc, unlike the per-row Insert
                    // calls in JiaRuGJJXF.
                    dwgc.dwgc_data.gZhys.gDicDezc.InsertRange(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, listnew);

                }

                //关联指标
                var temp2 = from dezc in resultdwgj where dezc.RcjLbMx == 11 select dezc;
                // For each fetched row with RcjLbMx 11, every gDicRcjHz row under
                // dwgc.dwgc_data.gGchz with the same Bh, Mc and Dw takes its Dej. This method
                // neither calls ChuliDezc nor records anything for undo.
                foreach (var dezctemp in temp2)
                {
                    var list = dwgc.dwgc_data.gGchz.gDicRcjHz.Where(h => h.Bh == dezctemp.Bh && h.Mc == dezctemp.Mc && h.Dw == dezctemp.Dw).ToList(); ;
                    foreach (var chz in list)
                    {
                        chz.Dej = dezctemp.Dej;
                    }
                }
            }
        }
        #endregion 工料机分摊垂脚子目(指标库)
        #region 加入工料机信息(工程分摊垂脚取费)(复合子目单价及非复合子目)
        /// <summary>
        /// 加入工料机信息(工程分摊垂脚取费)(复合子目单价及非复合子目)
        /// </summary>
        public void JiaRuGJPBF(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            int maxrcjid = 1;
            //有可能是空的
            if (zhys.ListRcj.Any())
            {
                maxrcjid = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            List<ZaoJia_GC_Dezc> resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, maxrcjid);
            if (resultdwgj.Any())
            {
                SetYgzDej(xmpro, dwgc, resultdwgj);
                // The first fetched row with PbLb 1 is never inserted. Only its PbLb and IsChaiFen
                // are copied onto dezc.
                ZaoJia_GC_Dezc czhikou = resultdwgj.FirstOrDefault(h => h.PbLb == 1);
                if (czhikou != null)
                {
                    dezc.PbLb = czhikou.PbLb;
                    dezc.IsChaiFen = czhikou.IsChaiFen;
                }
                // Every row whose PbLb is not 1 is inserted directly after dezc, one at a time, so
                // they appear in reverse of the fetched order.
                foreach (var c in resultdwgj.Where(h => !(h.PbLb == 1)))
                {
                    c.Ysid = zhys.Ysid;
                    c.RcjID_pb = dezc.RcjID;
                    dwgc.dwgc_data.gZhys.gDicDezc.Insert(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, c);
                }
            }

            // ChuliDezc and the cmd record run even when the fetch was empty; cmd then gets an
            // empty array.
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
            if (cmd != null)
            {
                cmd.AddData(resultdwgj.Where(h => !(h.PbLb == 1)).ToArray(), Operate.Add, true);
            }
        }
        #endregion 加入工料机信息(工程分摊垂脚取费)(复合子目单价及非复合子目)
        #region 加入工料机信息(工程分摊垂脚取费)(复合子目人材机)
        /// <summary>
        /// 加入工料机信息(工程分摊垂脚取费)(复合子目人材机)
        /// </summary>
        public void JiaRuFTPBF(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {
            int maxrcjid = 1;
            //有可能是空的
            if (zhys.ListRcj.Any())
            {
                maxrcjid = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            List<ZaoJia_GC_Dezc> resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, maxrcjid);
            if (resultdwgj.Any())
            {
                SetYgzDej(xmpro, dwgc, resultdwgj);
                // Same handling of the PbLb 1 row as in JiaRuGJPBF. The differences are that IsFu
                // rows also get IsPbfz, and that ChuliDezc and cmd run only when rows came back.
                ZaoJia_GC_Dezc czhikou = resultdwgj.FirstOrDefault(h => h.PbLb == 1);
                if (czhikou != null)
                {
                    dezc.PbLb = czhikou.PbLb;
                    dezc.IsChaiFen = czhikou.IsChaiFen;
                }
                   
                foreach (var c in resultdwgj.Where(h =>!(h.PbLb == 1)))
                {
                    c.Ysid = zhys.Ysid;
                    c.RcjID_pb = dezc.RcjID;
                    if (c.IsFu)
                        c.IsPbfz = true;
                    dwgc.dwgc_data.gZhys.gDicDezc.Insert(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, c);
                }
                GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
                if (cmd != null)
                {
                    cmd.AddData(resultdwgj.Where(h => !(h.PbLb == 1)).ToArray(), Operate.Add, true);
                }
            }
        }
        #endregion 加入工料机信息(工程分摊垂脚取费)(复合子目人材机)
        #region 加入工料机信息(机械进场费分摊垂脚取费)
        /// <summary>
        /// 机械进场费分摊垂脚子目(工程指标)
        /// </summary>
        public void JiaRuFTJXF(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strClbh, ZaoJia_GC_Zhys zhys, ZaoJia_GC_Dezc dezc, UndoRedoData cmd = null)
        {

            int maxrcjid = 1;
            //有可能是空的
            if (zhys.ListRcj.Any())
            {
                maxrcjid = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
            }
            List<ZaoJia_GC_Dezc> resultdwgj = DbEntrance.getInstance().GetRcjDezc(strDekID, strClbh, maxrcjid);

            if (resultdwgj.Any())
            {
                SetYgzDej(xmpro, dwgc, resultdwgj);
                // Uses the same RcjLbMx-not-0 filter as JiaRuGJJXF, but also marks IsFu rows as
                // IsPbfz. It skips ChuliDezc entirely when nothing was fetched.
                foreach (var c in resultdwgj.Where(h => h.RcjLbMx != 0))
                {
                    c.Ysid = zhys.Ysid;
                    c.RcjID_pb = dezc.RcjID;
                    if (c.IsFu)
                        c.IsPbfz = true;
                    dwgc.dwgc_data.gZhys.gDicDezc.Insert(dwgc.dwgc_data.gZhys.gDicDezc.IndexOf(dezc) + 1, c);
                }
                GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
                if (cmd != null)
                {
                    // The undo filter matches the insert filter (RcjLbMx not 0), so the rows
                    // recorded here are the rows actually inserted.
                    cmd.AddData(resultdwgj.Where(h => h.RcjLbMx != 0).ToArray(), Operate.Add, true);
                }
            }
        }
        #endregion 加入工料机信息(机械进场费分摊垂脚取费)
        #region 非权威取价车间子目
        /// <summary>
        /// 非权威取价车间子目
        /// </summary>
        public void JiaRuChaoGaoRCJ(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, ZaoJia_GC_Zhys zhys, List<int> listYSID, UndoRedoData cmd = null)
        {
            try
            {
                int maxrcjid = 1;
                //有可能是空的
                if (zhys.ListRcj.Any())
                {
                    maxrcjid = zhys.ListRcj.Select(h => h.RcjID).Max() + 1;
                }
                List<ZaoJia_GC_Dezc> temp = DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, maxrcjid);

                // When listYSID has entries, every RcjLb 1 or 3 row of this Ysid is recorded as
                // deleted and then removed, before the new rows are built.
                if (listYSID.Any())
                {
                    if (cmd != null)
                    {
                        cmd.AddData(dwgc.dwgc_data.gZhys.gDicDezc.Where(h => h.Ysid == zhys.Ysid && (h.RcjLb == 1 || h.RcjLb == 3)).ToArray(), Operate.Del, true);
                    }
                    dwgc.dwgc_data.gZhys.gDicDezc.RemoveAll(h => h.Ysid == zhys.Ysid && (h.RcjLb == 1 || h.RcjLb == 3));
                }

                if (temp.Any())
                {
                    SetYgzDej(xmpro, dwgc, temp);
                    foreach (int i in listYSID)
                    {
                        // For each entry of listYSID, the helper is given the fetched rows that
                        // have RcjLb other than 2 and no positive RcjID_pb. Each entry gets its
                        // own set of rows from that call.
                        List<ZaoJia_GC_Dezc> listnew = EntityHelper.DeepCopyObjectWithSerializable(temp.Where(h => h.RcjLb != 2 && !(h.RcjID_pb > 0)).ToList());
                        foreach (var c in listnew)
                        {
                            // maxrcjid is incremented before use, so numbering starts two past the
                            // largest existing RcjID. With a largest RcjID of 10, maxrcjid is 11
                            // and the first new row gets 12.
                            maxrcjid++;
                            c.RcjID = maxrcjid;
                            c.Ysid = zhys.Ysid;
                            // Ysid_Gl takes the listYSID entry, and Dw is forced to "%". SpecLB
                            // becomes 1 for RcjLb 1 and 21 for any other kept RcjLb.
                            c.Ysid_Gl = i;
                            c.Dw = "%";

                            if (c.RcjLb == 1)
                            {
                                c.SpecLB = 1;
                            }
                            else
                            {
                                c.SpecLB = 21;
                            }

                            if (c.IsFu)
                                c.IsPbfz = true;

                            dwgc.dwgc_data.gZhys.gDicDezc.Add(c);
                        }
                        if (cmd != null)
                        {
                            cmd.AddData(listnew.ToArray(), Operate.Add, true);
                        }
                    }
                    // ChuliDezc runs once, after the rows for every listYSID entry have been
                    // added.
                    GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
                }
            }

            catch (Exception ex)
            {
            }
        }
        #endregion
        #region 加入工料机信息
        /// <summary>
        /// 加入工料机信息
        /// </summary>
        public void ZiMuFuZhi(ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listdezc)
        {
            // Each given row has Ysid_Gl reset to 0 and is appended as it is, without SetYgzDej
            // and without ChuliDezc.
            foreach (ZaoJia_GC_Dezc item in listdezc)
            {
                item.Ysid_Gl = 0;
            }
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(listdezc);
        }
        #endregion 加入工料机信息
        #region 加入工料机信息(2017.07.30)
        /// <summary>
        /// 加入工料机信息(2017.07.30)
        /// </summary>
        public void JiaRuGJRGCLJX_ZTB(XmProject_Data xmpro, ZaoJia_Property dwgc, string strDekID, string strDebh, ZaoJia_GC_Zhys zhys)
        {
            //有可能根据清单加入定额，在这里重新生成的定额id
            List<ZaoJia_GC_Dezc> resultdwgj = DbEntrance.getInstance().GetDezc(strDekID, strDebh, 1, 1);

            // Follows JiaRuGJRGCLJX up to SetJccJx and AddRange. It leaves out the Ysid_Gl pass,
            // ChuliDezc, scaling and the message.
            SetYgzDej(xmpro, dwgc, resultdwgj);
            foreach (ZaoJia_GC_Dezc c in resultdwgj)
            {
                c.Ysid = zhys.Ysid;
            }
            SetJccJx(resultdwgj);
            dwgc.dwgc_data.gZhys.gDicDezc.AddRange(resultdwgj);

            // Bzqsl copies Sl, with no factor applied. Skipped rows are percent-unit rows, rows
            // with RcjLbMx 1 or 2, and rows with a positive RcjID_pb; this check uses RcjID_pb,
            // not PbParent.
            foreach (ZaoJia_GC_Dezc xres in resultdwgj)
            {
                if (xres.Dw != "%" && xres.Dw != "％" && xres.RcjLbMx != 1 && xres.RcjLbMx != 2 && !(xres.RcjID_pb > 0))
                {
                    xres.Bzqsl = xres.Sl;
                }
            }
        }
        #endregion 加入工料机信息
        #region 跟进数据加载
        /// <summary>
        /// 按综合单价加入费用项
        /// </summary>
        public void JiaRuGJR_DLF(XmProject_Data xmpro, ZaoJia_Property dwgc, ZaoJia_GC_Zhys zhys, UndoRedoData cmd = null)
        {
            // Builds a single row from zhys: its Bh and Mc, Zhdj as both Dej and Xxj, Dw "元",
            // RcjLb 2, and 1 for Sl, DeHj and XHj. RcjID is not assigned and cmd is not used.
            ZaoJia_GC_Dezc dezc = new ZaoJia_GC_Dezc();
            dezc.Ysid = zhys.Ysid;
            dezc.Bh = zhys.Bh;
            dezc.Mc = zhys.Mc;
            dezc.Dw = "元";
            dezc.Dej = zhys.Zhdj;
            dezc.Xxj = zhys.Zhdj;
            dezc.Sl = 1;
            dezc.DeHj = 1;
            dezc.XHj = 1;
            dezc.RcjLb = 2;
            dwgc.dwgc_data.gZhys.gDicDezc.Add(dezc);
            GcDataArrange.ChuliDezc(xmpro, dwgc, zhys);
        }

        #endregion 跟进数据加载
        //默认设置人材机单价为异常值单价
        private void SetYgzDej(XmProject_Data xmpro, ZaoJia_Property dwgc, List<ZaoJia_GC_Dezc> listdezc)
        {
            // With a null dwgc nothing happens and the rows keep the prices they were fetched
            // with. Otherwise GcDataArrange.SetYgzDej is called with true.
            if (dwgc == null) return;
            GcDataArrange.SetYgzDej(xmpro, dwgc, listdezc, true);
        }
    }
}
