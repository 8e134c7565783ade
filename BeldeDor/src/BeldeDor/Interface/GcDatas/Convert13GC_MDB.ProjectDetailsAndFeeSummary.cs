/*
 * Copies rows from legacy Access tables, read through dbHelper over dbConnection, into the
 * in-memory collections under ZaoJia_Property.dwgc_data. LoadGclItems fills one cost category's
 * ListGclJss from GCLJS and uses BuildItemTree to link those items into parent and child levels.
 * LoadGcData empties and refills the other-item list, placing every GCMX row under one synthetic
 * root, and also the material, labour, machine and provisional lists. LoadSummaries fills the unit
 * summaries, rewrites formula text in summaries, cost categories and other items using NAME/RESULT
 * pairs from an XML file, sets category codes by fee name and then requests recalculation. Its
 * rewrite pass only reaches other items already in gDicQtxm, so GCMX rows are affected only if
 * LoadGcData ran first.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Linq.Expressions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Data.OleDb;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.IO;
using BeldeDor.WPF.ConvertData;
using System.Xml.Linq;

namespace BeldeDor.Interface.GcDatas
{
    /// <summary>
    /// 用来转历史 mdb数据  ==> sqlite
    /// </summary>
    public partial class Convert13GC_MDB
    {

        #region  加载系数:::: GCLJS  暂时未遇到数据


        /// <summary>
        /// 把系数加载进来
        /// </summary>
        /// <param name="ZWProperty"></param>
        /// <returns></returns>
        private string LoadGclItems(ZaoJia_Property ZWProperty, CostCategory tmpZhys)
        {

            CostItem tmpLjs = null;


            // The id is turned into text with "" + Ysid before it is compared with XS. Rows come
            // back ordered by XSID, and BuildItemTree links items in list order.
            DataTable GCLJSDT = dbHelper.GetDataTable(
                 dbConnection, CommandType.Text, "SELECT * FROM GCLJS WHERE XS=? ORDER BY XSID",
                 new OleDbParameter[] { new OleDbParameter("XS", "" + tmpZhys.Ysid) });

            // With no matching rows, ListGclJss is left as it was and the method still returns an
            // empty string.
            if (GCLJSDT.Rows.Count > 0)
            {

                foreach (DataRow dr in GCLJSDT.Rows)
                {
                    tmpLjs = new CostItem();

                    tmpLjs.Ysid = tmpZhys.Ysid;
                    tmpLjs.Bh = "";
                    tmpLjs.Mc = dr["XSMC"].ToString();
                    tmpLjs.Jss = dr["XSGS"].ToString();
                    // bool.Parse accepts only "True" or "False" (case-insensitive, surrounding
                    // spaces allowed). A value such as "1" or an empty cell throws
                    // FormatException, and nothing here catches it.
                    tmpLjs.IsCaogao = bool.Parse(dr["XSCG"].ToString());
                    tmpLjs.Wz = dr["XSWZ"].ToString();
                    tmpLjs.Xtsl = MathExtension.StringToDecimal(dr["XTSL"].ToString());
                    tmpLjs.Sl = MathExtension.StringToDecimal(dr["XSSL"].ToString());
                    tmpLjs.Isxj = bool.Parse(dr["XSXJ"].ToString());
                    // XSZF "1" gives header-kept mode at level 1. Any other value, including
                    // empty, gives level 2. This method never produces a level-3 item.
                    if (dr["XSZF"].ToString() == "1")
                    {
                        tmpLjs.IsBt = true;  //注释: true保留表头模式  false: 不保留表头模式 ,
                        tmpLjs.Cch = 1;
                    }
                    else
                    {
                        tmpLjs.IsBt = false;  //注释: true保留表头模式  false: 不保留表头模式 ,
                        tmpLjs.Cch = 2;
                    }

                    tmpZhys.ListGclJss.Add(tmpLjs);


                    // Each call resets and relinks every item added so far. The tree left after
                    // the last row therefore covers the whole list.
                    BuildItemTree(tmpZhys);

                }

            }






            // Returns an empty string on every path that completes.
            return "";
        }



        /// <summary>
        /// 把外部传进来的 上下级关系给他建立起来.//不可再 粗分成上下级;
        /// </summary>
        /// <param name="zhys">完整的每个喔庄园结构</param>
        private void BuildItemTree(CostCategory zhys)
        {

            // These hold the most recent level-1 and level-2 items seen while scanning the list in
            // order.
            CostItem tmpZjl1 = null;
            CostItem tmpZjl2 = null;

            // Links are cleared first so that running the method again does not add the same child
            // twice.
            foreach (var item in zhys.ListGclJss)
            {
                item.Parent = null;
                item.Children.Clear();
            }

            // Example with levels 1,2,3,2 for items A,B,C,D: B and D become children of A, and C
            // becomes a child of B. A level-3 item seen before any level 2 goes under the last
            // level 1. tmpZjl2 is not reset when a new level 1 appears, so a level 3 that follows
            // it still goes under the earlier level 2. Items with no earlier parent, or with Cch
            // outside 1–3, stay unlinked.
            foreach (var item in zhys.ListGclJss)
            {
                if (item.Cch == 1)
                {
                    tmpZjl1 = item;
                }
                if (item.Cch == 2)
                {
                    tmpZjl2 = item;
                    if (tmpZjl1 != null) { item.Parent = tmpZjl1; tmpZjl1.Children.Add(item); }
                }
                if (item.Cch == 3)
                {
                    if (tmpZjl2 != null) { item.Parent = tmpZjl2; tmpZjl2.Children.Add(item); }
                    else if (tmpZjl1 != null) { item.Parent = tmpZjl1; tmpZjl1.Children.Add(item); }
                }

            }

        }

        #endregion



        #region 给 工程明细 加载 .



        string LoadGcData(ZaoJia_Property ZWProperty)
        {

            OtherItem tmpModel = null;

            // Clearing first means each call replaces the list instead of appending to it.
            ZWProperty.dwgc_data.gQtxm.gDicQtxm.Clear();
            // 给项目管理增加一个 顶层 根节点默认的;
            OtherItem ROOTItem = new OtherItem();
            // The root is level 1, and every GCMX row below becomes its level-2 child and is also
            // added to the same flat list.
            ROOTItem.Sjxh = 1;
            ROOTItem.Xh = "";
            ROOTItem.Mc = "工程明细";
            ROOTItem.Dw = "";
            ROOTItem.Jsxh = 100;
            ROOTItem.Jsjc = "";
            ROOTItem.Cch = 1;
            ROOTItem.Xmlb = "20"; //状态  默认的
            ZWProperty.dwgc_data.gQtxm.gDicQtxm.Add(ROOTItem);


            DataTable GCMXDT = dbHelper.GetDataTable(
                 dbConnection, CommandType.Text, "SELECT * FROM GCMX", null);

            if (GCMXDT.Rows.Count > 0)
            {

                int i = 0;

                foreach (DataRow dr in GCMXDT.Rows)
                {
                    tmpModel = new OtherItem();
                    // i is incremented before use, so GCMX rows are numbered 1, 2, 3… and the
                    // first row shares Sjxh 1 with the root.
                    i++;
                    tmpModel.Sjxh = i;
                    tmpModel.Xh = dr["XH"].ToString();
                    tmpModel.Mc = dr["MC"].ToString();
                    tmpModel.Dw = dr["DW"].ToString();
                    // int.Parse throws on an empty or non-integer JSXH, which stops the whole
                    // load.
                    tmpModel.Jsxh = int.Parse(dr["JSXH"].ToString());
                    tmpModel.Jsjc = dr["JSJC"].ToString();
                    tmpModel.Xmlb = dr["zthgdwgc"].ToString();
                    tmpModel.Bz = dr["BZ"].ToString();
                    tmpModel.Je = MathExtension.StringToDecimal(dr["HJ"].ToString());
                    tmpModel.Cch = 2;

                    tmpModel.Parent = ROOTItem;
                    ROOTItem.Items.Add(tmpModel);

                    ZWProperty.dwgc_data.gQtxm.gDicQtxm.Add(tmpModel);
                }

            }



            /////加载 工程汇总 =======   金额构成
            ZWProperty.dwgc_data.gGchz.gDicJgcl.Clear();

            MaterialPrice tmpItem = null;

            // Materials are read in GCMX_XH order, and the list keeps that order.
            DataTable dt = dbHelper.GetDataTable(
                dbConnection, CommandType.Text, "SELECT * FROM JGCLB   ORDER BY GCMX_XH", null);

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    tmpItem = new MaterialPrice();
                    tmpItem.Xh = dr["XH"].ToString();
                    tmpItem.Bh = dr["BH"].ToString();
                    tmpItem.Mc = dr["MC"].ToString();
                    tmpItem.Gg = dr["GG"].ToString();
                    tmpItem.Dw = dr["DW"].ToString();
                    tmpItem.Sl = MathExtension.StringToDecimal(dr["SL"].ToString());
                    tmpItem.Dj = MathExtension.StringToDecimal(dr["DJ"].ToString());
                    tmpItem.Hj = MathExtension.StringToDecimal(dr["HJ"].ToString());
                    tmpItem.Bz = dr["BZ"].ToString();
                    ZWProperty.dwgc_data.gGchz.gDicJgcl.Add(tmpItem);
                }
            }

            ////加  分类费
            ZWProperty.dwgc_data.gQtxm.gDicJrgFl.Clear();
            ////加载 辅材;
            ZWProperty.dwgc_data.gQtxm.gDicJrg.Clear();

            LabourItem tmpitem;

            DataTable dt3 = dbHelper.GetDataTable(
                dbConnection, CommandType.Text, "SELECT * FROM JRGFJGCB   ORDER BY GCMX_XH", null);

            if (dt3.Rows.Count > 0)
            {
                foreach (DataRow dr in dt3.Rows)
                {
                    tmpitem = new LabourItem();
                    tmpitem.Sjxh = int.Parse(dr["XH1"].ToString());
                    tmpitem.Xh = dr["XH"].ToString();
                    tmpitem.Bh = dr["BH"].ToString();
                    tmpitem.Mc = dr["MC"].ToString();

                    tmpitem.Dw = dr["DW"].ToString();
                    tmpitem.Dj = MathExtension.StringToDecimal(dr["DJ"].ToString());
                    tmpitem.Sl = MathExtension.StringToDecimal(dr["SL"].ToString());
                    tmpitem.Hj = MathExtension.StringToDecimal(dr["HJ"].ToString());
                    tmpitem.Bz = "";

                    // int.Parse throws if zthgdwgc is empty or not an integer.
                    tmpitem.Xmlb = int.Parse(dr["zthgdwgc"].ToString());

                    // Category 10 is stored as 11. Every other value is kept unchanged.
                    if (tmpitem.Xmlb == 10)
                    {
                        tmpitem.Xmlb = 11;
                    }   //奖励


                    ZWProperty.dwgc_data.gQtxm.gDicJrg.Add(tmpitem);
                }
            }

            ////加载 费用; 
            ZWProperty.dwgc_data.gGchz.gDicJgjx.Clear();

            MachinePrice tmpjx;

            // dt2 is reused below for ZBSSB, after the machine rows have been copied.
            DataTable dt2 = dbHelper.GetDataTable(
                dbConnection, CommandType.Text, "SELECT * FROM JGJXB  ORDER BY GCMX_XH", null);

            if (dt2.Rows.Count > 0)
            {
                foreach (DataRow dr in dt2.Rows)
                {
                    tmpjx = new MachinePrice();
                    tmpjx.Xh = dr["XH"].ToString();
                    tmpjx.Bh = dr["BH"].ToString();
                    tmpjx.Mc = dr["MC"].ToString();
                    tmpjx.Gg = dr["GG"].ToString();
                    tmpjx.Dw = dr["DW"].ToString();
                    tmpjx.Sl = MathExtension.StringToDecimal(dr["SL"].ToString());
                    tmpjx.Dj = MathExtension.StringToDecimal(dr["DJ"].ToString());
                    tmpjx.Bz = dr["BZ"].ToString();
                    tmpjx.Sbzk = dr["SBZK"].ToString();
                    tmpjx.SbszPlace = dr["SBSZPLACE"].ToString();
                    // The ZJFBFB column is what gets stored in Zjf.
                    tmpjx.Zjf = MathExtension.StringToDecimal(dr["ZJFBFB"].ToString());

                    ZWProperty.dwgc_data.gGchz.gDicJgjx.Add(tmpjx);

                }
            }


            ZWProperty.dwgc_data.gGchz.gDicZbSs.Clear();
            dt2 = dbHelper.GetDataTable(
                dbConnection, CommandType.Text, "SELECT * FROM ZBSSB  ORDER BY XH", null);

            if (dt2.Rows.Count > 0)
            {
                foreach (DataRow dr in dt2.Rows)
                {
                    ProvisionalItem ss = new ProvisionalItem();
                    ss.Xh = dr["XH"].ToString();
                    ss.Mc = dr["MC"].ToString();
                    // ZBSSB rows supply no specification, so Gg is set to empty.
                    ss.Gg = "";
                    ss.Dw = dr["DW"].ToString();
                    ss.Sl = MathExtension.StringToDecimal(dr["SL"].ToString());
                    ss.Bz = dr["BZ"].ToString();

                    ZWProperty.dwgc_data.gGchz.gDicZbSs.Add(ss);
                }
            }

            return "";
        }



        #region 加分费费用汇总 .



        /// <summary>
        /// 加载 单位费用汇总数据;
        /// </summary>
        /// <param name="ZWProperty"></param>
        /// <returns></returns>
        string LoadSummaries(ZaoJia_Property ZWProperty)
        {

            // Summaries are replaced rather than appended on each call.
            ZWProperty.dwgc_data.gGchz.gDicDwhz.Clear();
            UnitSummary tmpItem = null;

            DataTable dt = dbHelper.GetDataTable(
                dbConnection, CommandType.Text, "SELECT * FROM GFMX", null);

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    tmpItem = new UnitSummary();
                    tmpItem.Sjxh = dr["XH1"].ToString();
                    tmpItem.FyMc = dr["name"].ToString();
                    tmpItem.Jsyj = dr["JSYJ"].ToString();
                    tmpItem.Jsgs = dr["GS"].ToString();
                    tmpItem.Fl = MathExtension.StringToDecimal(dr["FL"].ToString());
                    tmpItem.Jsxh = int.Parse(dr["JSXH"].ToString());
                    tmpItem.Je = MathExtension.StringToDecimal(dr["HZZJ"].ToString());
                    tmpItem.Xmlb = dr["ZTHGDWGC"].ToString();
                    ZWProperty.dwgc_data.gGchz.gDicDwhz.Add(tmpItem);
                }
            }


            // Although the name ends in .mdb, this file is opened with XmlHelper. Each child of
            // its "dwgc" element supplies a NAME and a RESULT attribute.
            string strFile = Path.Combine(DirHelper.DataDir, "sys_option.mdb");
            XmlHelper XH = new XmlHelper(strFile, false);

            XElement XElement = null;
            XElement = XH.XElement("dwgc");

            if (XElement != null)
            {

                // Children are applied in document order, so a later pair works on text already
                // rewritten. For example, A→B followed by B→C turns "A" into "C". If a child lacks
                // NAME or RESULT, or a searched field is null, an exception is thrown.
                foreach (XElement xEle1 in XElement.Elements())
                {
                    // A summary is selected when either Jsgs or Jsyj contains NAME, but only its
                    // Jsgs is rewritten.
                    var GS = from item in ZWProperty.dwgc_data.gGchz.gDicDwhz
                             where item.Jsgs.Contains(xEle1.Attribute("NAME").Value)
                                     || item.Jsyj.Contains(xEle1.Attribute("NAME").Value)
                             select item;
                    // ToList fixes the selected set before any item is changed.
                    foreach (UnitSummary item in GS.ToList())
                    {
                        item.Jsgs = item.Jsgs.Replace(xEle1.Attribute("NAME").Value,
                            xEle1.Attribute("RESULT").Value);
                    }

                    //更改 专业系数;
                    var XSM = from item in ZWProperty.dwgc_data.gZhys.gDicZjCsxm
                              where item.Jsjc.Contains(xEle1.Attribute("NAME").Value)
                              select item;
                    foreach (CostCategory item in XSM.ToList())
                    {
                        item.Jsjc = item.Jsjc.Replace(xEle1.Attribute("NAME").Value,
                            xEle1.Attribute("RESULT").Value);
                    }

                    //更改 强噢替显目;
                    var QTXM = from item in ZWProperty.dwgc_data.gQtxm.gDicQtxm
                               where item.Jsjc.Contains(xEle1.Attribute("NAME").Value)
                               select item;
                    foreach (OtherItem item in QTXM.ToList())
                    {
                        item.Jsjc = item.Jsjc.Replace(xEle1.Attribute("NAME").Value,
                            xEle1.Attribute("RESULT").Value);
                    }
                }
            }




            //把 高级 类别判断一下.

            foreach (UnitSummary item in ZWProperty.dwgc_data.gGchz.gDicDwhz)
            {
                // These checks are separate ifs, so a later match overwrites an earlier one.
                // "企业管理费和利润费" first gets 08/"0" and then ends as 06/GCFLFYY07. A name matching
                // none of them keeps the Xmlb read from ZTHGDWGC and its existing FyBh.
                if (item.FyMc.Contains("企业管理费") || item.FyMc.Contains("企业管理费和利润费"))
                {
                    item.Xmlb = "08";
                    item.FyBh = "0";
                }
                if (item.FyMc.Contains("增值税费"))
                {
                    item.Xmlb = "10";
                    item.FyBh = "GCFLFYY05";
                }
                if (item.FyMc.Contains("规费"))
                {
                    item.Xmlb = "12";
                    item.FyBh = "GCFLFYY06";
                }
                if (item.FyMc.Contains("暂估价")) //暂估价
                {
                    item.Xmlb = "14";
                    item.FyBh = "GCFLFYY0704";
                }
                if (item.FyMc.Contains("企业管理费和利润费"))
                {
                    item.Xmlb = "06";
                    item.FyBh = "GCFLFYY07";
                }
            }



            //计算出来之后，再更新;
            try
            {
                // The four switches run in order 4, 7, 8, 9. An exception from any one skips the
                // rest and is swallowed without notice.
                projectData.cal.CalQtxmSwitch(ZWProperty.GcGuid, 4);
                projectData.cal.CalQtxmSwitch(ZWProperty.GcGuid, 7);
                projectData.cal.CalQtxmSwitch(ZWProperty.GcGuid, 8);
                projectData.cal.CalQtxmSwitch(ZWProperty.GcGuid, 9);
            }
            catch
            {
            }
            // The flag is set even when recalculation threw above.
            ZWProperty.dwgc_data.gDicIsCal = true;

            return "";
        }



        #endregion





        #endregion




    }
}
