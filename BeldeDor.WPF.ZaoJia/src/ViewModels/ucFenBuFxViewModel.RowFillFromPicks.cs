/*
 * Fills one row of the distribution grid dg_zhys with an item the user picked: a quota record,
 * material, machine, mix, labour or blank entry. Each path first clears the row's CostItem3 with
 * QingKongRowOfYss. It then copies code, name, unit and fee-class fields from the picked item and
 * from the quota table whose DekId equals the passed id. Next it hands the row to a
 * gongChengViewModel.gcdataoperrate method together with the shared cmd. Finally
 * GcDataArrange.ChuliParentAndChildrenFbFx rebuilds parent/child links across the whole
 * Dwgc_property. DingEBHChuLi separately strips a table prefix from a quota code and returns that
 * table's id.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Views;
using System;
using System.Windows;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel : ModelBase, IDisposable
    {
        #region 方法

        //增加分部分项工程量序 
        private bool ApplyRowChange(object a, int row, int jobType, string id, decimal xishu1 = 1)
        {
            var id1 = id;
            // A valid row index is 0 to Count-1. An index outside that range, or a row whose item
            // is not a CostItem3, returns false with nothing changed, so the caller can tell
            // whether the row was filled.
            if (row < 0 || row > DistributionView.dg_zhys.Rows.Count - 1)
                return false;
            var  gj = DistributionView.dg_zhys.Rows[row].DataItem as CostItem3;
            if (gj == null)
                return false;
            // jobType picks the kind of item: 1 only clears the row, 2 expects a DwgjRecord, and 3
            // to 7 expect a DeRcjDetail. Any other value changes no field but still reaches the
            // rearrangement below and returns true.
            switch (jobType)
            {
                case  1:
                    QingKongRowOfYss(row);
                    break;
                case 2://加入定额
                {
                    QingKongRowOfYss(row);
                    var dedwgj = a as DwgjRecord;
                    // This fee-class entry is only used to decide later whether SetFL_FromQfid
                    // must assign fee rates from the Qfid.
                    var jjcx = gongChengViewModel.Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(t => t.Qfid == dedwgj.QfID);

                    //获取分部分项工程对应的定额表
                    var de = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(t => t.DekId == id1);
                    if (de != null)
                    {
                        // Ysid is read before DekID and the other fields are set and then written
                        // back, so the row keeps its id.
                        var ysid = gj.Ysid;
                        gj.Zybj = de.Zybj;
                        gj.DekID = dedwgj.DekID;
                        gj.Ysid = ysid;
                        // The coefficient is appended to the code only when it is not 1. For
                        // example, Debh A1-1 with xishu1 1.5 gives A1-1*1.5, and with xishu1 2
                        // gives A1-1*2.0 because of the one-decimal format.
                        gj.Bh = dedwgj.Debh +(xishu1 == 1 ? "" :  "*" + xishu1.ToString("##0.0"));
                        gj.Mc = dedwgj.Demc;
                        gj.Zhmc = dedwgj.Demc;
                        gj.Dw = dedwgj.Dw;
                        // The unit for quantities drops the conversion factor's text from the
                        // unit. For example, Dw 100m3 with a Zhxs that prints as 100 gives m3.
                        gj.Cgdw = dedwgj.Dw.Replace(dedwgj.Zhxs.ToString(),"");
                        gj.QdGznr = dedwgj.Gznr ?? "";
                        gj.Qfid = dedwgj.QfID;
                        gj.QdJsgz = "";
                        gj.Fbcch = 0;
                        gj.Qdlb = 0;
                        gj.Zmlb = "项目";
                        gj.Bzbh = dedwgj.BzBh;
                        gj.Zhxs = dedwgj.Zhxs;
                        RefreshDemcList(gj);
                        // Fee rates are set from the Qfid only when the project has no fee-class
                        // entry with that Qfid.
                        if (jjcx == null)
                            SetFL_FromQfid(gj);
                    }
                    // Adds the quota's sub-items from the database. It passes the coefficient and
                    // cmd along, so quantities and the item list are settled here.
                    gongChengViewModel.gcdataoperrate.AddGjItemsFromDb(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, id1,dedwgj.Debh,gj,xishu1,cmd);
                    // If the add left the quantity at zero, it is inherited from the parent. This
                    // only happens when the parent is a small list item whose unit matches this
                    // row's unit.
                    if (gj.Cysl==0)
                    {
                        decimal kyCysl=0;
                        var fclist=gj.Parent;
                        if (fclist!=null)
                        {
                            if (GcDataInitial.IsLittleQd(fclist) && GcFuctionHelper.IsSameCgdw(gj.Cgdw, fclist.Cgdw))
                            {
                                // A parent flagged IsBzj supplies 1. Otherwise the parent's own
                                // Cysl is used, and the row is labelled as a formula when the
                                // Gcljss column is visible.
                                if (fclist.IsBzj)
                                    kyCysl=1;
                                else
                                {
                                    kyCysl = fclist.Cysl;
                                    if (((RowCol) DistributionView.dg_zhys.Columns["Gcljss"]).IsVisible)
                                        gj.Gcljss = "计算式";
                                }
                            }
                        }

                        // With no usable parent value, kyCysl stays 0 and the quantity is left as
                        // the add call set it.
                        if (kyCysl!=0)
                        {
                            gj.Cysl = kyCysl;
                            // The budget quantity is the quantity divided by the conversion
                            // factor. For example, Cysl 250 with Zhxs 100 gives Yssl 2.5.
                            gj.Yssl = gj.Cysl/gj.Zhxs;
   
                        }
                    }

                }
                    break;
                case 3://加入材料
                {
                    QingKongRowOfYss(row);
                    var rcjdx = a as DeRcjDetail;
                    if (rcjdx != null)
                    {
                        // The fee class comes from the project's entry with this Tgdm. Qfid falls
                        // back to 0 when the entry is missing.
                        var dw = gongChengViewModel.Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(t => t.Tgdm == "分部分项工程费");

                        //获取分部分项工程对应的定额表
                        var yDeTbs =
                            GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(t => t.DekId == id1);
                        if (yDeTbs != null)
                        {
                            var ysid = gj.Ysid;
                            var zybj = yDeTbs.Zybj;
                            gj.DekID = id1;
                            gj.Zybj = zybj;
                            gj.Ysid = ysid;
                            gj.Bh = rcjdx.Bm;
                            gj.Mc = rcjdx.Mc;
                            gj.Zhmc = rcjdx.Mc;
                            gj.Dw = rcjdx.Dw;
                            gj.Cgdw = rcjdx.Dw;
                            gj.QdGznr = "";
                            gj.QdJsgz = "";
                            gj.Fbcch = 0;
                            gj.Qdlb = 0;
                            // Codes starting with 00A, compared ordinally at index 0, are marked
                            // as 子目 and all others as 材料. For example, 00A012 gives 子目.
                            gj.Zmlb = gj.Bh.IndexOf("00A", StringComparison.Ordinal) == 0 ? "子目" : "材料";
                            // Raw items use a conversion factor of 1, so Yssl and Cysl stay equal.
                            gj.Zhxs = 1;
                            gj.Qfid = dw == null ? 0 : dw.Qfid;
                            SetFL_FromQfid(gj);
                        }
                        // The material add also receives the picked DeRcjDetail itself, not only
                        // its code.
                        gongChengViewModel.gcdataoperrate.AddMaterialItem(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, id1,rcjdx.Bm, gj,cmd,rcjdx);
                    }
                }

                    break;
                case 4://加入机械
                {
                    QingKongRowOfYss(row);
                    var rcjdx = a as DeRcjDetail;
                    if (rcjdx != null)
                    {
                        var dw = gongChengViewModel.Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(t => t.Tgdm == "分部分项工程费");

                        //获取分部分项工程对应的定额表
                        var yDeTbs =GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(t => t.DekId == id1);
                        // The machine case fills the same fields as the material case but fixes
                        // the category to 机械.
                        if (yDeTbs != null)
                        {
                            var ysid = gj.Ysid;
                            var zybj = yDeTbs.Zybj;
                            gj.DekID = id1;
                            gj.Zybj = zybj;
                            gj.Ysid = ysid;
                            gj.Bh = rcjdx.Bm;
                            gj.Mc = rcjdx.Mc;
                            gj.Zhmc = rcjdx.Mc;
                            gj.Dw = rcjdx.Dw;
                            gj.Cgdw = rcjdx.Dw;
                            gj.QdGznr = "";
                            gj.QdJsgz = "";
                            gj.Fbcch = 0;
                            gj.Qdlb = 0;
                            gj.Zmlb = "机械";
                            gj.Zhxs = 1;
                            gj.Qfid = dw == null ? 0 : dw.Qfid;
                            SetFL_FromQfid(gj);
                        }

                        // AddJxItems receives the code Bm rather than the detail object.
                        gongChengViewModel.gcdataoperrate.AddJxItems(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, id1,rcjdx.Bm, gj,cmd);
                    }
                }

                    break;
                case 5://加入配比
                {
                    QingKongRowOfYss(row);
                    var rcjdx = a as DeRcjDetail;
                    if (rcjdx != null)
                    {
                        var dw = gongChengViewModel.Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(t => t.Tgdm == "分部分项工程费");

                        //获取分部分项工程对应的定额表
                        var yDeTbs =GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(t => t.DekId == id1);
                        // The mix case fills the same fields and sets the category to 配比.
                        if (yDeTbs != null)
                        {
                            var ysid = gj.Ysid;
                            var zybj = yDeTbs.Zybj;
                            gj.DekID = id1;
                            gj.Zybj = zybj;
                            gj.Ysid = ysid;
                            gj.Bh = rcjdx.Bm;
                            gj.Mc = rcjdx.Mc;
                            gj.Zhmc = rcjdx.Mc;
                            gj.Dw = rcjdx.Dw;
                            gj.Cgdw = rcjdx.Dw;
                            gj.QdGznr = "";
                            gj.QdJsgz = "";
                            gj.Fbcch = 0;
                            gj.Qdlb = 0;
                            gj.Zmlb = "配比";
                            gj.Zhxs = 1;
                            gj.Qfid = dw == null ? 0 : dw.Qfid;
                            SetFL_FromQfid(gj);
                        }
                        // AddPbItems completes the mix row using the code and cmd.
                        gongChengViewModel.gcdataoperrate.AddPbItems(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, id1,rcjdx.Bm, gj,cmd);
                    }
                }

                    break;
                case 6://人工

                {

                    QingKongRowOfYss(row);
                    var rcjdx = a as DeRcjDetail;
                    if (rcjdx != null)
                    {
                        var dw = gongChengViewModel.Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(t => t.Tgdm == "分部分项工程费");

                        //获取分部分项工程对应的定额表
                        var yDeTbs =
                           GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(t => t.DekId == id1);
                        if (yDeTbs != null)
                        {
                            var ysid = gj.Ysid;
                            var zybj = yDeTbs.Zybj;
                            gj.DekID = id1;
                            gj.Zybj = zybj;
                            gj.Ysid = ysid;
                            gj.Bh = rcjdx.Bm;
                            gj.Mc = rcjdx.Mc;
                            gj.Zhmc = rcjdx.Mc;
                            gj.Dw = rcjdx.Dw;
                            gj.Cgdw = rcjdx.Dw;
                            gj.QdGznr = "";
                            gj.QdJsgz = "";
                            gj.Fbcch = 0;
                            gj.Qdlb = 0;
                            // The labour row gets its category from the same 00A prefix test used
                            // for materials.
                            gj.Zmlb = gj.Bh.IndexOf("00A", StringComparison.Ordinal) == 0 ? "子目" : "材料";
                            gj.Zhxs = 1;
                            gj.Qfid = dw == null ? 0 : dw.Qfid;
                            SetFL_FromQfid(gj);
                        }
                        // AddRgItems completes the labour row using the code and cmd.
                        gongChengViewModel.gcdataoperrate.AddRgItems(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, id1,rcjdx.Bm, gj,cmd);
                    }
                }
                    break;
                case 7://加入空行
                {

                    QingKongRowOfYss(row);
                    // The blank entry still arrives as a DeRcjDetail and supplies the code, name
                    // and unit.
                    var xh = a as DeRcjDetail;
                    if (xh != null)
                    {
                        var jjcx = gongChengViewModel.Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(t => t.Tgdm == "分部分项工程费");

                        //获取分部分项工程对应的定额表
                        var yDeTbs =
                            GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(t => t.DekId == id1);
                        if (yDeTbs != null)
                        {
                            var ysid = gj.Ysid;
                            var zybj = yDeTbs.Zybj;
                            gj.DekID = id1;
                            gj.Zybj = zybj;
                            gj.Ysid = ysid;
                            gj.Bh = xh.Bm;
                            // The name gets a suffix meaning "no list name entered", which marks
                            // the row for the user to rename.
                            gj.Mc = xh.Mc + "（未输入清单名称）";
                            gj.Zhmc = xh.Mc + "（未输入清单名称）";
                            gj.Dw = xh.Dw;
                            gj.Cgdw = xh.Dw;
                            gj.QdGznr = "";
                            gj.QdJsgz = "";
                            gj.Fbcch = 0;
                            gj.Qdlb = 0;
                            gj.Zmlb ="机械";
                            gj.Zhxs = 1;
                            gj.Qfid = jjcx == null ? 0 : jjcx.Qfid;
                            SetFL_FromQfid(gj);
                        }
                        // JiaRuJX_Idle completes the blank row using the same arguments as the
                        // machine add.
                        gongChengViewModel.gcdataoperrate.JiaRuJX_Idle(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, id1,xh.Bm, gj,cmd);
                    }
                }
                    break;
            }

            // This runs for every accepted row, whichever case ran, so the tree stays consistent
            // after fields change.
            GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);
            return true;
        }



                              //增加分部分项工程量序 有子目
        private bool ApplyDwgjRowChange(object a, int row, int jobType, string id,decimal xishu1 = 1)
        {

            // Handles only the quota case, for quotas with sub-items. It mirrors case 2 of
            // ApplyRowChange except that it calls AddGjItemsWithZc.
            var id1 = id;
            if (row < 0 || row > DistributionView.dg_zhys.Rows.Count - 1)
                return false;
            var  gj = DistributionView.dg_zhys.Rows[row].DataItem as CostItem3;
            if (gj == null)
                return false;
            // Any jobType other than 2 changes no field, yet the rearrangement below still runs
            // and true is returned.
            switch (jobType)
            {

                case 2://加入定额
                {

                    QingKongRowOfYss(row);

                    var dedwgj = a as DwgjRecord;
                    var jjcx = gongChengViewModel.Dwgc_property.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(t => t.Qfid == dedwgj.QfID);

                    //获取分部分项工程对应的定额表
                    var de = GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(t => t.DekId == id1);
                    if (de != null)
                    {
                        var ysid = gj.Ysid;
                        gj.Zybj = de.Zybj;
                        gj.DekID = dedwgj.DekID;
                        gj.Ysid = ysid;
                        gj.Bh = dedwgj.Debh + (xishu1 == 1 ? "" : "*" + xishu1.ToString("##0.0"));
                        gj.Mc = dedwgj.Demc;
                        gj.Zhmc = dedwgj.Demc;
                        gj.Dw = dedwgj.Dw;
                        gj.Cgdw = dedwgj.Dw.Replace(dedwgj.Zhxs.ToString(),"");
                        gj.QdGznr = dedwgj.Gznr ?? "";
                        gj.Qfid = dedwgj.QfID;
                        gj.QdJsgz = "";
                        gj.Fbcch = 0;
                        gj.Qdlb = 0;
                        gj.Zmlb = "项目";
                        gj.Bzbh = dedwgj.BzBh;
                        gj.Zhxs = dedwgj.Zhxs;
                        RefreshDemcList(gj);
                        // As in ApplyRowChange, fee rates come from the Qfid only when no matching
                        // fee-class entry exists.
                        if (jjcx == null)
                            SetFL_FromQfid(gj);
                    }

                    // AddGjItemsWithZc is the only difference from the path in ApplyRowChange. It
                    // receives the same coefficient and cmd.
                    gongChengViewModel.gcdataoperrate.AddGjItemsWithZc(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property, id1,dedwgj.Debh, gj, xishu1, cmd);

                    if (gj.Cysl == 0)
                    {
                        decimal kyCysl = 0;
                        var fclist = gj.Parent;
                        if (fclist != null)
                        {
                            // The quantity is inherited only from a small list parent with the
                            // same unit. An IsBzj parent gives 1, and otherwise the parent's Cysl
                            // is used.
                            if (GcDataInitial.IsLittleQd(fclist) && GcFuctionHelper.IsSameCgdw(gj.Cgdw, fclist.Cgdw))
                            {
                                if (fclist.IsBzj)
                                    kyCysl = 1;
                                else
                                {
                                    kyCysl = fclist.Cysl;
                                    if (((RowCol)DistributionView.dg_zhys.Columns["Gcljss"]).IsVisible)
                                        gj.Gcljss = "计算式";
                                }
                            }
                        }

                        if (kyCysl != 0)
                        {
                            gj.Cysl = kyCysl;
                            // With Zhxs from the record, for example Cysl 3 and Zhxs 10, Yssl
                            // becomes 0.3.
                            gj.Yssl = gj.Cysl / gj.Zhxs;
                        }
                    }
                }
                    break;
            }
            GcDataArrange.ChuliParentAndChildrenFbFx(gongChengViewModel.Dwgc_property);
            return true;
        }


        /// <summary>
        /// Resets a row's descriptive fields before it is refilled. Bad indexes and non-CostItem3
        /// rows are ignored silently. Ysid, DekID, Cysl and Qfid are not touched, which lets
        /// callers keep the row's id and quantity.
        /// </summary>
        public  void QingKongRowOfYss(int row)
        {
            if (row < 0 || row > DistributionView.dg_zhys.Rows.Count - 1)
                return;
            var gj = DistributionView.dg_zhys.Rows[row].DataItem as CostItem3;
            if (gj == null)
                return;
            gj. IsBzj= false;
            gj.Xh = "";
            gj.Bh = "";
            gj.Mc = "";
            gj.Zybj = "";
            gj.Zhmc = "";
            gj.Zmlb = "";
            gj.Zmlx = -1;
            gj.Tzbz = "";
            gj.Dw = "";
            gj.Cgdw = "";
            // With Zhxs reset to 1, setting Yssl equal to Cysl keeps the rule Yssl = Cysl / Zhxs
            // true for the cleared row.
            gj.Yssl = gj.Cysl;
            gj.Zhxs = 1;
            gj.Ysid_Gl = 0;
            gj.QdJsgz = "";
            gj.QdGznr = "";
            gj.Qdtz = "";
            // The feature field is left enabled so that whatever fills the row next can write to
            // it.
            gj.QdtzEnable=true;
            gj.Gzlx = "";
            gj.Glxs = 0;
            gj. Fbcch= 0;
            // Special-item flags are cleared so that no markers from the previous content remain.
            gj.IsShaJiang = false;
            gj.IsSpt = false;
            gj.IsBengsong = false;

        }



        //定额编号处理
        public string DingEBHChuLi(ref string strdebh)
        {
            // strdebh is passed by reference. When a table matches, it is rewritten in place
            // without the prefix.
            var debhtemp = string.Empty;
            string strdekid = string.Empty;
            debhtemp = strdebh;
            // Takes the first quota table whose Tzz appears anywhere in the code, searched in
            // DeList order.
            var de =
                GlobalZaoJia.gSet.DeData.DeList.FirstOrDefault(t => debhtemp.IndexOf(t.Tzz) != -1);
            if (de != null)
            {
                // Removes as many leading characters as Tzz is long. For example, Tzz X and code
                // X1-5 leave 1-5.
                strdebh = debhtemp.Substring(de.Tzz.Length, debhtemp.Length- de.Tzz.Length);
                strdekid = de.DekId;
            }
            // Returns the matched table's DekId. With no match, it returns string.Empty and
            // strdebh is left unchanged.
            return strdekid;
        }



        #endregion
    }
}
