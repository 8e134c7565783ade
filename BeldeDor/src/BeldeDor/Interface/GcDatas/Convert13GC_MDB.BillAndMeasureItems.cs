/*
 * Reads cost records from database tables through dbHelper and dbConnection, turns each row into
 * model objects, and appends them to the lists under zaojia.dwgc_data.gZhys. LoadFbfxRecords fills
 * gDicFbfx from the FbCch 0 rows of ZaoJia_GC_Zhys, and fills gDicSptHfb from ZaoJia_GC_Spthfb.
 * For each row it calls LoadDezcTree and LoadGclItems, and can call LoadQdtzAndGznr to split the
 * tab-separated text columns. LoadCsxmRecords rebuilds the measure lists gDicDjCsxm (tagged Qdlb
 * 1) and gDicZjCsxm (tagged Qdlb 2), first removing entries with those tags so a repeat call does
 * not duplicate them. Every loader returns an empty string, and parse failures surface as
 * exceptions.
 */
using System;
using System.Collections.Generic;
using ActiproSoftware.Windows.Extensions;

namespace BeldeDor.Interface.GcDatas
{
    public partial class Convert13GC_MDB
    {
        /// <summary>
        /// Loads the top-level rows into gDicFbfx, then the Spthfb rows. Records are appended, not
        /// replaced, so calling it twice on the same zaojia duplicates them.
        /// </summary>
        private string LoadFbfxRecords(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property zaojia)
        {
            CostCategory dek = new CostCategory();
            // Resets the shared currentStep field before loading begins.
            currentStep = 0;
            // Only rows with FbCch = 0 are read, ordered by FxId, so gDicFbfx follows FxId order.
            System.Data.DataTable dtFbfx = this.dbHelper.GetDataTable(this.dbConnection, System.Data.CommandType.Text, "Select * From ZaoJia_GC_Zhys Where FbCch = 0 Order by FxId");
            if (dtFbfx.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in dtFbfx.Rows)
                {
                    dek = new CostCategory();
                    zaojia.dwgc_data.gZhys.gDicFbfx.Add(dek);

                    dek.Sjxh = int.Parse(dr["FxId"].ToString());
                    // Key and Ysid both come from JeId. int.Parse for Ysid throws if JeId is empty
                    // or beyond the int range, even when ulong.Parse succeeds.
                    dek.Key = ulong.Parse(dr["JeId"].ToString());
                    dek.Fbcch = int.Parse(dr["FbCch"].ToString());
                    dek.Ysid = int.Parse(dr["JeId"].ToString());
                    dek.Xh = dr["FxCod"].ToString();
                    dek.Bh = dr["FxBh"].ToString();
                    dek.Zhmc = dr["FxNam"].ToString();
                    dek.Dw = dr["FxUnt"].ToString();
                    dek.Mc = dr["FxMc"].ToString();
                    if (dek.Fbcch == 0)
                    {
                        dek.Mc = dr["FxNam"].ToString();
                    }
                    // An empty FxMc falls back to FxNam, so Mc is never left blank when FxNam has
                    // text.
                    if (dek.Mc == "") dek.Mc = dr["FxNam"].ToString();
                    dek.Qdtz = dr["QdTz"].ToString();
                    dek.QdGznr = dr["QdGzMs"].ToString();
                    dek.Qfid = 0;
                    dek.IsBzj = false;
                    dek.Tzbz = "";
                    dek.Zybj = dr["DekLbl"].ToString();
                    dek.Zmlb = dr["FxCaz"].ToString();
                    dek.Tzbz = "";
                    dek.Cgdw = dr["CgUnt"].ToString();
                    // FxCof must be a whole-number string; a value such as "1.5" makes int.Parse
                    // throw a FormatException and stops the whole load.
                    dek.Zhxs = int.Parse(dr["FxCof"].ToString());
                    dek.Zhdj = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxPri"].ToString());
                    // The value is rounded to 8 decimal places through a string before parsing,
                    // e.g. 1.234567896 becomes "1.23456790". Convert.ToDecimal throws if the
                    // column holds DBNull.
                    dek.Yssl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(string.Format("{0:F8}", Convert.ToDecimal(dr["FxTtlByj"])));
                    // Cysl takes the same FxPri column as Zhdj, but rounded to 8 decimals.
                    dek.Cysl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(string.Format("{0:F8}", Convert.ToDecimal(dr["FxPri"])));
                    dek.Sjgcl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxTtl"].ToString());
                    dek.Zhhj = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxTtl"].ToString());
                    // bool.Parse accepts only "True" or "False" (any case). A value such as "1" or
                    // an empty cell throws.
                    dek.IsSpt = bool.Parse(dr["IsSpt"].ToString());
                    dek.IsBengsong = bool.Parse(dr["ByjShw"].ToString());
                    dek.IsShaJiang = false;
                    dek.Gzlx = dr["FxNam"].ToString();
                    dek.Bz = dr["Bz"].ToString();
                    dek.Bzbh = dr["BzBh"].ToString();
                    dek.Qfjs = dr["FxJs"].ToString();
                    dek.Jsjc = dr["FxJs"].ToString();
                    dek.Ysid_Gl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToInt(dr["FxCid"].ToString());
                    dek.Glxs = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxScl"].ToString());
                    dek.BzXs = "定";
                    dek.Qfid = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToInt(dr["WorkMod"].ToString());
                    // TotalPrc is stored as a percentage and kept as a fraction, e.g. 12.5 becomes
                    // 0.125.
                    dek.Deqtffl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["TotalPrc"].ToString()) / 100;
                    // Only FbCch 0 rows get a DekID, which is derived from the DekLbl label; all
                    // other rows get an empty string.
                    if (dek.Fbcch == 0)
                    {
                        dek.DekID = BeldeDor.WPF.ZaoJia.Models.GcDatas.GcDataArrange.GetDekIDByZybj(dr["DekLbl"].ToString());
                    }
                    else
                    {
                        dek.DekID = "";
                    }
                    // Rows labelled TTL have feature editing turned off; every other label leaves
                    // it on.
                    if (dr["DekLbl"].ToString() == "TTL")
                    {
                        dek.QdtzEnable = false;
                    }
                    else
                    {
                        dek.QdtzEnable = true;
                    }
                    if (dek.Fbcch == 0)
                    {
                        // LoadDezcTree runs before the 9999 default below, so it sees Qfid exactly
                        // as read from WorkMod.
                        LoadDezcTree(zaojia, dek);
                        if (dek.Qfid == 0)
                        {
                            dek.Qfid = 9999;
                        }
                    }
                    // Runs for every row after all fields are set, so LoadGclItems sees the final
                    // values, including the Qfid default.
                    LoadGclItems(zaojia, dek);
                    if (dek.Fbcch == 5)
                    {
                        LoadQdtzAndGznr(zaojia, dr);
                    }
                }
            }

            // The whole Spthfb table is read with no filter or ordering.
            System.Data.DataTable dtSpthfb = this.dbHelper.GetDataTable(this.dbConnection, System.Data.CommandType.Text, "Select * From ZaoJia_GC_Spthfb");
            if (dtSpthfb.Rows.Count > 0)
            {
                // The list is created only when the table has rows; with an empty table, a null
                // list stays null.
                if (zaojia.dwgc_data.gZhys.gDicSptHfb == null)
                    zaojia.dwgc_data.gZhys.gDicSptHfb = new System.Collections.Generic.List<BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_SptHf>();
                foreach (System.Data.DataRow dr in dtSpthfb.Rows)
                {
                    BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_SptHf item = new BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_SptHf();
                    item.Ysid = int.Parse(dr["JeId"].ToString());
                    item.Debh = dr["DekBh"].ToString();
                    item.Debh1 = dr["DekBh1"].ToString();
                    item.Debh2 = dr["DekBh2"].ToString();
                    // GrpBl and ByjBl become the two ratio fields Bl1 and Bl2.
                    item.Bl1 = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["GrpBl"].ToString());
                    item.Bl2 = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["ByjBl"].ToString());
                    item.Debh = dr["DekBh"].ToString();
                    zaojia.dwgc_data.gZhys.gDicSptHfb.Add(item);
                }
            }
            return "";
        }

        private void PrepareZhys(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property zaojia, CostCategory dek)
        {

        }

        /// <summary>
        /// Rebuilds the per-item and total measure lists from two tables. Each new entry is tagged
        /// with Qdlb, and that tag drives the removal step at the start of the next call.
        /// </summary>
        private string LoadCsxmRecords(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property zaojia)
        {
            CostCategory dek = new CostCategory();
            // Before the reload, entries are cleared unless their Fbcch is 0 or 5. Entries marked
            // Qdlb 1 by this loop are also cleared, since they are rebuilt from the table below.
            zaojia.dwgc_data.gZhys.gDicDjCsxm.RemoveAll(x => (x.Fbcch != 0 && x.Fbcch != 5) || x.Qdlb == 1);
            System.Data.DataTable dtDek = this.dbHelper.GetDataTable(this.dbConnection, System.Data.CommandType.Text, "Select * From ZaoJia_GC_DekCsxm Order by FxId");
            if (dtDek.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in dtDek.Rows)
                {
                    dek = new CostCategory();
                    zaojia.dwgc_data.gZhys.gDicDjCsxm.Add(dek);

                    dek.Fbcch = int.Parse(dr["FbCch"].ToString());
                    dek.Ysid = int.Parse(dr["JeId"].ToString());
                    dek.Xh = dr["FxCod"].ToString();
                    dek.Bh = dr["FxBh"].ToString();
                    dek.Zhmc = dr["FxNam"].ToString();
                    dek.Dw = dr["FxUnt"].ToString();
                    dek.Mc = dr["FxMc"].ToString();
                    if (dek.Mc == "") dek.Mc = dr["FxNam"].ToString();
                    dek.Qdtz = dr["QdTz"].ToString();
                    dek.QdGznr = dr["QdGzMs"].ToString();
                    dek.Qfid = 0;
                    dek.IsBzj = false;
                    dek.Tzbz = "";
                    dek.Zybj = dr["DekLbl"].ToString();
                    dek.Zmlb = dr["FxCaz"].ToString();
                    dek.Tzbz = "";
                    dek.Cgdw = dr["CgUnt"].ToString();
                    dek.Zhxs = int.Parse(dr["FxCof"].ToString());
                    dek.Zhdj = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxPri"].ToString());
                    // Unlike LoadFbfxRecords, FxTtlByj and FxPri are parsed directly here, without
                    // rounding to 8 decimals.
                    dek.Yssl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxTtlByj"].ToString());
                    dek.Cysl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxPri"].ToString());
                    dek.Sjgcl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxTtl"].ToString());
                    dek.Zhhj = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxTtl"].ToString());
                    dek.IsSpt = bool.Parse(dr["IsSpt"].ToString());
                    dek.IsBengsong = bool.Parse(dr["ByjShw"].ToString());
                    dek.IsShaJiang = false;
                    dek.Ysid_Gl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToInt(dr["FxCid"].ToString());
                    dek.Glxs = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxScl"].ToString());
                    dek.BzXs = "定";
                    dek.Gzlx = dr["FxNam"].ToString();
                    dek.Qfjs = dr["FxJs"].ToString();
                    dek.Jsjc = dr["FxJs"].ToString();
                    dek.Bz = dr["Bz"].ToString();
                    // The Qdlb 1 tag marks these entries for removal by the RemoveAll above on the
                    // next reload.
                    dek.Qdlb = 1;
                    dek.Deqtffl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["TotalPrc"].ToString()) / 100;
                    dek.Qfid = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToInt(dr["WorkMod"].ToString());
                    if (dek.Fbcch == 0)
                    {
                        dek.DekID = BeldeDor.WPF.ZaoJia.Models.GcDatas.GcDataArrange.GetDekIDByZybj(dr["DekLbl"].ToString());
                    }
                    else
                    {
                        dek.DekID = "";
                    }
                    // As in LoadFbfxRecords, LoadDezcTree is called before a zero Qfid is replaced
                    // with 9999.
                    if (dek.Fbcch == 0)
                    {
                        LoadDezcTree(zaojia, dek);
                        if (dek.Qfid == 0)
                        {
                            dek.Qfid = 9999;
                        }
                    }
                    if (dr["DekLbl"].ToString() == "TTL")
                    {
                        dek.QdtzEnable = false;
                    }
                    else
                    {
                        dek.QdtzEnable = true;
                    }
                    // Feature and work-content text is not split into separate entries for these
                    // rows. Only LoadGclItems is called.
                    LoadGclItems(zaojia, dek);
                }
            }

            // Only entries tagged Qdlb 2 are cleared, so any other entries already in gDicZjCsxm
            // survive the reload.
            zaojia.dwgc_data.gZhys.gDicZjCsxm.RemoveAll(x => x.Qdlb == 2);
            System.Data.DataTable dtClcsjg = this.dbHelper.GetDataTable(this.dbConnection, System.Data.CommandType.Text, "Select * From ZaoJia_GC_Clcsjg Order by FxId");
            if (dtClcsjg.Rows.Count > 0)
            {
                foreach (System.Data.DataRow dr in dtClcsjg.Rows)
                {
                    dek = new CostCategory();
                    zaojia.dwgc_data.gZhys.gDicZjCsxm.Add(dek);

                    dek.Fbcch = int.Parse(dr["FbCch"].ToString());
                    dek.Ysid = int.Parse(dr["JeId"].ToString());
                    dek.Xh = dr["FxCod"].ToString();
                    dek.Bh = dr["FxBh"].ToString();
                    dek.Zhmc = dr["FxNam"].ToString();
                    dek.Dw = dr["FxUnt"].ToString();
                    dek.Mc = dr["FxMc"].ToString();
                    if (dek.Mc == "") dek.Mc = dr["FxNam"].ToString();
                    dek.Qdtz = dr["QdTz"].ToString();
                    dek.QdGznr = dr["QdGzMs"].ToString();
                    dek.Qfid = 0;
                    dek.IsBzj = false;
                    dek.Tzbz = "";
                    dek.Zybj = dr["DekLbl"].ToString();
                    dek.Zmlb = dr["FxCaz"].ToString();
                    dek.Tzbz = "";
                    dek.Cgdw = dr["CgUnt"].ToString();
                    dek.Zhxs = int.Parse(dr["FxCof"].ToString());
                    dek.Zhdj = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxPri"].ToString());
                    dek.Yssl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxTtlByj"].ToString());
                    dek.Cysl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxPri"].ToString());
                    dek.Sjgcl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxTtl"].ToString());
                    dek.Zhhj = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["FxTtl"].ToString());
                    // These rows have no flag columns read from the table; the three flags are
                    // fixed to false.
                    dek.IsSpt = false;
                    dek.IsBengsong = false;
                    dek.IsShaJiang = false;
                    dek.Gzlx = dr["FxNam"].ToString();
                    dek.Bz = dr["Bz"].ToString();
                    // Fl is filled only for this list, from PltFl. No DekID, LoadDezcTree or
                    // LoadGclItems step runs here, so Qfid stays 0.
                    dek.Fl = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(dr["PltFl"].ToString());
                    dek.Qfjs = dr["FxJs"].ToString();
                    dek.Jsjc = dr["FxJs"].ToString();
                    // The Qdlb 2 tag lets the RemoveAll above clear these rows on the next call.
                    dek.Qdlb = 2;
                }
            }

            return "";
        }

        /// <summary>
        /// Splits the QdTz and QdGzMs text of one row into feature entries and work-content
        /// entries, linked to the row by Ysid. It appends without clearing the target lists.
        /// </summary>
        private string LoadQdtzAndGznr(BeldeDor.WPF.ZaoJia.Models.ZaoJia_Property zaojia, System.Data.DataRow dr)
        {
            BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_Qdtz _qdtz = new BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_Qdtz();
            string qdtz = dr["QdTz"].ToString();
            string[] arr_qdtz = null;
            // QdTz holds groups of four tab-separated fields: feature, description, show flag and
            // wrap flag.
            arr_qdtz = qdtz.Split('\t');
            for (int i = 0; i < arr_qdtz.Length; i += 4)
            {
                // Incomplete trailing groups are skipped. For example, 6 fields give one entry and
                // fields 5 and 6 are ignored. An empty string splits into a single empty field and
                // adds nothing.
                if (arr_qdtz.Length >= i + 4)
                {
                    _qdtz = new BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_Qdtz();
                    _qdtz.Xmtz = arr_qdtz[i];
                    _qdtz.XmtzMs = arr_qdtz[i + 1];
                    _qdtz.IsShow = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToBool(arr_qdtz[i + 2]);
                    _qdtz.IsHuan = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToBool(arr_qdtz[i + 3]);
                    // JeId is parsed again for every entry, so a bad JeId throws even after the
                    // row loaded.
                    _qdtz.Ysid = int.Parse(dr["JeId"].ToString());
                    zaojia.dwgc_data.gZhys.gDicQdtz.Add(_qdtz);
                }
            }

            BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_QdGznr _gznr = new BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_QdGznr();
            string gznr = dr["QdGzMs"].ToString();
            string[] arr_gznr = null;
            // QdGzMs holds groups of three tab-separated fields: work content, show flag and wrap
            // flag.
            arr_gznr = gznr.Split('\t');
            for (int i = 0; i < arr_gznr.Length; i += 3)
            {
                // Same guard as above. With 7 fields, two entries are built and the seventh field
                // is dropped.
                if (arr_gznr.Length >= i + 3)
                {
                    _gznr = new BeldeDor.WPF.ZaoJia.Models.ZaoJia_GC_QdGznr();
                    _gznr.Gznr = arr_gznr[i];
                    _gznr.IsShow = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToBool(arr_gznr[i + 1]);
                    _gznr.IsHuan = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToBool(arr_gznr[i + 2]);
                    _gznr.Ysid = int.Parse(dr["JeId"].ToString());
                    zaojia.dwgc_data.gZhys.gDicQdGznr.Add(_gznr);
                }
            }
            return "";
        }
    }
}
