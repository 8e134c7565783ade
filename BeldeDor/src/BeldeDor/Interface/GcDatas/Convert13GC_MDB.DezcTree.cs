/*
 * Reads the rows that belong to one cost item from three groups of tables over the class's OleDb
 * connection and turns each row into a ZaoJia_GC_Dezc. The items are linked into the cost item and
 * into a shared collection. Main materials come from 材料表1 and auxiliary materials from 辅助材料表1.
 * Depending on 配比类别, auxiliary rows pull child and grandchild rows from 辅助材料表2. Machine rows come
 * from 机械表1, and each one pulls its own rows from 机械表2. The class counter currentStep numbers
 * every created item in creation order, depth first, so a parent's number is always lower than the
 * numbers of the children created under it.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ConvertData;
using System.Windows.Forms;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Runtime.CompilerServices;
using Beldedor.Lock;
using System.Data.OleDb;
using System.Data;

namespace BeldeDor.Interface.GcDatas
{
    public partial class Convert13GC_MDB
    {

        /// <summary>
        /// Loads the whole resource tree of zhys and returns its results through side effects. Each
        /// item is added to prop.dwgc_data.gZhys.gDicDezc, and most items are also added to
        /// zhys.ListRcj. Parent links are stored in DeParent, PbParent and RcjID_pb. The returned
        /// string is always empty. If any parse call throws, the exception leaves the method, and
        /// the items added before it stay in the collections.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        string LoadDezcTree(ZaoJia_Property prop, CostCategory zhys)
        {
            // The cost item's Ysid is the key that every query below filters on through 所属子目编码, so
            // only rows of this one item are loaded.
            int id = zhys.Ysid;
            //材料表1
            DataTable dTRcj = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select 物资编码,名称及规格,单位,单价,限价,数量,总价,控制量,标准单位定量,所属子目编码 from 材料表1 where 所属子目编码=" + id + " ", null);
            if (dTRcj.Rows.Count > 0)
            {
                foreach (DataRow dr in dTRcj.Rows)
                {
                    // Each main-material row becomes one item. It is added to both collections
                    // before its fields are filled. Because the collections hold the same object,
                    // the values set afterwards are visible there too.
                    ZaoJia_GC_Dezc rcj = new ZaoJia_GC_Dezc();
                    prop.dwgc_data.gZhys.gDicDezc.Add(rcj);
                    // currentStep is a class member, not a local, so numbering continues across
                    // calls. For example, if it is 10 on entry, the first item gets RcjID 11 and
                    // Sjxh 11.0.
                    currentStep++;
                    zhys.ListRcj.Add(rcj);
                    rcj.DeParent = zhys;
                    // The where clause means 所属子目编码 equals id here, so Ysid and Ysid_Gl both end
                    // up as zhys.Ysid. int.Parse throws if the text is not an integer.
                    rcj.Ysid = int.Parse(dr["所属子目编码"].ToString());
                    rcj.Sjxh = double.Parse(currentStep.ToString());
                    rcj.RcjID = currentStep;
                    rcj.Bh = dr["物资编码"].ToString();
                    rcj.Mc = dr["名称及规格"].ToString();
                    rcj.Dw = dr["单位"].ToString();
                    rcj.Dej = dr["单价"].ToString().StringToDecimal();
                    rcj.Xxj = dr["限价"].ToString().StringToDecimal();
                    rcj.Sl = dr["数量"].ToString().StringToDecimal();
                    rcj.DeHj = dr["总价"].ToString().StringToDecimal();
                    rcj.Desl = dr["控制量"].ToString().StringToDecimal();
                    rcj.Bzqsl = dr["标准单位定量"].ToString().StringToDecimal();
                    rcj.Ysid_Gl = int.Parse(dr["所属子目编码"].ToString());

                    // Items from 材料表1 get RcjLb 1. Auxiliary items later get 2 and machine items
                    // get 3, with XiShu 1 and RcjLbMx 0 as the starting values.
                    rcj.XiShu = 1;
                    rcj.RcjLb = 1;
                    rcj.RcjLbMx = 0;


                    // Only these exact codes get a nonzero SpecLB. Any other code resets it to 0,
                    // so the value never carries over from another item.
                    if (rcj.Bh == "TG010101")
                    {
                        rcj.SpecLB = 1;
                    }
                    else if (rcj.Bh == "TG030201")
                    {
                        rcj.SpecLB = 2;
                    }
                    else
                    {
                        rcj.SpecLB = 0;
                    }
                }
            }

            //辅料材料驱
            dTRcj = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select * from 辅助材料表1 where 所属子目编码=" + id + " ", null);
            if (dTRcj.Rows.Count > 0)
            {
                foreach (DataRow dr in dTRcj.Rows)
                {
                    // Auxiliary-material rows follow the same pattern as main materials and
                    // continue the same currentStep sequence. Every auxiliary item therefore gets
                    // a higher number than every main-material item of this cost item.
                    ZaoJia_GC_Dezc rcj = new ZaoJia_GC_Dezc();
                    prop.dwgc_data.gZhys.gDicDezc.Add(rcj);
                    currentStep++;
                    zhys.ListRcj.Add(rcj);
                    rcj.RcjID = currentStep;

                    rcj.Sjxh = double.Parse(currentStep.ToString());
                    rcj.Ysid = int.Parse(dr["所属子目编码"].ToString());
                    rcj.Bh = dr["物资编码"].ToString();
                    rcj.Mc = dr["名称及规格"].ToString();
                    rcj.Dw = dr["单位"].ToString();
                    rcj.Dej = dr["单价"].ToString().StringToDecimal();
                    rcj.Xxj = dr["限价"].ToString().StringToDecimal();
                    rcj.Sl = dr["数量"].ToString().StringToDecimal();
                    rcj.DeHj = dr["总价"].ToString().StringToDecimal();
                    rcj.Desl = dr["控制量"].ToString().StringToDecimal();
                    rcj.Ysid_Gl = int.Parse(dr["所属子目编码"].ToString());
                    // bool.Parse accepts only the text True or False, in any letter case. Any
                    // other text in 是否费用 throws a FormatException.
                    rcj.IsChaiFen = bool.Parse(dr["是否费用"].ToString());
                    rcj.Bzqsl = dr["标准单位定量"].ToString().StringToDecimal();
                    rcj.Tzbz = dr["调整备注"].ToString();
                    // Removes the two suffixes only when each is preceded by a line break, and
                    // keeps the rest of the note. For example, "X\r\n(调增)" becomes "X".
                    rcj.Tzbz = rcj.Tzbz.Replace("\r\n(调增)", "");
                    rcj.Tzbz = rcj.Tzbz.Replace("\r\n(调减)", "");

                    rcj.XiShu = 1;
                    rcj.RcjLb = 2;
                    rcj.RcjLbMx = 0;
                    // 配比类别 must parse as an integer here. The checks below compare its raw text
                    // instead, so they match only the exact strings "1" to "5" and "0".
                    rcj.PbLb = int.Parse(dr["配比类别"].ToString());


                    rcj.DeParent = zhys;

                    if (dr["配比类别"].ToString() == "1")
                    {
                        rcj.RcjLbMx = 1;
                    }
                    // Maps 配比类别 text to RcjLbMx: "2" gives 2, "3" or "4" give 3, and "5" gives 4.
                    // The checks run in sequence, so a later match replaces an earlier one.
                    if (dr["配比类别"].ToString() == "2")
                    {
                        rcj.RcjLbMx = 2;
                    }
                    if (dr["配比类别"].ToString() == "3" || dr["配比类别"].ToString() == "4" || dr["配比类别"].ToString() == "1")
                    {
                        rcj.RcjLbMx = 3;
                    }
                    if (dr["配比类别"].ToString() == "5")
                    {
                        rcj.RcjLbMx = 4;
                    }


                    rcj.PbLb = int.Parse(dr["配比类别"].ToString());

                    #region 子物
                    // Gives these two exact codes their own SpecLB values, and 0 to every other
                    // code.
                    if (rcj.Bh == "TG020102")
                    {
                        rcj.SpecLB = 11;
                    }
                    else if (rcj.Bh == "TG030601")
                    {
                        rcj.SpecLB = 12;
                    }
                    else
                    {
                        rcj.SpecLB = 0;
                    }
                    // This check runs after the code chain, so an item named 电杆 with unit 公斤 gets
                    // 13 even when its code matched above.
                    if (rcj.Mc == "电杆" && rcj.Dw == "公斤")
                    {
                        rcj.SpecLB = 13;
                    }

                    // Only 配比类别 "0" and "2" load nested rows. "4" and every other value leave the
                    // auxiliary item without children.
                    if (dr["配比类别"].ToString() == "0")
                    {
                        // Loads the 材料类别=1 rows of 辅助材料表2 that belong to this auxiliary item. The
                        // ? placeholder is bound to the parent's 物资编码. OleDb binds parameters by
                        // position, not by the name in the OleDbParameter.
                        DataTable Rcj3 = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select 物资编码,名称及规格,单位,单价,限价,数量,总价,控制量,标准单位定量 from 辅助材料表2 where 所属子目编码=" + id + " and 材料类别=1 and 所属物资编码=?", new OleDbParameter[] { new OleDbParameter("@wzbm", dr["物资编码"].ToString()) });
                        if (Rcj3.Rows.Count > 0)
                        {
                            foreach (DataRow dr3 in Rcj3.Rows)
                            {
                                // Each child is numbered right after its parent and earlier
                                // siblings. For example, a parent with RcjID 20 and two rows gives
                                // children 21 and 22, both with RcjID_pb 20 and PbParent set to
                                // the parent.
                                ZaoJia_GC_Dezc rcj3 = new ZaoJia_GC_Dezc();
                                prop.dwgc_data.gZhys.gDicDezc.Add(rcj3);
                                currentStep++;
                                zhys.ListRcj.Add(rcj3);
                                rcj3.RcjID = currentStep;
                                rcj3.Sjxh = double.Parse(currentStep.ToString());
                                rcj3.RcjID_pb = rcj.RcjID;
                                rcj3.PbParent = rcj;
                                rcj3.DeParent = zhys;
                                // Children inherit Ysid from the parent and get Ysid_Gl 0, IsFu
                                // true and PbLb 0. They are flagged as nested rather than
                                // top-level rows of the cost item.
                                rcj3.Ysid = rcj.Ysid;
                                rcj3.Bh = dr3["物资编码"].ToString();
                                rcj3.Mc = dr3["名称及规格"].ToString();
                                rcj3.Dw = dr3["单位"].ToString();
                                rcj3.Dej = dr3["单价"].ToString().StringToDecimal();
                                rcj3.Xxj = dr3["限价"].ToString().StringToDecimal();
                                rcj3.Sl = dr3["数量"].ToString().StringToDecimal();
                                rcj3.DeHj = dr3["总价"].ToString().StringToDecimal();
                                rcj3.Desl = dr3["控制量"].ToString().StringToDecimal();
                                rcj3.Ysid_Gl = 0;

                                rcj3.IsChaiFen = false;
                                rcj3.RcjLb = 2;
                                rcj3.RcjLbMx = 0;
                                rcj3.PbLb = 0;

                                rcj3.IsFu = true;
                            }
                        }
                    }
                    else if (dr["配比类别"].ToString() == "4")
                    {

                    }
                    else if (dr["配比类别"].ToString() == "2")
                    {
                        // For 配比类别 "2", up to three groups of rows are loaded in a fixed order:
                        // 材料类别=3, then 材料类别=4, then fee rows. That order decides their RcjID
                        // values.
                        DataTable Rcj3 = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select 物资编码,名称及规格,单位,单价,限价,数量,总价,控制量,标准单位定量 from 辅助材料表2 where 材料类别=3 and 所属子目编码=" + id + " and 所属物资编码=?", new OleDbParameter[] { new OleDbParameter("@wzbm", dr["物资编码"].ToString()) });

                        #region 填装设备
                        if (Rcj3.Rows.Count > 0)
                        {
                            foreach (DataRow dr3 in Rcj3.Rows)
                            {
                                // Rows with 材料类别=3 become children with RcjLb 1, unlike the
                                // material-class children elsewhere, which get RcjLb 2.
                                ZaoJia_GC_Dezc rcj3 = new ZaoJia_GC_Dezc();
                                prop.dwgc_data.gZhys.gDicDezc.Add(rcj3);
                                currentStep++;
                                zhys.ListRcj.Add(rcj3);
                                rcj3.RcjID = currentStep;
                                rcj3.Sjxh = double.Parse(currentStep.ToString());
                                rcj3.RcjID_pb = rcj.RcjID;
                                rcj3.PbParent = rcj;
                                rcj3.DeParent = zhys;
                                rcj3.Ysid = rcj.Ysid;
                                rcj3.Bh = dr3["物资编码"].ToString();
                                rcj3.Mc = dr3["名称及规格"].ToString();
                                rcj3.Dw = dr3["单位"].ToString();
                                rcj3.Dej = dr3["单价"].ToString().StringToDecimal();
                                rcj3.Xxj = dr3["限价"].ToString().StringToDecimal();
                                rcj3.Sl = dr3["数量"].ToString().StringToDecimal();
                                rcj3.DeHj = dr3["总价"].ToString().StringToDecimal();
                                rcj3.Desl = dr3["控制量"].ToString().StringToDecimal();
                                rcj3.Ysid_Gl = 0;
                                rcj3.IsChaiFen = false;
                                rcj3.IsFu = true;
                                rcj3.RcjLb = 1;
                                rcj3.RcjLbMx = 0;
                                rcj3.PbLb = 0;
                            }
                        }
                        #endregion

                        #region 消耗性材料
                        // This query also selects 是否费用 and 配比类别, because each child here reads
                        // both and may load its own children.
                        Rcj3 = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select 物资编码,名称及规格,单位,单价,限价,数量,总价,控制量,标准单位定量,是否费用,配比类别 from 辅助材料表2 where 材料类别=4 and 所属子目编码=" + id + " and 所属物资编码=?", new OleDbParameter[] { new OleDbParameter("@wzbm", dr["物资编码"].ToString()) });
                        if (Rcj3.Rows.Count > 0)
                        {
                            foreach (DataRow dr3 in Rcj3.Rows)
                            {
                                ZaoJia_GC_Dezc rcj3 = new ZaoJia_GC_Dezc();
                                prop.dwgc_data.gZhys.gDicDezc.Add(rcj3);
                                currentStep++;
                                zhys.ListRcj.Add(rcj3);
                                rcj3.RcjID = currentStep;
                                rcj3.Sjxh = double.Parse(currentStep.ToString());
                                rcj3.RcjID_pb = rcj.RcjID;
                                rcj3.PbParent = rcj;
                                rcj3.DeParent = zhys;
                                rcj3.Ysid = rcj.Ysid;
                                rcj3.Bh = dr3["物资编码"].ToString();
                                rcj3.Mc = dr3["名称及规格"].ToString();
                                rcj3.Dw = dr3["单位"].ToString();
                                rcj3.Dej = dr3["单价"].ToString().StringToDecimal();
                                rcj3.Xxj = dr3["限价"].ToString().StringToDecimal();
                                rcj3.Sl = dr3["数量"].ToString().StringToDecimal();
                                rcj3.DeHj = dr3["总价"].ToString().StringToDecimal();
                                rcj3.Desl = dr3["控制量"].ToString().StringToDecimal();
                                rcj3.Ysid_Gl = 0;
                                // The child's fee flag comes from its row here, while the other
                                // child groups set it to a fixed value. The same bool.Parse rule
                                // applies.
                                rcj3.IsChaiFen = bool.Parse(dr3["是否费用"].ToString());
                                rcj3.IsFu = true;

                                rcj3.RcjLb = 2;
                                rcj3.RcjLbMx = 0;
                                rcj3.PbLb = int.Parse(dr3["配比类别"].ToString());

                                // A child whose 配比类别 is "0" loads grandchildren, which are matched
                                // on both the parent's code and this child's code.
                                if (dr3["配比类别"].ToString() == "0")
                                {
                                    // The two ? placeholders are bound in array order: first the
                                    // parent's 物资编码, then the child's 物资编码. Swapping the array
                                    // entries would swap the filters.
                                    DataTable Rcj4 = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select 物资编码,名称及规格,单位,单价,限价,数量,总价,控制量,标准单位定量 from 辅助材料表2 where 材料类别=4 and 所属子目编码=" + id + " and 所属物资编码=? and 所属子物资编码=?", new OleDbParameter[] { new OleDbParameter("@wzbm", dr["物资编码"].ToString()), new OleDbParameter("@zwzbm", dr3["物资编码"].ToString()) });
                                    if (Rcj4.Rows.Count > 0)
                                    {
                                        foreach (DataRow dr4 in Rcj4.Rows)
                                        {
                                            // Grandchildren are registered in gDicDezc and
                                            // numbered in the shared sequence. Each one links up
                                            // only through RcjID_pb, which holds the child's
                                            // RcjID, while Ysid comes from the top auxiliary item.
                                            ZaoJia_GC_Dezc rcj4 = new ZaoJia_GC_Dezc();
                                            prop.dwgc_data.gZhys.gDicDezc.Add(rcj4);
                                            currentStep++;
                                            rcj4.RcjID = currentStep;
                                            rcj4.Sjxh = double.Parse(currentStep.ToString());
                                            rcj4.RcjID_pb = rcj3.RcjID;
                                            rcj4.Ysid = rcj.Ysid;
                                            rcj4.Bh = dr4["物资编码"].ToString();
                                            rcj4.Mc = dr4["名称及规格"].ToString();
                                            rcj4.Dw = dr4["单位"].ToString();
                                            rcj4.Dej = dr4["单价"].ToString().StringToDecimal();
                                            rcj4.Xxj = dr4["限价"].ToString().StringToDecimal();
                                            rcj4.Sl = dr4["数量"].ToString().StringToDecimal();
                                            rcj4.DeHj = dr4["总价"].ToString().StringToDecimal();
                                            rcj4.Desl = dr4["控制量"].ToString().StringToDecimal();
                                            rcj4.Ysid_Gl = 0;
                                            rcj4.IsChaiFen = false;
                                            rcj4.RcjLb = 2;
                                            rcj4.RcjLbMx = 0;
                                            rcj4.PbLb = 0;
                                            rcj4.IsFu = true;
                                            // IsPbfz marks this third level, on top of the IsFu
                                            // flag that all nested rows carry.
                                            rcj4.IsPbfz = true;
                                        }
                                    }
                                }
                            }
                        }
                        #endregion

                        // Loads this item's fee rows: 是否费用 must equal -1 and 配比类别 must not be 4.
                        // 序号 is selected so each row can find its own 单耗 rows below.
                        Rcj3 = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select 物资编码,名称及规格,单位,单价,限价,数量,总价,控制量,标准单位定量,配比类别,序号 from 辅助材料表2 where 配比类别<>4 and 是否费用=-1 and 所属子目编码=" + id + " and 所属物资编码=?", new OleDbParameter[] { new OleDbParameter("@wzbm", dr["物资编码"].ToString()) });
                        if (Rcj3.Rows.Count > 0)
                        {

                            foreach (DataRow dr3 in Rcj3.Rows)
                            {
                                // Fee rows become children with RcjLb 3 and IsChaiFen true.
                                ZaoJia_GC_Dezc rcj3 = new ZaoJia_GC_Dezc();
                                prop.dwgc_data.gZhys.gDicDezc.Add(rcj3);
                                currentStep++;
                                zhys.ListRcj.Add(rcj3);
                                rcj3.RcjID = currentStep;
                                rcj3.Sjxh = double.Parse(currentStep.ToString());
                                rcj3.RcjID_pb = rcj.RcjID;
                                rcj3.PbParent = rcj;
                                rcj3.DeParent = zhys;
                                rcj3.Ysid = rcj.Ysid;
                                rcj3.Bh = dr3["物资编码"].ToString();
                                rcj3.Mc = dr3["名称及规格"].ToString();
                                rcj3.Dw = dr3["单位"].ToString();
                                rcj3.Dej = dr3["单价"].ToString().StringToDecimal();
                                rcj3.Sl = dr3["数量"].ToString().StringToDecimal();
                                rcj3.DeHj = dr3["总价"].ToString().StringToDecimal();
                                rcj3.Desl = dr3["控制量"].ToString().StringToDecimal();
                                rcj3.Ysid_Gl = 0;
                                rcj3.IsChaiFen = true;
                                rcj3.RcjLb = 3;
                                rcj3.RcjLbMx = 0;
                                rcj3.PbLb = 0;
                                rcj3.IsFu = true;

                                #region 单耗
                                // Loads the 配比类别=4 rows that share the parent code and this fee
                                // row's 序号. They are ordered by 物资编码, so the grandchildren get
                                // ascending RcjID values in code order.
                                DataTable Rcj4 = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select 物资编码,名称及规格,单位,单价,限价,数量,总价,控制量,标准单位定量 from 辅助材料表2 where 配比类别=4 and 所属子目编码=" + id + " and 所属物资编码=? and 序号=? order by 物资编码", new OleDbParameter[] { new OleDbParameter("@wzbm", dr["物资编码"].ToString()), new OleDbParameter("@xh", dr3["序号"].ToString()) });
                                if (Rcj4.Rows.Count > 0)
                                {
                                    foreach (DataRow dr4 in Rcj4.Rows)
                                    {
                                        // As in the previous grandchild group, these items are
                                        // linked to their fee row only through RcjID_pb and share
                                        // its Ysid.
                                        ZaoJia_GC_Dezc rcj4 = new ZaoJia_GC_Dezc();
                                        prop.dwgc_data.gZhys.gDicDezc.Add(rcj4);
                                        currentStep++;
                                        rcj4.RcjID = currentStep;
                                        rcj4.Sjxh = double.Parse(currentStep.ToString());
                                        rcj4.RcjID_pb = rcj3.RcjID;
                                        rcj4.Ysid = rcj.Ysid;
                                        rcj4.Bh = dr4["物资编码"].ToString();
                                        rcj4.Mc = dr4["名称及规格"].ToString();
                                        rcj4.Dw = dr4["单位"].ToString();
                                        rcj4.Dej = dr4["单价"].ToString().StringToDecimal();
                                        rcj4.Xxj = dr4["限价"].ToString().StringToDecimal();
                                        rcj4.Sl = dr4["数量"].ToString().StringToDecimal();
                                        // Desl is taken from 数量, the same column as Sl, rather
                                        // than from 控制量.
                                        rcj4.Desl = dr4["数量"].ToString().StringToDecimal();
                                        rcj4.Ysid_Gl = 0;
                                        rcj4.IsChaiFen = false;
                                        rcj4.RcjLb = 3;
                                        rcj4.RcjLbMx = 0;
                                        rcj4.PbLb = 0;

                                        rcj4.IsFu = true;
                                        rcj4.IsPbfz = true;
                                        // The unit text must equal 人工 exactly to give RcjLbMx 12.
                                        // Every other unit gives 11.
                                        if (dr4["单位"].ToString() == "人工")
                                        {
                                            rcj4.RcjLbMx = 12;
                                        }
                                        else
                                        {
                                            rcj4.RcjLbMx = 11;
                                        }
                                    }
                                }
                                #endregion
                            }
                        }

                    }
                    #endregion
                }
            }

            //机械材料取值如下机械1
            dTRcj = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select 序号,物资编码,名称及规格,型,单位,台班,单价,数量,总价,控制量,标准单位定量,所属子目编码 from 机械表1 where 所属子目编码=" + id + " ", null);
            // Machine rows select 序号 so each can load its own rows from 机械表2. Their numbering
            // continues after all material and auxiliary items.
            if (dTRcj.Rows.Count > 0)
            {
                foreach (DataRow dr in dTRcj.Rows)
                {
                    ZaoJia_GC_Dezc rcj = new ZaoJia_GC_Dezc();
                    prop.dwgc_data.gZhys.gDicDezc.Add(rcj);
                    currentStep++;
                    zhys.ListRcj.Add(rcj);
                    rcj.RcjID = currentStep;
                    rcj.Sjxh = double.Parse(currentStep.ToString());
                    rcj.DeParent = zhys;
                    rcj.Ysid = int.Parse(dr["所属子目编码"].ToString());
                    rcj.Bh = dr["物资编码"].ToString();
                    rcj.Mc = dr["名称及规格"].ToString();
                    rcj.Dw = dr["单位"].ToString();
                    rcj.Dej = dr["单价"].ToString().StringToDecimal();
                    rcj.Sl = dr["数量"].ToString().StringToDecimal();
                    rcj.DeHj = dr["总价"].ToString().StringToDecimal();
                    rcj.Desl = dr["控制量"].ToString().StringToDecimal();
                    rcj.Ysid_Gl = int.Parse(dr["所属子目编码"].ToString());


                    // Every machine item gets IsChaiFen true, RcjLb 3 and XiShu 1, whatever its
                    // row contains.
                    rcj.IsChaiFen = true;
                    rcj.Bzqsl = dr["标准单位定量"].ToString().StringToDecimal();

                    rcj.XiShu = 1;
                    rcj.RcjLb = 3;
                    rcj.RcjLbMx = 0;

                    #region 子机单独定制
                    // Three exact machine codes get SpecLB 21 to 23, and every other code gets 0.
                    // The 电杆/公斤 check afterwards overrides all of these with 24.
                    if (rcj.Bh == "JSGDQEL")
                    {
                        rcj.SpecLB = 21;
                    }
                    else if (rcj.Bh == "JSGDQFT")
                    {
                        rcj.SpecLB = 22;
                    }
                    else if (rcj.Bh == "JSYZZYA")
                    {
                        rcj.SpecLB = 23;
                    }
                    else
                    {
                        rcj.SpecLB = 0;
                    }
                    if (rcj.Mc == "电杆" && rcj.Dw == "公斤")
                    {
                        rcj.SpecLB = 24;
                    }
                    #endregion

                    // Loads the 机械表2 rows that share this machine row's 序号 within the same cost
                    // item, ordered by 物资编码. The one placeholder is bound to that 序号.
                    DataTable Rcj3 = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select 物资编码,名称及规格,单位,单价,限价,数量,总价,控制量 from 机械表2 where 所属子目编码=" + id + " and 序号=? order by 物资编码", new OleDbParameter[] { new OleDbParameter("@xh", dr["序号"].ToString()) });
                    if (Rcj3.Rows.Count > 0)
                    {
                        foreach (DataRow dr3 in Rcj3.Rows)
                        {
                            ZaoJia_GC_Dezc rcj3 = new ZaoJia_GC_Dezc();
                            // Children keeps only the first row loaded for this machine, as long
                            // as it was null before. The other rows are reached only through their
                            // PbParent and RcjID_pb links.
                            if (rcj.Children == null)
                            {
                                rcj.Children = rcj3;
                            }

                            prop.dwgc_data.gZhys.gDicDezc.Add(rcj3);
                            currentStep++;
                            zhys.ListRcj.Add(rcj3);
                            rcj3.RcjID = currentStep;
                            rcj3.Sjxh = double.Parse(currentStep.ToString());
                            rcj3.RcjID_pb = rcj.RcjID;
                            rcj3.PbParent = rcj;
                            rcj3.DeParent = zhys;
                            rcj3.Ysid = rcj.Ysid;
                            rcj3.Bh = dr3["物资编码"].ToString();
                            rcj3.Mc = dr3["名称及规格"].ToString();
                            rcj3.Dw = dr3["单位"].ToString();
                            rcj3.Dej = dr3["单价"].ToString().StringToDecimal();
                            rcj3.Xxj = dr3["限价"].ToString().StringToDecimal();
                            rcj3.Sl = dr3["数量"].ToString().StringToDecimal();
                            // The total is computed instead of read: 数量 times 单价, rounded to 2
                            // decimals with decimal's default banker's rounding. For example, 2.5
                            // × 4.33 = 10.825 becomes 10.82.
                            rcj3.DeHj = Math.Round(dr3["数量"].ToString().StringToDecimal() * dr3["单价"].ToString().StringToDecimal(), 2);
                            // Desl is set from 数量 as well, so Sl and Desl hold the same value for
                            // machine child rows.
                            rcj3.Desl = dr3["数量"].ToString().StringToDecimal();
                            rcj3.Ysid_Gl = 0;
                            rcj3.IsChaiFen = false;
                            rcj3.RcjLb = 3;
                            rcj3.RcjLbMx = 0;
                            rcj3.PbLb = 0;

                            rcj3.IsFu = true;
                            // Uses the same unit rule as the 单耗 rows: 人工 gives 12 and anything
                            // else gives 11.
                            if (dr3["单位"].ToString() == "人工")
                            {
                                rcj3.RcjLbMx = 12;
                            }
                            else
                            {
                                rcj3.RcjLbMx = 11;
                            }
                        }
                    }
                }
            }
            // The empty string is returned after all three passes. Callers get the loaded data
            // only through the collections and links filled above.
            return "";
        }

    }
}
