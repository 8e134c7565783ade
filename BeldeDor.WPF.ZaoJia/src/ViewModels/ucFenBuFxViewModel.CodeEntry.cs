/*
 * Interprets a code typed into one row of the dg_zhys grid and turns it into a change on that
 * row's CostItem3 item. The text is trimmed and upper-cased, then its leading characters pick a
 * path. A leading backquote opens the add dialog. A single "#" fills a default quantity or deletes
 * the row. Text with "[" or "?" goes to a query. Any other code first resolves a library id and
 * then goes to the JX, PB or CL handlers, or is looked up directly and written into the row. After
 * a direct lookup the row may get suffix-based quantity scaling, optional conversion items and a
 * view refresh.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Qdxm;
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using System.Windows;
using System.Windows.Forms;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFenBuFxViewModel:ModelBase,IDisposable
    {
        /// <summary>
        /// Returns true when the typed code was applied or accepted and false when a check rejects
        /// it. StrDekid may be passed in; left empty, it is resolved from the code or from the
        /// library combo. BolDanChuBZ only matters for the BzBh check that decides whether the
        /// conversion dialog opens.
        /// </summary>
        public bool ShuaXinYSS(string StrBianHao,int Row, bool BolDanChuBZ, string StrDekid="")
        {
            bool BolReturn;
            string StrFenbuGklB;
            string StrFenbuGkl;
            int intParm;
            string StrShowBianHao;
            // rd keeps the text as typed, untrimmed and in its original case. It is used only for
            // rows with a positive Fbcch, where it becomes Bh verbatim.
            var rd = StrBianHao;
            BolReturn = false;
            StrBianHao = StrBianHao.Trim();
            StrBianHao = StrBianHao.ToUpper();
            if (StrBianHao.Length < 0) return BolReturn;
            CostItem3 curGcManZgc;
            // Every later branch reads or writes this item, so Row must index an existing row of
            // dg_zhys.
            curGcManZgc = (CostItem3)DistributionView.dg_zhys.Rows[Row].DataItem;
            StrShowBianHao = gongChengViewModel.Dwgc_property.GetValue("C2_GCName", "");
            //判断是否新建审批式
            if (StrBianHao.IndexOf("`") == 0)
            {
                //新建审批式不能为第一层定额
                if (!ValidateRowPosition(Row-1,0))
                {
                    return false;
                }
                // The whole text, leading backquote included, is handed to AddItemFromDialog, and
                // its result is returned.
                return AddItemFromDialog(StrBianHao, Row);
            }


            //判断是否单位
            if (StrBianHao.IndexOf("#") == 0  &&   StrBianHao.IndexOf("##") != 0  &&  StrBianHao.IndexOf("#.") < 0 && curGcManZgc.Zmlb != "14" && curGcManZgc.Zmlb != "23")
            {
                //不能为第一层定额
                if (!ValidateRowPosition(Row-1,0))
                {
                    return false;
                }

                //检查是否独立费
                if (!GlobalZaoJia.gSet.UserDef.Basic.IsDuLiFei)
                {
                    //非独立费时判断是否简单独额


                    if (JianDanDE(false))
                    {
                        // A default quantity is derived only while Cysl is still zero, so a
                        // quantity already entered is kept.
                        if(curGcManZgc.Cysl == 0)
                        {
                            decimal bzsl ;
                            bzsl = 0;
                            // The default comes from the parent only when the parent passes
                            // IsLittleQd and IsSameCgdw matches the two Cgdw values. Otherwise
                            // bzsl stays 0 and the row is left as it was.
                            if (GcDataInitial.IsLittleQd(curGcManZgc.Parent) && GcFuctionHelper.IsSameCgdw(curGcManZgc.Cgdw,curGcManZgc.Parent.Cgdw))
                            {
                                if (curGcManZgc.Parent.IsBzj)
                                {
                                    bzsl = 1;
                                }
                                else
                                {
                                    // Besides copying the parent's Cysl, this path writes the note
                                    // text into Gcljss, but only while the GcTip column is
                                    // visible.
                                    bzsl = curGcManZgc.Parent.Cysl;
                                    if(DistributionView.dg_zhys.Columns["GcTip"].Visible)curGcManZgc.Gcljss = ("与清单一致");
                                }
                                
                            }

                            if(bzsl != 0)
                            {
                                curGcManZgc.Cysl = bzsl;
                                // For example, Cysl 10 with Zhxs 100 gives Yssl 0.1. A Zhxs of
                                // zero makes this decimal division throw.
                                curGcManZgc.Yssl = curGcManZgc.Cysl / curGcManZgc.Zhxs;
                            }
                        }
                        
                        // Returns true whether or not a default quantity was set. When
                        // JianDanDE(false) fails, the result is false.
                        return true;

                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // When IsDuLiFei is set, the whole branch reduces to DeleteSelectedItem(true).
                    return DeleteSelectedItem(true);
                }
            }


            //判断是否自定义单位
            if (StrBianHao.IndexOf("#") == 0 && StrBianHao.IndexOf("#.") < 0 && (curGcManZgc.Zmlb == "14" || curGcManZgc.Zmlb == "23"))
            {
                // Rows whose Zmlb is "14" or "23" reject every "#" code without "#.", "##" codes
                // included, before any library lookup.
                return false;
            }
            else if (StrBianHao.IndexOf("[") >= 0 || StrBianHao.IndexOf("?") >= 0)
            {
                if (!ValidateRowPosition(Row - 1, 0))
                {
                    return false;
                }
                // A "[" or "?" anywhere in the code sends it to DingEChaXun_WenHao after the
                // row-position check.
                return DingEChaXun_WenHao(StrBianHao);
            }
            else
            {
                // The library id is resolved in order: the passed value, then DingEBHChuLi, which
                // may also rewrite StrBianHao through ref, then the name selected in CmbDEK mapped
                // by FindDekIdByName.
                if (StrDekid == "") StrDekid = DingEBHChuLi(ref StrBianHao);
                if (StrDekid == "")
                {
                    if (gongChengViewModel.QuotaView.CmbDEK.SelectedItem != null)
                    {
                        StrDekid = FindDekIdByName(gongChengViewModel.QuotaView.CmbDEK.SelectedItem.ToString());
                    }
                }
                // Each of these three checks returns false before the row is touched.
                if (StrDekid == "") return false;
                if (!GcDataArrange.IsDeFileExist(StrDekid)) return false;
                if (!IsDekRegistered(StrDekid,true)) return false;
             
                // Rows with a positive Fbcch only get Bh set to the raw text rd. They skip the row
                // check and any lookup.
                if (curGcManZgc.Fbcch > 0)
                {
                    curGcManZgc.Bh = rd;
                    return true;
                }

                if (!ValidateRowPosition(Row-1,0))
                {
                    return false;
                }
                
                // Checks run in this order. A code with "*" goes to ShuaXinYSS_JX even if it also
                // holds a dot, so it never reaches the PB handler.
                if (StrBianHao.IndexOf("*") >= 0 || IsNewJXBH(StrBianHao))
                {
                    return ShuaXinYSS_JX(StrBianHao, Row, StrDekid);
                }

                if (StrBianHao.IndexOf(".") >= 0 && StrBianHao.IndexOf("##") < 0)
                {
                    // Dots are stripped before the handoff, so "12.34" becomes "1234". Codes that
                    // contain "##" skip this branch.
                    return ShuaXinYSS_PB(StrBianHao.Replace(".", ""), Row, StrDekid);
                }
                if (IsNewPBBH(StrBianHao))
                {
                    return ShuaXinYSS_PB(StrBianHao, Row, StrDekid);
                }
                // Codes longer than four characters without "##" go to ShuaXinYSS_CL. Only codes
                // of at most four characters, or ones containing "##", continue below.
                if (StrBianHao.Length > 4 && StrBianHao.IndexOf("##") < 0)
                {
                    return ShuaXinYSS_CL(StrBianHao, Row, StrDekid);
                }
                


                if (StrBianHao.IndexOf("##") < 0)
                {
                    // currentFileName is a field kept across calls. A "##" code stores a new
                    // prefix from its own text, and later short codes without "##" get that prefix
                    // prepended. The result of a short code therefore depends on which "##" code
                    // was entered before it.
                    StrBianHao = currentFileName + StrBianHao;
                }
                else
                {
                    currentFileName = StrBianHao.Left(StrBianHao.IndexOf("##", StringComparison.Ordinal) + 1);
                }

                //判断附加丁额


                string sBianHao = StrBianHao;
                StrFenbuGklB = "";
                StrFenbuGkl = "";
                intParm = 0;
               
                
                // A suffix of A2, A3 or A4 counts only when the code also holds "##". For example,
                // "XY##5A2" gives StrFenbuGkl "XY" and intParm 5, and StrBianHao becomes "XY##5".
                StrFenbuGklB = StrBianHao.Right(2).ToUpper();
                if ((StrFenbuGklB != "A2" && StrFenbuGklB != "A3" && StrFenbuGklB != "A4") || StrBianHao.IndexOf("##") < 0)
                {
                    StrFenbuGklB = "";
                }
                else
                {
                    StrFenbuGkl = StrBianHao.Left(StrBianHao.IndexOf("##"));
                    if (StrBianHao.Length > (StrBianHao.IndexOf("##") + 4))
                    {
                        // The number between "##" and the suffix becomes intParm. The substring
                        // starts just after "##" and runs to just before the two-letter suffix. A
                        // code with nothing between "##" and the suffix leaves intParm at 0.
                        intParm = Int32.Parse(StrBianHao.Substring(StrBianHao.IndexOf("##") + 2, StrBianHao.Length - StrBianHao.IndexOf("##") - 4));
                    }
                    StrBianHao = StrBianHao.Left(StrBianHao.Length - 2);
                }

            

              //启用新的定额计算
                int intX;
                decimal dcb;
                decimal Sstxs;
                bool isCt;
                // The engine is used only to evaluate the multiplier text after a backquote.
                Calcengine calcEngine = new Calcengine();

                dcb = 1;
                Sstxs = 1;
                isCt = false;
                // A backquote splits the code from a multiplier expression. With "1-1-1`2*1.5",
                // calcEngine evaluates "2*1.5" to 3 and the code becomes "1-1-1". A second backquote
                // after the first sets isCt, which routes the row through ApplyDwgjRowChange
                // instead of ApplyRowChange.
                intX = StrBianHao.IndexOf("`");
                if (intX >= 0)
                {
                    if (StrBianHao.Substring(intX + 1, StrBianHao.Length - intX - 1).IndexOf("`") >= 0)
                    {
                        isCt = true;
                    }
                    Sstxs = calcEngine.Evaluate(StrBianHao.Substring(intX + 1, StrBianHao.Length - intX - 1).Replace("`", ""));
                    dcb = Sstxs;
                    // dcb is the multiplier kept to three decimal places. It is later passed to
                    // the row-change methods and written back into the code when a glde value
                    // returns.
                    dcb = dcb.Round(3);
                    StrBianHao = StrBianHao.Substring(0, intX);
                }
                // Turns "ˉ" into "-" so the code can match the stored Debh form used by the lookup
                // below.
                StrBianHao = StrBianHao.Replace("ˉ", "-");
                // Only the first match from DwgjFromDebh is used.
                var entityDwgj = DbEntrance.getInstance().DwgjFromDebh(StrDekid, StrBianHao).FirstOrDefault();
                if (entityDwgj == null)
                {
                    // With no direct match, sBianHao is used. That copy was taken after any prefix
                    // was prepended but before the suffix was stripped and the backquote was split
                    // off. A false result returns false, and a true one falls through to the
                    // common tail.
                    if (ApplyFormulaSegments(sBianHao, StrDekid))
                    {
                        
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    List<DeHuanSuan> ListDeHuanSuan = null;
                    var IsNeedShow = false;
                    var isOk = false;
                    // The conversion dialog is considered only when IsBeiZhu is set. The checks
                    // stop at the first hit: BzBh together with BolDanChuBZ, or Glde, then
                    // GetDePb, GetDeZhuCai and GetHhl, so later queries are skipped once
                    // IsNeedShow is true.
                    if (GlobalZaoJia.gSet.UserDef.Basic.IsBeiZhu)
                    {
                        if (!string.IsNullOrEmpty(entityDwgj.BzBh) & BolDanChuBZ || !string.IsNullOrEmpty(entityDwgj.Glde))
                        {
                            IsNeedShow = true;
                        }
                        #region 判断该定额项目中的其他工料机是否可以换算
                        if(!IsNeedShow)
                        {

                            var ententList = DbEntrance.getInstance().GetDePb(StrDekid, entityDwgj.Debh, true);
                            if (ententList.Any())
                            {
                                IsNeedShow = true;
                            }
                        }

                        if (!IsNeedShow)
                        {
                            var entityList = DbEntrance.getInstance().GetDeZhuCai(StrDekid, entityDwgj.Debh);
                            if (entityList.Any())
                            {
                                IsNeedShow = true;
                            }
                        }

                        if (!IsNeedShow)
                        {
                            var entity = DbEntrance.getInstance().GetHhl(StrDekid, entityDwgj.Debh).FirstOrDefault();
                            if (entity != null)
                            {
                                IsNeedShow = true;
                            }
                        }
                        #endregion
                        if (IsNeedShow)
                        {
                            var frmHuansuan = new frmDingETChHS(DistributionView.gongchengView, entityDwgj,1);
                            frmHuansuan.Owner = gongChengViewModel.main;
                            frmHuansuan.ShowDialog();
                            // The conversion list and the OK flag are read after the modal dialog
                            // closes. They are applied further down only when both IsNeedShow and
                            // isOk hold.
                            ListDeHuanSuan = frmHuansuan.vm.ListDeHs.ToList();
                            isOk = frmHuansuan.m_bolOk;
                            if(!string.IsNullOrEmpty(frmHuansuan.m_strReturn_glde))
                            {
                                // With code "1-1", dcb 2 and a returned glde G, the code becomes
                                // "1-1`2?G". It then no longer equals Debh and takes the
                                // replacement branch below.
                                StrBianHao = StrBianHao+( dcb == 1?"":"`"+dcb )+ "?" + frmHuansuan.m_strReturn_glde;
                            }
                        }
                    }

                    // Only an exact match with the upper-cased Debh writes the library row
                    // directly. Any other form goes through ApplyFormulaSegments.
                    if (StrBianHao == entityDwgj.Debh.ToUpper())
                    {
                        #region

                        // The row is rewritten only if ShanChuDYJL_wgcl succeeds. If it fails,
                        // this block is skipped, but the tail below still runs and the method
                        // returns true.
                        if (gongChengViewModel.gcdataoperrate.ShanChuDYJL_wgcl(gongChengViewModel.Dwgc_property, curGcManZgc, cmd))
                        {
                            if (isCt)
                            {
                                // A second backquote in the multiplier text (isCt) selects the
                                // Dwgj variant. Both calls get the same 2 argument and the dcb
                                // multiplier.
                                ApplyDwgjRowChange(entityDwgj, Row, 2, StrDekid, dcb);
                            }
                            else
                            {
                                ApplyRowChange(entityDwgj, Row, 2, StrDekid, dcb);
                            }
                            StrHasShow = "";

                            if (StrFenbuGklB == "A2")
                            {
                                // The A2 suffix looks up coefficients by the prefix before "##"
                                // and intParm. They are treated as percentages: Sl 8 with Rgxs2 50
                                // gives 4. Entries priced in "元" or "考虑系数", with RcjLbMx 1, or
                                // with a PbParent are skipped. RcjLb 1, 2 and 3 use the labour,
                                // material and machinery coefficients, and Bzqsl is reset to the
                                // new Sl.
                                var entityAzZzFy = DbEntrance.getInstance().GetAzZzFy(StrDekid, StrFenbuGkl, intParm).FirstOrDefault();
                                if (entityAzZzFy != null)
                                {
                                    foreach (var entity in curGcManZgc.ListRcj)
                                    {
                                        if (entity.Dw != "元" && entity.Dw != "考虑系数" && entity.RcjLbMx != 1 && entity.PbParent==null)
                                        {
                                            if (entity.RcjLb == 1)
                                            {
                                                entity.Sl = (entity.Sl * entityAzZzFy.Rgxs2 / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                                                entity.Bzqsl = entity.Sl;
                                            }

                                            if (entity.RcjLb == 2)
                                            {
                                                entity.Sl =
                                                    (entity.Sl * entityAzZzFy.Clxs2 / 100).Round(
                                                        GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                                                entity.Bzqsl = entity.Sl;
                                            }

                                            if (entity.RcjLb == 3)
                                            {
                                                entity.Sl =
                                                    (entity.Sl * entityAzZzFy.Jxxs2 / 100).Round(
                                                        GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                                                entity.Bzqsl = entity.Sl;
                                            }
                                        }

                                    }
                                    // The name prefix is added only when a coefficient record was
                                    // found. With no record, quantities and name stay unchanged.
                                    curGcManZgc.Zhmc = "国内" + curGcManZgc.Mc;
                                    curGcManZgc.Mc = "国内" + curGcManZgc.Mc;
                                }
                            }
                            else if (StrFenbuGklB == "A4")
                            {
                                // A4 filters entries the same way as A2 but uses the coefficient
                                // fields ending in 1 and a different name prefix.
                                var entityAzZzFy = DbEntrance.getInstance().GetAzZzFy(StrDekid, StrFenbuGkl, intParm).FirstOrDefault();
                                if (entityAzZzFy != null)
                                {
                                    foreach (var entity in curGcManZgc.ListRcj)
                                    {
                                        if (entity.Dw != "元" && entity.Dw != "考虑系数" && entity.RcjLbMx != 1 && entity.PbParent == null)
                                        {
                                            if (entity.RcjLb == 1)
                                            {
                                                entity.Sl = (entity.Sl * entityAzZzFy.Rgxs1 / 100).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                                                entity.Bzqsl = entity.Sl;
                                            }

                                            if (entity.RcjLb == 2)
                                            {
                                                entity.Sl =
                                                    (entity.Sl * entityAzZzFy.Clxs1 / 100).Round(
                                                        GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                                                entity.Bzqsl = entity.Sl;
                                            }

                                            if (entity.RcjLb == 3)
                                            {
                                                entity.Sl =
                                                    (entity.Sl * entityAzZzFy.Jxxs1 / 100).Round(
                                                        GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                                                entity.Bzqsl = entity.Sl;
                                            }
                                        }

                                    }
                                    curGcManZgc.Zhmc = "直属" + curGcManZgc.Mc;
                                    curGcManZgc.Mc = "直属" + curGcManZgc.Mc;
                                }
                            }
                            else if (StrFenbuGklB == "A3")
                            {
                                // A3 needs no lookup: RcjLb 1 and 3 are halved, so Sl 3 becomes
                                // 1.5, and RcjLb 2 is set to zero. The entry filter matches A2 and
                                // A4.
                                foreach (var entity in curGcManZgc.ListRcj)
                                {
                                    if (entity.Dw != "元" && entity.Dw != "考虑系数" && entity.RcjLbMx != 1 && entity.PbParent == null)
                                    {
                                        if (entity.RcjLb == 1)
                                        {
                                            entity.Sl = (entity.Sl * 0.5m).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                                            entity.Bzqsl = entity.Sl;
                                        }
                                        if (entity.RcjLb == 2)
                                        {
                                            entity.Sl = 0;
                                            entity.Bzqsl = 0;
                                        }
                                        if (entity.RcjLb == 3)
                                        {
                                            entity.Sl = (entity.Sl * 0.5m).Round(GlobalZaoJia.gSet.SoftInfo.Precision.PreDeSl);
                                            entity.Bzqsl = entity.Sl;
                                        }
                                    }
                                }
                                curGcManZgc.Zhmc = "土方回采" + curGcManZgc.Mc;
                                curGcManZgc.Mc = "土方回采" + curGcManZgc.Mc;
                            }
                            // Conversion items are applied after any suffix scaling, so they act
                            // on the already adjusted quantities.
                            if (IsNeedShow & isOk)
                            {
                                ApplyExchangeItems(ListDeHuanSuan,curGcManZgc);
                            }
                            // Rows flagged IsChaoGao open a selection dialog for this row. After
                            // it closes, Cysl is reset to 1, Gcljss is cleared, and the chosen
                            // listYsid entries are added through JiaRuChaoGaoRCJ.
                            if (entityDwgj.IsChaoGao)
                            {
                                var frmZsz = new frmXuanZeChGFZM(DistributionView.gongchengView);
                                frmZsz.intLx = 1;
                                frmZsz.intRow = Row;
                                frmZsz.Owner = DistributionView.gongchengView.vm.main;
                                frmZsz.ShowDialog();
                                curGcManZgc.Cysl = 1;
                                curGcManZgc.Gcljss = "";

                                gongChengViewModel.gcdataoperrate.JiaRuChaoGaoRCJ(gongChengViewModel.xmProject_Data, gongChengViewModel.Dwgc_property,
                                    StrDekid, entityDwgj.Debh, curGcManZgc, frmZsz.listYsid);
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        //判断定额替换
                        if (ApplyFormulaSegments(StrBianHao, StrDekid))
                        {
                            // In the replacement branch, StrHasShow is cleared only when
                            // conversion items are applied.
                            if (IsNeedShow & isOk)
                            {
                                StrHasShow = "";
                                ApplyExchangeItems(ListDeHuanSuan,curGcManZgc);
                            }
                        }
                    }
                }


                // Every path that reaches this point recomputes Yssl from Cysl and Zhxs. The
                // active tab is then refreshed, the grid redrawn, and GenZongDingWei called.
                curGcManZgc.Yssl = curGcManZgc.Cysl / curGcManZgc.Zhxs;
                
                StrHasShow = "";
                RefreshActiveTab();
                DistributionView.dg_zhys.Invalidate();

                //WPF代码
                GenZongDingWei();
                // Returns true here even when ShanChuDYJL_wgcl declined the change.
                return true;
            }
        }
    }
}
