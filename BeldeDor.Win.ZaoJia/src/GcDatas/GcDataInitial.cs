/*
 * Sets up a project's unit-project data. The three GcDtInitial overloads hand their work to
 * GcDataInitialFile unchanged. NewGcInitial(project, dic) writes profession, fee id and tax method
 * into the unit-project node; when IsXm is false it also writes the project name and current
 * timestamps, then calls the second overload with the same dictionary. That overload stores its
 * settings and zeroes some rates under general taxation. It then rebuilds the indirect-fee
 * category list and fee rows from fee-standard data filtered by profession, marks a default
 * category and passes everything to ApplyFeeValues.
 */
using BeldeDor.Win.ConvertDataDb.GcDatas;
using BeldeDor.Win.ZaoJiaDb.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BeldeDor.Win.ZaoJia.GcDatas
{
	/// <summary>
	/// 工程数据初始化
	/// </summary>
	public partial class GcDataInitial
	{
        #region Constructors (1)
        /// <summary>
        ///构造函数
        ///</summary>
        public GcDataInitial()
		{

		}

		#endregion Constructors

		#region Methods (11)

		/// <summary>
		/// 初始化
		/// </summary>
		public static void GcDtInitial(XmProject_Data xmproject, bool isInit = true)
		{
			// Forwards both arguments unchanged, so isInit has whatever meaning GcDataInitialFile
			// gives it.
			GcDataInitialFile.GcDtInitialFile(xmproject, isInit);
		}

        /// <summary>
        /// 初始化
        /// </summary>
        public static void GcDtInitial(XmProject_Data xmproject, ZaoJia_Property dwdata, bool isInit = true)
        {
			GcDataInitialFile.GcDtInitialFile(xmproject, dwdata, isInit);
        }

		/// <summary>
		/// 初始化
		/// </summary>
		public static void GcDtInitial(ZaoJia_Property dwdata, bool isInit = true)
		{
			GcDataInitialFile.GcDtInitial(dwdata, isInit);
		}

		/// <summary>
		/// 新初始化方法代替1.1版本
		/// </summary>
		public static void NewGcInitial(XmProject_Data xmproject,Dictionary<string,string> dic, bool BolCs=true, bool BolGFSJ=true)
		{
			string StrZy = string.Empty;
			string StrQFID = string.Empty;
			string StrGclx = string.Empty;
			int IntZylb = 0;
            // The dictionary indexer throws KeyNotFoundException for a missing key, so "StrZY",
            // "FileQFID" and "计税方法" must all be present.
            StrZy = dic["StrZY"];
            StrQFID = dic["FileQFID"];
            StrGclx = dic["计税方法"];
			// Only the first node whose gClasstype equals the unit-project enum name is updated;
			// any later unit nodes are left alone.
			ZaoJia_Property fileDt = xmproject.gGcList.FirstOrDefault(o => o.gClasstype == EnumTreeItemType.单位工程.ToString());
            if (fileDt != null)
            {
                fileDt.SetValue("dwgc_data.TotalBase", "FileQFID", StrQFID);
                fileDt.SetValue("dwgc_data.TotalBase", "专业", StrZy);
                // The tax method is stored as a numeric code: text equal to the general-tax enum
                // name gives that member's integer value, and any other text, even empty, gives
                // the simplified-tax code.
                fileDt.SetValue("dwgc_data.TotalBase", "计税方法", StrGclx == EnumJSFF.一般计税法.ToString() ? EnumJSFF.一般计税法.GetHashCode().ToString() : EnumJSFF.简易计税法.GetHashCode().ToString());
            }
            // For non-Xm projects the project node's name becomes the profession text, and
            // gGcList[0] gets invariant-culture timestamps; an empty list would throw at that
            // index.
            if(!xmproject.IsXm)
            {
                fileDt = xmproject.gGcList.FirstOrDefault(o => o.gClasstype == EnumTreeItemType.项目.ToString());
                if (fileDt != null)
                {
                    fileDt.SetValue("dwgc_data.XmBase","项目名称",StrZy);
                }
                xmproject.gGcList[0].SetValue("dwgc_data.TotalBase", "UpdatedTime", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmproject.gGcList[0].SetValue("dwgc_data.TotalBase", "用户密码有效期起日", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmproject.gGcList[0].SetValue("dwgc_data.SyncSetions", "UpdatedTime", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmproject.gGcList[0].SetValue("dwgc_data.SyncHalfProgress", "UpdatedTime", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
                xmproject.gGcList[0].SetValue("dwgc_data.SyncHalfProgress", "用户密码有效期起日", DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }

			GcFuctionHelper.SetFile_Company(xmproject);
			// fileDt may have been reassigned to the project node above, so the unit node is
			// looked up again before the second overload is called.
			fileDt = xmproject.gGcList.FirstOrDefault(o => o.gClasstype == EnumTreeItemType.单位工程.ToString());
            if (fileDt != null)
            {
                // The second overload reads more keys from the same dictionary, so dic must also
                // hold "StrQFID", "StrGclx", "StrLb" and "间接费费".
                NewGcInitial(xmproject,fileDt, dic, BolCs, BolGFSJ);
            }
        }

			/// <summary>
			/// 新初始化方法代替1.1版本
			/// </summary>
			public static void NewGcInitial(XmProject_Data xmproject, ZaoJia_Property dwdata, Dictionary<string, string> dic, bool BolCs = true, bool BolGFSJ = true)
		{
            string StrQFID = string.Empty;
            string StrFileQFID = string.Empty;
            string StrZY = string.Empty;
            string StrGclx = string.Empty;
            string StrLb = string.Empty;
            StrQFID = dic["StrQFID"];
            StrFileQFID = dic["FileQFID"];
            StrZY = dic["StrZY"];
            StrGclx = dic["StrGclx"];
            StrLb = dic["StrLb"];
            string StrJJFF = string.Empty;
            string StrJSFF = string.Empty;
            StrJJFF = dic["间接费费"];
            StrJSFF = dic["计税方法"];
            string JsffCode = StrJSFF == EnumJSFF.一般计税法.ToString() ? EnumJSFF.一般计税法.GetHashCode().ToString() : EnumJSFF.简易计税法.GetHashCode().ToString();

			// With a null dwdata the method does nothing at all, and ApplyFeeValues is not called.
			if (dwdata != null)
			{
				GcFuctionHelper.SetFile_Company(xmproject);
                dwdata.SetValue("dwgc_data.TotalBase", "StrZY", StrZY);
				// The indirect-fee method becomes a code: "省外" gives its own value, and any other
				// text gives the 部颁 value.
				dwdata.SetValue("dwgc_data.TotalBase", "间接费费", StrJJFF == EnumJJFF.省外.ToString() ? EnumJJFF.省外.GetHashCode().ToString() : EnumJJFF.部颁.GetHashCode().ToString());
				dwdata.SetValue("dwgc_data.TotalBase", "计税方法", StrJSFF == EnumJSFF.一般计税法.ToString() ? EnumJSFF.一般计税法.GetHashCode().ToString() : EnumJSFF.简易计税法.GetHashCode().ToString());
				dwdata.SetValue("dwgc_data.TotalBase", "StrQFID", StrQFID);
				string strJsffCode = JsffCode;
				// Only under general taxation: BolCs zeroes Jsjc on measure items with that exact
				// name, and BolGFSJ zeroes hidden summary rows and sets the "shuijin" row to 0.09.
				if (strJsffCode == EnumJSFF.一般计税法.GetHashCode().ToString())
				{
					if (BolCs)
					{
						foreach (var item in dwdata.dwgc_data.gZhys.gDicZjCsxm.Where(z => z.CsXmMc == "其他适用简易计税方法").ToList())
						{
							item.Jsjc = "0";
						}
					}
					if (BolGFSJ)
					{
						//设置规费税金的进项用于抵扣税额为0
						foreach (var item in dwdata.dwgc_data.gGchz.gDicDwhz.Where(z => z.IsNoDispaly == true).ToList())
						{
							item.Jsyj = "0.00";
						}
						var gDicdw=dwdata.dwgc_data.gGchz.gDicDwhz.FirstOrDefault(z => z.Dwhzid == "shuijin");
						if (gDicdw != null)
						{
							gDicdw.Jsyj = "0.09";
						}
					}
                }
				int Zyid = GetZYLBID(StrZY);
				// The fee standard is looked up from the code written a few lines above, so that
				// SetValue must run first.
				var jjff = GlobalZaoJia.gSet.DeData.GetJjff(dwdata.GetValue("dwgc_data.TotalBase", "间接费费"));
                var listjjcx = jjff.JjcxList.Where(x => x.Zyid == Zyid);
				// Both lists are cleared so the rebuild replaces old data; the fixed "辅助工程" entry
				// (Qfid 0) then always sits at index 0.
				dwdata.dwgc_data.gJjcx.gJjcxList.Clear();
				dwdata.dwgc_data.gJjcx.gJjcx.Clear();
				ZaoJia_GC_JjcxList itemnn = new ZaoJia_GC_JjcxList
				{
					Mc = "辅助工程",
					Qfid = 0,
					Mrqf = false
				};
				dwdata.dwgc_data.gJjcx.gJjcxList.Add(itemnn);
				// Gclxdy must match both project type and profession; its ExceptQfid drops
				// categories and its Qfid picks the default.
				var Gclxdy = jjff.GclxdyList.FirstOrDefault(k => k.Gclx == StrGclx && k.Zy == StrZY);
				foreach (var result in listjjcx)
				{
					// A category is skipped when ExceptQfid, a comma-separated list of ids, holds
					// its Qfid.
					if (Gclxdy != null && !string.IsNullOrEmpty(Gclxdy.ExceptQfid))
					{
						if (Gclxdy.ExceptQfid.Split(',').Contains(result.Qfid.ToString()))
						{
							continue;
						}
					}
                    // First throws if no JsffList entry has Gclb equal to StrLb. When StrLb is
                    // reset below, the new value stays for every later category and this lookup.
                    var bfListJjcxDy = jjff.JsffList.First(x => x.Gclb == StrLb).JjcxFlList.Where(x => x.Gclx == result.Gclx).ToList();
                    if(bfListJjcxDy.Any())
                    {
                        var dlvalue = bfListJjcxDy.FirstOrDefault(z => z.Lb == StrLb);
                        if (dlvalue == null)
                        {
                            StrLb = bfListJjcxDy[0].Lb;
                        }
                    }
					itemnn = new ZaoJia_GC_JjcxList
					{
						Mc = result.Gclx,
						Qfid = result.Qfid,
						Gclb = StrLb,
						Mrqf = false,
						IsSelected = false
					};
					dwdata.dwgc_data.gJjcx.gJjcxList.Add(itemnn);
					// Fee rows are numbered 1..n per category in source order, and a rate row
					// matching both name and class overrides Fl.
					int xh = 0;
					foreach (var item in result.LstJjcxMx)
					{
						xh++;
						ZaoJia_GC_Jjcx Jjcx = new ZaoJia_GC_Jjcx
						{
							FyBh = item.Fybh,
							FyMc = item.Fymc,
							Jsgs = item.Jsgs,
							Fl = item.Fl,
							jsxh = item.Jsxh,
							Jsyj = item.Jsyj,
							Qfid = result.Qfid,
							Sjgs = item.Sjgs,
							sjxh = xh
						};
                        var bfListItem = bfListJjcxDy.FirstOrDefault(x => x.Mc == Jjcx.FyMc && x.Lb == StrLb);
                        if (bfListItem != null)
                        {
                            Jjcx.Fl = bfListItem.Fl;
                        }
						dwdata.dwgc_data.gJjcx.gJjcx.Add(Jjcx);
					}
				}

				// The Qfid 215 category is looked up in the whole JjcxList, not the
				// profession-filtered one, and appended only if the rebuild did not already add
				// it.
				var CandidateJjcx = jjff.JjcxList.FirstOrDefault(z => z.Qfid == 215);
				if (CandidateJjcx != null)
				{
					var listbf = dwdata.dwgc_data.gJjcx.gJjcxList.Where(k => k.Qfid == CandidateJjcx.Qfid).ToList();
					if (listbf.Any())
					{

					}
					else
					{
						StrLb = "安装工程";
						var result = CandidateJjcx;
						var dlvalue = jjff.JsffList.First(k => k.Gclb == StrLb).JjcxFlList.Where(l => l.Gclx == result.Gclx).ToList();
						var dlvalue1 = dlvalue.Select(o => o.Dl).ToList();
						// If none of the matching rate rows has Dl "安装工程", the class becomes the
						// first row's Dl; with no rows it stays "安装工程".
						if (!dlvalue1.Contains(StrLb) && dlvalue1.Any())
						{
							StrLb = dlvalue1[0];
						}
						ZaoJia_GC_JjcxList itemnn1 = new ZaoJia_GC_JjcxList
						{
							Mc = result.Gclx,
							Qfid = result.Qfid,
							Gclb = StrLb,
							Mrqf = false,
							IsSelected = false
						};
						dwdata.dwgc_data.gJjcx.gJjcxList.Add(itemnn1);
						int xh = 0;
						foreach (var item in result.LstJjcxMx)
						{
							xh++;
							ZaoJia_GC_Jjcx Jjcx = new ZaoJia_GC_Jjcx
							{
								FyBh = item.Fybh,
								FyMc = item.Fymc,
								Jsgs = item.Jsgs,
								Fl = item.Fl,
								jsxh = item.Jsxh,
								Jsyj = item.Jsyj,
								Qfid = result.Qfid,
								Sjgs = item.Sjgs,
								sjxh = xh
							};
							// Unlike the loop above, this rate override matches by fee name only,
							// ignoring class.
							var bfListDe = dlvalue.FirstOrDefault(z => z.Mc == Jjcx.FyMc);
							if (bfListDe != null)
							{
								Jjcx.Fl = bfListDe.Fl;
							}
							dwdata.dwgc_data.gJjcx.gJjcx.Add(Jjcx);
						}
					}
				}
				if (Gclxdy != null)
				{
					var olist = dwdata.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(ox => ox.Qfid == Gclxdy.Qfid);
					if (olist != null)
					{
						olist.IsSelected = true;
						olist.Mrqf = true;
					}

				}
				// If no category is selected (no Gclxdy, or its Qfid was not added), the first
				// real category at index 1 becomes the default, but IsSelected stays false.
				var oldItem = dwdata.dwgc_data.gJjcx.gJjcxList.FirstOrDefault(z => z.IsSelected == true);
				if (oldItem == null && dwdata.dwgc_data.gJjcx.gJjcxList.Count > 1)
				{
					dwdata.dwgc_data.gJjcx.gJjcxList[1].Mrqf = true;
				}
				ApplyFeeValues(xmproject, dwdata, Gclxdy, jjff, JsffCode, BolCs, BolGFSJ);
            }
		}
		#endregion Methods
	}
}
