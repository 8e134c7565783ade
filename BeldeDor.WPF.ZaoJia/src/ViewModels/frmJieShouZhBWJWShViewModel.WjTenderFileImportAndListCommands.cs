/*
 * Builds a new project from a tender XML file and saves it, and also handles closing the dialog
 * and deleting rows from its grid. JieShouWJZbFile loads a project template, reads header nodes
 * from the XML at the first list entry's temp path, and writes them into the template's first
 * entry. It then walks the list: each entry with Lb 3 becomes a unit built from a second template,
 * is filled by one shared ClsCZZhaoTouBiaoXML parser, may be calculated, and has its data
 * serialized and released. Other entries become feature rows. The whole project is written to
 * StrFilePath; the method returns null whenever any load, parse or save step fails.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using ActiproSoftware.Windows.Extensions;
using C1.WPF.FlexGrid;
using System.Xml;
namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmJieShouZhBWJWShViewModel : ModelBase
    {
        #region 函数
        /// <summary>
        /// 导入招标文件后，系统自动生成工程量清单。
        /// </summary>
        /// <param name="StrFilePath">浏览时选择的招标文件路径</param>
        /// <param name="DwgcList">单位工程列表</param>
        /// <param name="StrArea"></param>
        public static XmProject_Data JieShouWJZbFile(string StrFilePath, List<ZaoJia_Property_Xz> DwgcList, string StrArea, bool IsCal = true)
        {
            // The extension comes from the first list entry's temp file, not from StrFilePath, so
            // DwgcList must hold at least one entry. The same temp file is parsed below.
            string strExtension = System.IO.Path.GetExtension(DwgcList[0].FileTempPath).ToLower();

            XmProject_Data DataProj =null;
            string path = @"Template\招标文件模板.mb";
            if (!GcOpenSave.DeserializeXmProject(DirHelper.DataDir + path, ref DataProj, true, true, false)) return null;
         
            // The loaded project keeps no path from the template, so the final save only uses
            // StrFilePath.
            DataProj.m_path = "";
            // Entries with an empty GCMC are dropped. Later code indexes gGcList[0] and
            // gGcList[1], so the template must keep at least two named entries.
            if (DataProj.gGcList.Any(p => p.GetValue(PropertyNames.FYHZB, XmGcPropertyNames.GCMC) == ""))
            {
                DataProj.gGcList.RemoveAll(p => p.GetValue(PropertyNames.FYHZB, XmGcPropertyNames.GCMC) == "");
            }

            //读取一个dwgc
            XmlDocument xmlDoc = new XmlDocument();
            // With no resolver, XmlDocument does not fetch external DTDs or entities while
            // loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(DwgcList[0].FileTempPath);
            XmlNode xnDW = null;

            // The /diane/jdyq node and its dwmc, gcmc, gcbh, bzrq and gcdz attributes must exist.
            // The attribute reads below use .Value directly and throw if any is absent.
            xnDW = xmlDoc.SelectSingleNode("/diane/jdyq");

            // Every project-level header value in this method is written to this first entry.
            ZaoJia_Property pzbzx_zp = DataProj.gGcList[0];

            //地区文件列表
            ZtbFilter ztbfilter = GcFuctionHelper.GetZtbFilters().FirstOrDefault(h => h.ZbFilter.ToLower() == strExtension.ToLower());
            // If no filter matches the extension, ZTBWJ keeps whatever value the template holds.
            if (ztbfilter != null) 
            {
                pzbzx_zp.SetValue(PropertyNames.FYHZB, XmGcPropertyNames.ZTBWJ,ztbfilter.Keyword);
            }
       
            //解释单位
            string strDwmc = xnDW.Attributes["dwmc"].Value;//单位名称
            string strGcmc = xnDW.Attributes["gcmc"].Value;//工程名称
            string strGcbh = xnDW.Attributes["gcbh"].Value;//工程编号
            string strBzrq = xnDW.Attributes["bzrq"].Value;//制表日期
            string strGcdz = xnDW.Attributes["gcdz"].Value; //工程地址
            string strBzlx = "";

            string ststlx = "";

            pzbzx_zp.SetValue(PropertyNames.FYHZB, XmGcPropertyNames.GCMC, strDwmc);
            pzbzx_zp.SetValue(PropertyNames.FYHZB, StringTable.StringLookup.GetString(49654), strGcmc);
            pzbzx_zp.SetValue(PropertyNames.GCZB, StringTable.StringLookup.GetString(64480), strGcbh);

            if (xmlDoc.SelectSingleNode("/diane/jsdw") != null)
            {
                xnDW = xmlDoc.SelectSingleNode("/diane/jsdw");
                // BASENAME joins two attributes with one space, e.g. "A" and "B" give "A B".
                // AUDITNAME takes the address read earlier from jdyq.
                pzbzx_zp.SetValue(PropertyNames.FYHZB, XmGcPropertyNames.BASENAME, xnDW.Attributes["jsdwmc"].Value + " " + xnDW.Attributes["jsdwmb"].Value);
                pzbzx_zp.SetValue(PropertyNames.FYHZB, XmGcPropertyNames.AUDITNAME, strGcdz);
                pzbzx_zp.SetValue(PropertyNames.FYHZB, XmGcPropertyNames.CALNAME, xnDW.Attributes["lxdh"].Value);
                string sbz = xnDW.Attributes[StringTable.StringLookup.GetString(82578)].Value;
                // Only the exact string "0" picks the first looked-up text. Any other value,
                // including an empty one, picks the second.
                if (sbz == "0")
                {
                    strBzlx = StringTable.StringLookup.GetString(81216);
                }
                else
                {
                    strBzlx = StringTable.StringLookup.GetString(81224);
                }
                string slx = xnDW.Attributes["lxdz"].Value;
                // Codes "0" to "4" map to phone, fax, mail, email and mobile. Any other code
                // leaves ststlx empty.
                switch (slx)
                {
                    case "0":
                        ststlx = "电话";
                        break;
                    case "1":
                        ststlx = "传真";
                        break;
                    case "2":
                        ststlx = "邮寄";
                        break;
                    case "3":
                        ststlx = "电子邮箱";
                        break;
                    case "4":
                        ststlx = "手机";
                        break;
                    default:
                        break;
                }
            }

            //属性信息
            pzbzx_zp.SetValue(PropertyNames.FYHZB, PropertyNames.GCLY, "江苏16");
            pzbzx_zp.SetValue(PropertyNames.FYHZB, PropertyNames.CXXXIANG, StringTable.StringLookup.GetString(80866));
            // GetHashCode on an enum value returns its underlying integer, so the stored string is
            // the numeric value of the enum member.
            pzbzx_zp.SetValue(PropertyNames.FYHZB, XmGcPropertyNames.BUILDING_TYPE, EnumJSFF.一般计税.GetHashCode().ToString());
            pzbzx_zp.SetValue(PropertyNames.FYHZB, XmGcPropertyNames.TYPE, EnumSgwj.招标工程量清单.GetHashCode().ToString());
            pzbzx_zp.SetValue(PropertyNames.FYHZB, XmGcPropertyNames.GCGFWJCS, "2013清单");

            // Invariant culture keeps the timestamp format independent of the machine's regional
            // settings.
            pzbzx_zp.SetValue(PropertyNames.JSGCZB, XmGcPropertyNames.CREATETIME, DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
            pzbzx_zp.SetValue(PropertyNames.JSGCZB, XmGcPropertyNames.LASTUPDATETIME, DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));
            pzbzx_zp.SetValue(PropertyNames.JSGCZB, XmGcPropertyNames.BASETIME, DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture));

            // The zbr block is optional. Its CREATETIME goes to the GCZB section, separate from
            // the JSGCZB timestamps above.
            if (xmlDoc.SelectSingleNode("/diane/zbr") != null)
            {
                xnDW = xmlDoc.SelectSingleNode("/diane/zbr");
                pzbzx_zp.SetValue(PropertyNames.FYHZB, StringTable.StringLookup.GetString(65840), xnDW.Attributes["bm"].Value);
                pzbzx_zp.SetValue(PropertyNames.FYHZB, XmGcPropertyNames.PROJECTSPECIALTY, xnDW.Attributes["xm"].Value);
                pzbzx_zp.SetValue(PropertyNames.GCZB, StringTable.StringLookup.GetString(64576), xnDW.Attributes["bzr"].Value);
                pzbzx_zp.SetValue(PropertyNames.GCZB, XmGcPropertyNames.CREATETIME, xnDW.Attributes[StringTable.StringLookup.GetString(82750)].Value);
                pzbzx_zp.SetValue(PropertyNames.GCZB, StringTable.StringLookup.GetString(64596), xnDW.Attributes[StringTable.StringLookup.GetString(82776)].Value);
                // A missing LASTUPDATETIME attribute is stored as an empty string instead of being
                // read.
                if (xnDW.Attributes[XmGcPropertyNames.LASTUPDATETIME] == null)
                {
                    pzbzx_zp.SetValue(PropertyNames.GCZB, XmGcPropertyNames.LASTUPDATETIME, "");
                }
                else
                {
                    pzbzx_zp.SetValue(PropertyNames.GCZB, XmGcPropertyNames.LASTUPDATETIME, xnDW.Attributes[XmGcPropertyNames.LASTUPDATETIME].Value);
                }
            }

            DataProj.gGcList[1].SetValue(PropertyNames.PZBZX, XmGcPropertyNames.PROJECTCODE, strGcmc);
            DataProj.gGcList[1].SetValue(PropertyNames.PZBZX, XmGcPropertyNames.PROJECTNAME, strDwmc);

            // One parser instance is reused for every unit. Its project and unit number are reset
            // before each RecZB call.
            ClsCZZhaoTouBiaoXML clsCZZhaoTouBiaoXML = new ClsCZZhaoTouBiaoXML(false, true);
            clsCZZhaoTouBiaoXML.m_strFileExt = strExtension;

            //按单位工程添加 左边树列表
            int j = 0;

            // j numbers units from 1, and j_ml is passed post-incremented so it starts at 0. For
            // the list [Lb3, other, Lb3, other], the units get j 1 and 2 with j_ml 0 and 1. The
            // first "other" overwrites gGcList[1] and the second clones it.
            int j_ml = 0; //土建目录个数 
            int j_xmtz = 0; //项目特征 
            for (int i = 0; i < DwgcList.Count; i++)
            {
                ZaoJia_Property_Xz gc = DwgcList[i];
                if (gc.ZaoJiaProperty.Lb == 3)
                {
                    j++;
                    string StrMubanFile = string.Empty;

                    // Every unit uses the same template. If it is missing, a message is shown and
                    // the unit is skipped, but j has already advanced, so later unit numbers keep
                    // the gap.
                    MubanList mblist = GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(m => m.List.Contains("分部分项和单价措施"));
                    if (mblist != null) StrMubanFile = DirHelper.DataDir + mblist.File;
                    else
                    {
                        ExpMessageBox.Show(null, gc.Specialty + "模板文件丢失，请重新下载安装...", "明远计价系统", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
                        continue;
                    }

                    XmProject_Data data = null;
                    // A failure here returns null without saving. Units already added stay in
                    // DataProj but are never written.
                    if (!GcOpenSave.DeserializeXmProject(StrMubanFile, ref data, true, true, false)) return null ;

                    if (!GcOpenSave.DeserializeDWGC(data.gGcList[2], false, false, true)) return null;

                    data.m_fileinfo.CreateTime = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);

                    // This dictionary of initial settings is passed to NewGcInitial. Only CXXXIANG
                    // and QYFJSF depend on whether the entry's Summary is "固定总价".
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add(StringTable.StringLookup.GetString(23770), "");
                    dic.Add("安装费用价目表", "");
                    dic.Add(PropertyNames.BUILDING_TYPE, EnumJSFF.一般计税.GetHashCode().ToString());
                    dic.Add(PropertyNames.GCGFWJCS, "2013清单");
                    if (gc.Summary == "固定总价")
                    {
                        dic.Add(PropertyNames.CXXXIANG, "附带工程量");
                        dic.Add(PropertyNames.QYFJSF, "是");
                    }
                    else
                    {
                        dic.Add(PropertyNames.CXXXIANG, "0");
                        dic.Add(PropertyNames.QYFJSF, StrArea);
                    }

                    dic.Add(PropertyNames.GCLY, "江苏16");
                    GcDatas.GcDataInitial.NewGcInitial(data, dic, true, true);
                    // Each unit comes from the same template record, so a fresh GUID is needed to
                    // tell them apart. The GUID is also the key used by CalAll below.
                    data.gGcList[2].GcGuid = Guid.NewGuid().ToString();
                    ZaoJia_Property pyyj = data.gGcList[2];
                    DataProj.gGcList.Add(pyyj);
                    //设置pyyj[0].计税方法
                    DataProj.gGcList[0].SetValue(PropertyNames.FYHZB, PropertyNames.BUILDING_TYPE, data.gGcList[0].GetValue(PropertyNames.FYHZB, PropertyNames.BUILDING_TYPE));
                    DataProj.gGcList[0].SetValue(PropertyNames.FYHZB, XmGcPropertyNames.TYPE, data.gGcList[0].GetValue(PropertyNames.FYHZB, XmGcPropertyNames.TYPE));
                    //设置pyyj[0].属性信息|施工图深度
                    pyyj.SetValue(StringTable.StringLookup.GetString(23758), PropertyNames.SGTSD, ststlx);
                    pyyj.SetValue(StringTable.StringLookup.GetString(23758), PropertyNames.GCTZ, strBzlx);

                    clsCZZhaoTouBiaoXML.XmProjectData = DataProj;
                    clsCZZhaoTouBiaoXML.UnitProjectNo = j.ToString();
                    // RecZB fills pyyj from the parsed document. On failure the unit is taken back
                    // out of the project before null is returned.
                    if (clsCZZhaoTouBiaoXML.RecZB(xmlDoc, j_ml++, 2, pyyj, StringTable.StringLookup.GetString(82808)) == false)
                    {
                        DataProj.gGcList.Remove(pyyj);
                        return null;
                    }

                    GcDatas.GcDataInitial.GcDtInitial(pyyj, true);

                    // With IsCal false, units are neither calculated here nor summarized after the
                    // loop.
                    if (IsCal) DataProj.cal.CalAll(pyyj.GcGuid,false,false);

                    // The unit's data is serialized first and then disposed and cleared, so the
                    // in-memory table is released. Anything that later needs it must load it
                    // again.
                    if (!GcOpenSave.SerializeDWGC(DataProj, pyyj, false, false, true)) return null;

                 
                    if (pyyj.dwgc_data != null)
                    {
                        pyyj.dwgc_data.Dispose();
                        pyyj.dwgc_data = null;
                    }
                }
                else
                {
                    if (j_xmtz == 0)
                    {
                        DataProj.gGcList[1].SetValue(PropertyNames.PZBZX, XmGcPropertyNames.PROJECTCODE, gc.UnitProjectCode);
                        DataProj.gGcList[1].SetValue(PropertyNames.PZBZX, XmGcPropertyNames.PROJECTNAME, gc.UnitProjectName);
                    }
                    else
                    {
                        // The clone is taken from gGcList[1] after its values were already
                        // overwritten, so it starts as a copy of the first feature row and then
                        // gets its own code and name.
                        ZaoJia_Property tezheng = DataProj.gGcList[1].Clone(false);
                        tezheng.GcGuid = Guid.NewGuid().ToString();
                        tezheng.SetValue(PropertyNames.PZBZX, XmGcPropertyNames.PROJECTCODE, gc.UnitProjectCode);
                        tezheng.SetValue(PropertyNames.PZBZX, XmGcPropertyNames.PROJECTNAME, gc.UnitProjectName);
                        DataProj.gGcList.Add(tezheng);
                    }
                    j_xmtz++;
                }
            }
            if (IsCal)
            {
                // A new calculator is built once all units are in the list, and then UpdateDWGCZJ
                // runs over them.
                DataProj.cal = new CostCalculator(DataProj);
                DataProj.cal.UpdateDWGCZJ();
            }

            // Only this save writes the project file. On failure the built project is discarded
            // and null is returned.
            if (!GcOpenSave.SerializeXmProject(StrFilePath, DataProj, false, false, false))
            {
                MessageBox.Show("文件保存失败...", "明远计价系统", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return null;
            }
            else return DataProj;
        }
      
        public void BtnClose()
        {
            // Closes the window that owns this view model.
            OwnerWindow.Close();
        }
        #endregion

        public void DelDwgc()
        {
            // A negative selection row means no row is selected, so nothing is deleted.
            if (OwnerWindow.ZbGrid.Selection.Row < 0) return;//没有选规则不删除
           
            if (MessageBox.Show("确定要删除所有选中的子目录吗？", "明远计价系统", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            // Only selected sub-entries (Lb ynbd, the rows under a unit project) are removed; other selected rows stay in the list.
            var DwlIndex = OwnerWindow.ZbGrid.SelectedItems.Cast<ZaoJia_Property_Xz>().Where(p => p.ZaoJiaProperty.Lb == (int)ZaoJia_Property.LbItems.ynbd).ToList();
            // The selected rows were copied with ToList, so removing them from DwgcList does not
            // change the sequence being looped over.
            foreach (var item in DwlIndex)
            {
                DwgcList.Remove(item);
            }
            NumberItems();
            // The selection is read before DwgcList is replaced with a new collection and applied
            // again with Select afterward. The row heights are then resized for the rebound rows.
            int rowIndex = OwnerWindow.ZbGrid.Selection.Row;
            int colIndex = OwnerWindow.ZbGrid.Selection.Column;
            DwgcList = DwgcList.ToObservableCollection();
            OwnerWindow.ZbGrid.Select(rowIndex, colIndex);
            OwnerWindow.ZbGrid.AutoSizeRows(OwnerWindow.ZbGrid.Rows, 5);
        }
    }
}
