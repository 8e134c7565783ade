/*
 * Reads a unit-project XML document into the cost model held by a ZaoJia_Property. GetFBFXGCL
 * walks the "dxmx" children of the "root" element. For each one it appends a CostItem3 to gDicFbfx
 * and a GcDwhzRecord to gDicDwhz, then hands the node to ParseBidItems. A second pass over
 * gDicFbfx then defaults quantities, derives purchase units and conversion factors, and fills in
 * quota and rate data. LoadZgjcl and LoadJpcl clear gDicZgjcl and gDicJpcl and refill them from
 * the children of "rcd" and "dj". Failures are shown in a message box and returned as false rather
 * than thrown.
 */
using BeldeDor.WPF.ZaoJia.Common;
using System;
using System.Linq;
using System.Xml;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsHFZhaoTouBiaoXML
    {
        #region 圆융뎠품刊샙쏜

        //뎠품혐잉뜩품
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool GetFBFXGCL(ref XmlNode DanWeiGCXML, int nType, ZaoJia_Property dwgc = null)
        {
            // Returns true only when the whole import finishes. A missing "root" element or any
            // exception shows an error box and returns false, and anything already added to dwgc
            // stays.
            try
            {
                XmlNode rootNode = null, node = null;
                GcDataOperate gco = new GcDataOperate();

                rootNode = DanWeiGCXML.SelectSingleNode("root");

                if (rootNode == null)
                {
                   MessageBox.Show("橄昑單누" + UnitProjectSerial + "댐궨書죗", "쑥獸", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }

                // Items whose Fbcch is -1 are dropped and the summary list is emptied, so the loop
                // below rebuilds gDicDwhz with one record per "dxmx" node.
                dwgc.dwgc_data.gZhys.gDicFbfx.RemoveAll(o => o.Fbcch == -1);
                dwgc.dwgc_data.gGchz.gDicDwhz.Clear();

                // The counter is 1-based, so each child is read with Item(k - 1). Children with
                // any other name are skipped.
                for (int k = 1; k <= rootNode.ChildNodes.Count; k++)
                {
                    if (rootNode.ChildNodes.Item(k - 1).Name == "dxmx")
                    {
                        node = rootNode.ChildNodes.Item(k - 1);

                        CostItem3 fbfx = new CostItem3();
                        // Ysid is a running counter on dwgc_data shared by every new item. If the
                        // counter is 41, this item gets 42.
                        dwgc.dwgc_data.Ysid += 1;
                        fbfx.Ysid = dwgc.dwgc_data.Ysid;
                        fbfx.Bh = node.Attributes.GetNamedItem("bh").Value;
                        fbfx.Mc = node.Attributes.GetNamedItem("mc").Value;
                        fbfx.Zhmc = fbfx.Mc;

                        // Code starts as the fbcode attribute. The switch below overwrites it only
                        // for the Xmlb values it lists, and any other value keeps fbcode.
                        fbfx.Code = node.Attributes.GetNamedItem("fbcode").Value;
                        fbfx.Zhhj = node.Attributes.GetNamedItem("hj1").Value.StringToDecimal();
                        fbfx.Xmlb = node.Attributes.GetNamedItem("xmlb").Value;
                        switch (fbfx.Xmlb)
                        {
                            case "쫳鑒" :
                                fbfx.Code = "GCLJZZ";
                                break;
                            case "헙셔륫" :
                                fbfx.Code = "FYDM2";
                                fbfx.Jsgs = "FYGS2";
                                break;
                            case "XMLB3" :
                                fbfx.Code = "FYDM3";
                                fbfx.Jsgs = "FYGS3";
                                break;
                            case "목블" :
                                fbfx.Code = "YSGLF";
                                break;
                            case "쌓뫘" :
                                fbfx.Code = "ZCZHH";
                                // Jsgs holds the hj1 total as text. When that total is 0, hj2 is
                                // parsed as a decimal and turned back into text instead.
                                fbfx.Jsgs = fbfx.Zhhj.ToString();
                                if (fbfx.Zhhj == 0)
                                {
                                    fbfx.Jsgs = node.Attributes.GetNamedItem("hj2").Value.StringToDecimal().ToString();
                                }
                                break;
                            case "휑퍅" :
                                break;
                            case "퓔匡헙셔륫" :
                                break;
                            case "혐슈꿨럿쀼" :
                                fbfx.Code = "ZJF";
                                fbfx.Jsgs = "헙셔륫쌈셕X1";
                                // This case also copies the total onto dwgc.Zzj. If several nodes
                                // reach it, the last one read sets the value.
                                dwgc.Zzj = fbfx.Zhhj;
                                break;
                        }

                        fbfx.Bz = node.Attributes.GetNamedItem("bz").Value;
                        fbfx.Qdlb = 0;
                        // Fbcch 1 keeps this item out of the Fbcch == 0 branch of the second pass
                        // and gives it Zybj "X1" there.
                        fbfx.Fbcch = 1;

                        // The item is added first. The same node is then recorded in the summary
                        // list and passed on, together with the whole document and mode 2.
                        dwgc.dwgc_data.gZhys.gDicFbfx.Add(fbfx);

                        //셕炬뎠품횅땍弄잚
                        LoadDwhz(dwgc, node);

                        //뒵잚袒숭숲暠逃
                        ParseBidItems(node, DanWeiGCXML, dwgc, 2);
                    }
                }

                // This pass covers every item in gDicFbfx, not only the ones built in the loop
                // above. It skips any item whose Fbcch is -1.
                foreach (CostItem3 zz in dwgc.dwgc_data.gZhys.gDicFbfx)
                {
                    if (zz.Fbcch == -1) continue;

                    // For these codes, a quantity of 0 becomes 1 before Cysl is derived below.
                    switch (zz.Code)
                    {
                        case "GCLJZZ":
                        case "YSGLF":
                        case "ZCZHH":
                        case "LDF":
                        case "ZLF":
                        case "ZJF":
                        case "ZJZF":
                        case "FYDM2":
                        case "FYDM3":
                        case "FYDM4":
                            EnsureDefaultQuantity(zz);
                            break;
                    }

                    if (zz.Fbcch != 0) zz.Zybj = "X1";

                    zz.QdtzEnable = false;
                    // The default factor is 1, so Cysl equals Yssl and Cgdw equals Dw unless a
                    // unit prefix below matches.
                    zz.Zhxs = 1;
                    zz.Cysl = zz.Yssl * Convert.ToDecimal(zz.Zhxs);
                    zz.Cgdw = zz.Dw;

                    // The prefix checks run in order and a later match overwrites an earlier one.
                    // For Dw "1000m", the "100" check sets 100 and then the "1000" check sets
                    // 1000. That leaves Cysl = Yssl * 1000 and Cgdw "m" once the four leading
                    // characters are cut off.
                    if (zz.Dw.Left(2) == "몹캘")
                    {
                        zz.Zhxs = 10;
                        zz.Cysl = zz.Yssl * Convert.ToDecimal(zz.Zhxs);
                        zz.Cgdw = zz.Dw.Right(zz.Dw.Length - 2);
                    }
                    if (zz.Dw.Left(4) == "10몹캘")
                    {
                        zz.Zhxs = 10;
                        zz.Cysl = zz.Yssl * Convert.ToDecimal(zz.Zhxs);
                        zz.Cgdw = zz.Dw.Right(zz.Dw.Length - 4);
                    }
                    if (zz.Dw.Left(3) == "100")
                    {
                        zz.Zhxs = 100;
                        zz.Cysl = zz.Yssl * Convert.ToDecimal(zz.Zhxs);
                        zz.Cgdw = zz.Dw.Right(zz.Dw.Length - 3);
                    }
                    if (zz.Dw.Left(4) == "1000")
                    {
                        zz.Zhxs = 1000;
                        zz.Cysl = zz.Yssl * Convert.ToDecimal(zz.Zhxs);
                        zz.Cgdw = zz.Dw.Right(zz.Dw.Length - 4);
                    }
                    if (zz.Dw.Left(5) == "10000")
                    {
                        zz.Zhxs = 10000;
                        zz.Cysl = zz.Yssl * Convert.ToDecimal(zz.Zhxs);
                        zz.Cgdw = zz.Dw.Right(zz.Dw.Length - 5);
                    }

                    // Items at level 0 get matched detail only when nType is 2. They then get a
                    // category and Zybj chosen by their Bh prefix.
                    if (zz.Fbcch == 0)
                    {
                        if (nType == 2) AddMatchedDetail(dwgc, zz);

                        //코삔돨잚謹呵겨凳륩앎
                        if (zz.Bh.Left(2) == "05") //셕炬亶星膠잚집＇앎，놓됴零凳륩앎
                        {
                            zz.Zmlb = "08건隣耀";
                            // Items whose Bh starts with "05" get an empty Zybj and no DekID.
                            zz.Zybj = "";
                        }
                        else
                        {
                            // Every other level-0 item takes the project code as DekID, and its
                            // Zybj is looked up from that code.
                            zz.DekID = ProjectCode;
                            zz.Zybj = GcDataArrange.GetZyBjByDekID(ProjectCode);
                            zz.Zmlb = "07뎠품";
                        }
                        // Only the first DwgjRecord found for the project code and the processed
                        // Bh is used. If none is found, Qfid keeps its earlier value.
                        DwgjRecord dwgj = DbEntrance.getInstance().DwgjFromDebh(ProjectCode, HardwareInfo.MingChengChuLi(zz.Bh), false).FirstOrDefault();

                        if (dwgj != null)
                        {
                            zz.Qfid = dwgj.QfID;
                        }
                        // A Qfid that is still 0 or negative falls back to SetFL_FromQfid. Its
                        // last argument is the inverse of SkipRecalculation.
                        if (zz.Qfid <= 0)
                            SetFL_FromQfid(XmProjectData, dwgc, zz, !SkipRecalculation);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // The exception text and UnitProjectSerial are shown, and false tells the caller
                // the import stopped partway.
                MessageBox.Show("뻘檄：" + ex.Message + " " + UnitProjectSerial + "뒈囹角쫳寧땐", "쑥獸", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        // 뎔땡혐잉角딜애뚤퓟딩櫓딜애敬댕둥鑒
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void EnsureDefaultQuantity(CostItem3 item)
        {
            // Only a zero Yssl is replaced, and both Yssl and Cysl become 1. In GetFBFXGCL, Cysl
            // is recomputed from Yssl right after this call.
            if(item.Yssl == 0){
                item.Yssl = 1;
                item.Cysl = 1;            
            }
        }
        //뒵못숲逃꽉鑒変鑒
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool LoadZgjcl(ref XmlNode DanWeiGCXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode rootNode = null, node = null;
                string strDWGCBH = string.Empty;

                rootNode = DanWeiGCXML.SelectSingleNode("rcd");

                if (rootNode == null)
                {
                    // A missing "rcd" element counts as success and leaves gDicZgjcl untouched.
                    // LoadJpcl instead returns false when "dj" is missing.
                    return true;
                }

                //왈璣돨잚謹눈답
                dwgc.dwgc_data.gGchz.gDicZgjcl.Clear();

                // Every child is read whatever its name. A child without one of these attributes
                // makes the read throw, the catch returns false, and the rows added so far stay in
                // the list.
                for (int k = 1; k <= rootNode.ChildNodes.Count; k++)
                {
                    node = rootNode.ChildNodes.Item(k - 1);
                    GcZgjclRecord zgjc = new GcZgjclRecord();

                    zgjc.Xh = node.Attributes.GetNamedItem("id").Value;
                    zgjc.Bh = node.Attributes.GetNamedItem("bh").Value;
                    zgjc.Mc = node.Attributes.GetNamedItem("mc").Value;
                    zgjc.Gg = node.Attributes.GetNamedItem("xh").Value;    //퓟목昑변鑒
                    zgjc.Dw = node.Attributes.GetNamedItem("dw").Value;
                    // dj, sl and hj are parsed separately, so Hj is taken as given and not
                    // computed from Dj times Sl.
                    zgjc.Dj = node.Attributes.GetNamedItem("dj").Value.StringToDecimal();
                    zgjc.Sl = node.Attributes.GetNamedItem("sl").Value.StringToDecimal(); //퓟목뎠품잚謹좆
                    zgjc.Hj = node.Attributes.GetNamedItem("hj").Value.StringToDecimal();
                    zgjc.Bz = node.Attributes.GetNamedItem("bz").Value;
                    dwgc.dwgc_data.gGchz.gDicZgjcl.Add(zgjc);
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("뻘檄：" + ex.Message + " " + UnitProjectSerial + "뒈囹붚혐鑒앴짼呵겨", "쑥獸", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        //뎁땍총숲逃꽉鑒変鑒
        [MethodImpl(MethodImplOptions.NoInlining)]
        private bool LoadJpcl(ref XmlNode DanWeiGCXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                XmlNode rootNode = null, node = null;
                string strDWGCBH = string.Empty;

                rootNode = DanWeiGCXML.SelectSingleNode("dj");

                if (rootNode == null)
                {
                    // A missing "dj" element returns false without a message, and gDicJpcl keeps
                    // its previous contents.
                    return false;
                }

                //왈璣돨잚謹눈답
                dwgc.dwgc_data.gGchz.gDicJpcl.Clear();

                // Each child becomes one CostJpclbItem, appended in document order after the list
                // is cleared.
                for (int k = 1; k <= rootNode.ChildNodes.Count; k++)
                {
                    node = rootNode.ChildNodes.Item(k - 1);
                    CostJpclbItem jpcl = new CostJpclbItem();

                    jpcl.Xh = node.Attributes.GetNamedItem("id").Value;
                    jpcl.Bh = node.Attributes.GetNamedItem("bh").Value;
                    jpcl.Mc = node.Attributes.GetNamedItem("mc").Value;
                    jpcl.Gg = node.Attributes.GetNamedItem("xh").Value;    //퓟목昑변鑒
                    jpcl.Dw = node.Attributes.GetNamedItem("dw").Value;
                    jpcl.Dj = node.Attributes.GetNamedItem("dj").Value.StringToDecimal();
                    jpcl.Sl = node.Attributes.GetNamedItem("sl").Value.StringToDecimal(); //퓟목뎠品잚謹좆
                    jpcl.Hj = node.Attributes.GetNamedItem("hj").Value.StringToDecimal();
                    jpcl.Bz = node.Attributes.GetNamedItem("bz").Value;
                    dwgc.dwgc_data.gGchz.gDicJpcl.Add(jpcl);
                }

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("뻘檄：" + ex.Message + " " + UnitProjectSerial + "뒈囹붚혐鑒앴짼呵겨", "쑥獸", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }
        //뎁땍답듐hzml뎁
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadDwhz(ZaoJia_Property dbwgc, XmlNode Dhzml1)
        {
            // There is no try block here, so a missing attribute throws into GetFBFXGCL's catch.
            // Je comes from hj1, the same attribute as the item's Zhhj, and Jsyj comes from bz.
            GcDwhzRecord dhzml = new GcDwhzRecord();

            dhzml.Xh = Dhzml1.Attributes.GetNamedItem("id").Value;
            dhzml.FyBh = Dhzml1.Attributes.GetNamedItem("bh").Value;
            dhzml.FyMc = Dhzml1.Attributes.GetNamedItem("mc").Value;
            dhzml.Je = Dhzml1.Attributes.GetNamedItem("hj1").Value.StringToDecimal();
            dhzml.Jsyj = Dhzml1.Attributes.GetNamedItem("bz").Value;
            dhzml.Xmlb = Dhzml1.Attributes.GetNamedItem("xmlb").Value;
            dbwgc.dwgc_data.gGchz.gDicDwhz.Add(dhzml);
        }
        #endregion
    }
}
