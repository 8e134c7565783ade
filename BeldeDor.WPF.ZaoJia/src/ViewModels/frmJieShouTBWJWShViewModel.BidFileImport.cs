/*
 * Creates and saves a project from bid-file data: a project template is loaded, the BidCheckInfo
 * and LandQuantity attributes of the first listed file's XML are copied into its first entry, and
 * then each entry of DwgcList is handled in order. Entries whose ZaoJiaProperty.Lb is 3 each get a
 * unit project built from another template, filled from that XML by one shared ClsZhaoTouBiaoXML,
 * optionally calculated, serialized and freed. Other entries rename or clone the project's second
 * entry. Any failed load, import or save returns null, and the project is written to StrFilePath
 * only at the end.
 */
using ActiproSoftware.Windows;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmJieShouTBWJWShViewModel : ModelBase
    {
		/// <summary>
		/// 接收投标文件
		/// </summary>
		/// <param name="StrFilePath">保存文件地址</param>
		/// <param name="DwgcList">单位工程列表</param>
		/// <param name="StrArea">类型区域</param>
		/// <param name="IsTscl">是否处理特殊材料</param>
		/// <param name="IsCal">是否计算</param>
		/// <returns>创建的实体</returns>
		public static XmProject_Data JieShouTbFile(string StrFilePath,List<ZaoJia_Property_Xz> DwgcList, string StrArea, bool IsJxzc, bool IsBzde, bool IsTscl, bool IsCal = true)
        {
            // The project template is loaded again on every call, so each import starts from its
            // own copy.
            string muban = DirHelper.DataDir + @"Xmxx\待提取文件\配置文件.cost";

            XmProject_Data xmData = null;
            if (!GcOpenSave.DeserializeXmProject(muban, ref xmData, true, true))
                return null;

            XmlDocument docXml = new XmlDocument();
            // With no resolver, the loader does not fetch external resources the XML refers to.
            docXml.XmlResolver = null;
            // Only the first entry's file is parsed, so DwgcList must hold at least one item; this
            // same document is later handed to RecZB for every unit.
            docXml.Load(DwgcList[0].FileTempPath);

            XmlNode doc = null;
            doc = docXml.SelectSingleNode("ShortBidDocument/BidCheckInfo");
            // gcInfo is the template's first entry; the template must also have a second entry,
            // which is used below.
            ZaoJia_Property gcInfo = xmData.gGcList[0];
            // The filter is matched by an exact string comparison with Path.GetExtension, which
            // includes the leading dot.
            ZtbFilter zTBFilter = GcFuctionHelper.GetZtbFilters().FirstOrDefault((ZtbFilter a) => Path.GetExtension(DwgcList[0].FileTempPath) == a.Keyword);
            if (zTBFilter != null)
            {
                gcInfo.SetValue("001", "10", zTBFilter.Keyword);
            }
            // GetNamedItem returns null for a missing attribute, so each attribute read here must
            // be present on BidCheckInfo.
            string strProjCode = doc.Attributes.GetNamedItem("id").Value; //4.1
            string strProjName = doc.Attributes.GetNamedItem("name").Value; //4.2
            string strBuildOrg = doc.Attributes.GetNamedItem("owner").Value; //2.1
            string xymc = doc.Attributes.GetNamedItem("owner").Value; //2.1
            string strYhzh = doc.Attributes.GetNamedItem("yhzh").Value; //2.3
            string strYhhm = doc.Attributes.GetNamedItem("yhhm").Value; //2.2

			string strVersionMoney = string.Empty;  //版本类型费用
			string strMarkFile = "flgc";  //清单xml文件后缀
			ClsZhaoTouBiaoXML CommonData = null;
			// For a list like [Lb 3, other, Lb 3, other], dwgcIndex ends at 2 (ProjectNumber "1",
			// then "2") and gcIndex ends at 2.
			int gcIndex = 0;  //当前是第几个，主要用于判断第一个单位工程文件的项目序号：123_0_3
			int dwgcIndex = 0;  // 当前是第几个，主要用于判断第一个单位工程文件的项目序号：123_1..._3

            string txmblx = doc.Attributes.GetNamedItem("blx").Value; //2.4
			if (txmblx == "高速版")
			{
				strVersionMoney = StringTable.StringLookup.GetString(81216);
			}
			else
			{
				strVersionMoney = StringTable.StringLookup.GetString(81224);
			}

            // When no branch below matches, strMarkFile keeps its default "flgc"; it is written
            // into each unit later.
            string byjz = doc.Attributes.GetNamedItem("hypt").Value; //2.5
			if (byjz == "高速版")
				strMarkFile = "flgc";
			else if (byjz == StringTable.StringLookup.GetString(21844))
				strMarkFile = StringTable.StringLookup.GetString(81232);
			else if (byjz == StringTable.StringLookup.GetString(21850))
				strMarkFile = StringTable.StringLookup.GetString(81244);
			else if (byjz == StringTable.StringLookup.GetString(19158))
				strMarkFile = StringTable.StringLookup.GetString(81260);
			else if (byjz == StringTable.StringLookup.GetString(19164))
				strMarkFile = StringTable.StringLookup.GetString(81272);

			gcInfo.SetValue("008", "9", strProjCode);  //4.1
			gcInfo.SetValue("008", "10", strProjName);  //4.2
			gcInfo.SetValue("008", "5", strBuildOrg);  //2.1
			gcInfo.SetValue("008", StringTable.StringLookup.GetString(81284), strYhhm);
			gcInfo.SetValue("008", StringTable.StringLookup.GetString(81296), doc.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64832)).Value);
			gcInfo.SetValue("008", StringTable.StringLookup.GetString(81308), doc.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64932)).Value);
			gcInfo.SetValue("008", StringTable.StringLookup.GetString(49228), xymc + StringTable.StringLookup.GetString(81322) + strYhzh);
			// Both values are stored as strings and copied into every unit template before it is
			// initialized.
			gcInfo.SetValue("008", "2", EnumJSFF.Qdjj.GetHashCode().ToString());
			gcInfo.SetValue("008", "24", EnumSgwj.Tbwj.GetHashCode().ToString());
			// This needs at least one jjyjLists entry with a non-empty Mc, or FirstOrDefault
			// yields null.
			gcInfo.SetValue("008", StringTable.StringLookup.GetString(49240), GlobalZaoJia.gSet.DeData.jjyjLists.FirstOrDefault((JjyjList j) => !string.IsNullOrEmpty(j.Mc)).Mc);
			gcInfo.SetValue("008", StringTable.StringLookup.GetString(49348), StringTable.StringLookup.GetString(49164));
			gcInfo.SetValue("007", "26", StringTable.StringLookup.GetString(14654));
			// These are only starting values; the first entry that is not Lb 3 overwrites them.
			xmData.gGcList[1].SetValue("032", "1", strProjName);
			xmData.gGcList[1].SetValue("032", "2", strProjCode);

            // LandQuantity is optional; when it is absent, only field 21 of group 031 is set, to
            // the current time.
            doc = docXml.SelectSingleNode("ShortBidDocument/LandQuantity");
			if (doc != null)
			{
				gcInfo.SetValue("031", "9", doc.Attributes.GetNamedItem("blmj").Value);
				gcInfo.SetValue("031", "10", doc.Attributes.GetNamedItem("bldlx").Value);
				gcInfo.SetValue("031", "11", doc.Attributes.GetNamedItem("fwmj").Value);
				gcInfo.SetValue("031", "12", doc.Attributes.GetNamedItem("ydlx").Value);
				gcInfo.SetValue("031", "16", doc.Attributes.GetNamedItem("ccfwmj").Value);
				gcInfo.SetValue("031", "17", doc.Attributes.GetNamedItem("yddz").Value);
				gcInfo.SetValue("031", "21", doc.Attributes.GetNamedItem("zjg").Value);
				gcInfo.SetValue("031", StringTable.StringLookup.GetString(64596), doc.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64586)).Value);
				gcInfo.SetValue("031", StringTable.StringLookup.GetString(81520), doc.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81538)).Value);
				gcInfo.SetValue("031", StringTable.StringLookup.GetString(49388), doc.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81556)).Value);
				gcInfo.SetValue("031", StringTable.StringLookup.GetString(81568), doc.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81578)).Value);
				gcInfo.SetValue("031", StringTable.StringLookup.GetString(81588), doc.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81606)).Value);
				gcInfo.SetValue("031", StringTable.StringLookup.GetString(49400), doc.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81624)).Value);
				gcInfo.SetValue(StringTable.StringLookup.GetString(31528), StringTable.StringLookup.GetString(81636), doc.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81644)).Value);
				gcInfo.SetValue(StringTable.StringLookup.GetString(31528), StringTable.StringLookup.GetString(81652), doc.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81662)).Value);
			}
			else
			{
				// Invariant culture keeps the stored time format independent of the user's locale.
				gcInfo.SetValue("031", "21", DateTime.Now.ToString(CultureInfo.InvariantCulture));
			}

			gcInfo.SetValue("007", "26", StringTable.StringLookup.GetString(14654));
			gcInfo.SetValue("008", "21", DateTime.Now.ToString(CultureInfo.InvariantCulture));

			// One importer is shared by all units, so its settings are assigned again in each pass
			// before RecZB.
			CommonData = new ClsZhaoTouBiaoXML(false, true);
			// The calculator must exist before the loop, because CalAll and UpdateDWGCZJ both use
			// it.
			xmData.cal = new CostCalculator(xmData);

			foreach (ZaoJia_Property_Xz dwgc in DwgcList)
			{
				if (dwgc.ZaoJiaProperty.Lb == 3)
				{
					// The counter rises before the template check, so a skipped unit still uses up
					// a number.
					dwgcIndex++;
					string strMuBanPath = string.Empty;
					// When no template with this code exists, the unit is skipped after a message
					// and the loop goes on.
					MubanList muBanList = GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault((MubanList c) => c.Dm == "brhjcwj");
					if (muBanList != null)
					{
						strMuBanPath = DirHelper.DataDir + muBanList.File;
					}
					else
					{
						ExpMessageBox.Show(null, dwgc.Specialty + "读取模板类型不存在", "施工单位单价文件", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
						continue;
					}

					XmProject_Data xmDataTemp = null;
					// Here a failure aborts the whole import and no project file is written.
					if (!GcOpenSave.DeserializeXmProject(strMuBanPath, ref xmDataTemp, true, true))
					{
						return null;
					}
					if (!GcOpenSave.DeserializeDWGC(xmDataTemp.gGcList[2], false, false, true))
						return null;


					xmDataTemp.m_fileinfo.CreateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
					Dictionary<string, string> dic = new Dictionary<string, string>();
					dic.Add("000", "");
					dic.Add("007", "");
					dic.Add("008", "2");
					dic.Add("001", "2");
					dic.Add("010", "41");
					// StrArea reaches the new unit only through this dictionary passed to
					// NewGcInitial.
					dic.Add("200", StrArea);

					// These two values are copied before NewGcInitial runs, so initialization sees
					// the project's settings.
					xmDataTemp.gGcList[0].SetValue("008", "2", gcInfo.GetValue("008", "2"));
					xmDataTemp.gGcList[0].SetValue("008", "24", gcInfo.GetValue("008", "24"));
					GcDataInitial.NewGcInitial(xmDataTemp, dic, true, true);
					// Every unit gets a fresh GUID, so units built from the same template stay
					// distinct; CalAll picks its unit by this GUID.
					xmDataTemp.gGcList[2].GcGuid = Guid.NewGuid().ToString();
					ZaoJia_Property dwgcProperty = xmDataTemp.gGcList[2];
					// The unit is added before RecZB, which receives xmData through XmProjectData,
					// and it is removed again if the import fails.
					xmData.gGcList.Add(dwgcProperty);

					CommonData.XmProjectData = xmData;
					CommonData.ProjectNumber = dwgcIndex.ToString();
					CommonData.m_BolImportJXZC = IsJxzc;
					CommonData.BzdeFlag = IsBzde;
					CommonData.m_InttbBzJk = 1;
					CommonData.m_BolChuliSpeCL = IsTscl;
					CommonData.ApplySbSjflFlag = true;

					dwgcProperty.SetValue("004", "27", strVersionMoney);
					dwgcProperty.SetValue("004", "28", strMarkFile);

                    // RecZB receives the whole document and selects the unit's data by its
                    // UnitProjectCode.
                    if (!CommonData.RecZB(docXml, dwgc.UnitProjectCode, 1, dwgcProperty))
					{
						xmData.gGcList.Remove(dwgcProperty);
						return null;
					}
					// Initialization runs after the import so that it works on the imported data;
					// calculation follows only when IsCal is set.
					GcDataInitial.GcDtInitial(dwgcProperty, true);
					if (IsCal)
						xmData.cal.CalAll(dwgcProperty.GcGuid, false, false);
					// The unit is saved on its own before its data is released; the entry itself
					// stays in gGcList.
					if (!GcOpenSave.SerializeDWGC(xmData, dwgcProperty, false, false, true))
						return null;
					//释放内存
					if (dwgcProperty.dwgc_data != null)
					{
						// The unit's data is disposed and cleared after saving, and collection is
						// forced, to keep memory low when many units are imported.
						dwgcProperty.dwgc_data.Dispose();
						dwgcProperty.dwgc_data = null;
					}
					GC.Collect();
				}
				else
				{
					if (gcIndex == 0)  //如果是第一个，那么设置当前单位工程属性
					{
						// The first entry that is not Lb 3 reuses the template's second entry and
						// overwrites its name and code.
						xmData.gGcList[1].SetValue("032", "1", dwgc.UnitProjectCode);
						xmData.gGcList[1].SetValue("032", "2", dwgc.UnitProjectName);
					}
					else  //否则从当前单位工程属性克隆并添加到现有的项目中去
					{
						// Later entries get a copy of that entry with a new GUID and their own
						// code and name.
						ZaoJia_Property dwgcProperty_copy = xmData.gGcList[1].Clone(false);
						dwgcProperty_copy.GcGuid = Guid.NewGuid().ToString();
						dwgcProperty_copy.SetValue("032", "1", dwgc.UnitProjectCode);
						dwgcProperty_copy.SetValue("032", "2", dwgc.UnitProjectName);

						xmData.gGcList.Add(dwgcProperty_copy);
					}
					gcIndex++;

				}
			}
			//释放单位工程旧文件占用的内存
			GcFuctionHelper.ReleaseMemory(false);
            
            if (IsCal)
            {
                // This runs once, after every unit was calculated, and only when IsCal is set.
                xmData.cal.UpdateDWGCZJ();
            }

			// On a failed save a message is shown and null is returned, even though the units were
			// already serialized.
			if (!GcOpenSave.SerializeXmProject(StrFilePath, xmData, false, false, false))
            {
                MessageBox.Show("文件创建失败", "单位工程属性", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return null;
            }

            // The returned project still lists every unit, but the Lb 3 units no longer hold their
            // dwgc_data.
            return xmData;
        }
    }
}
