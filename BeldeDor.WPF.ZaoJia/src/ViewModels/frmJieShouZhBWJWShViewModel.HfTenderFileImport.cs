/*
 * Builds a new project from a tender XML file and saves it to a given path. A template project is
 * loaded and its header entry is filled from attributes of the H/Project node. Each listed unit
 * with Lb 3 gets its own entry: it is loaded from an OEM-chosen template, filled from the same XML
 * by unit code, optionally calculated, saved and its data released. Each other listed unit either
 * reuses the second entry or adds a clone of it. The whole project is then optionally recalculated
 * and saved.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmJieShouZhBWJWShViewModel: ModelBase
    {
       



        /// <summary>
        /// Returns the saved project, or null if any load, parse or save step fails. DwgcList must
        /// hold at least one item, and its first item's file is the only XML read. The template
        /// must keep at least two entries after the removal below.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmProject_Data JieShouHFZbFile(string StrFilePath, List<ZaoJia_Property_Xz> DwgcList, string StrArea, bool IsCal = true)
        {
            var str_MuBan = DirHelper.DataDir + "Demo_MuBan_ZTB_BWJWSH.conn";
            XmProject_Data m_XmProject_Data = null;
            if (!GcOpenSave.DeserializeXmProject(str_MuBan, ref m_XmProject_Data,true,true)) return null;
            // Clears the template's stored path; the real path is only used when saving at the
            // end.
            m_XmProject_Data.m_path = "";
            if (m_XmProject_Data.gGcList.Any(p => p.Lb == (int)EnumMenu.CommonMenu.cirgouzaowu))
            {
                // Drops every entry of that menu kind from the template, so indexes 0 and 1 must
                // still exist afterwards.
                m_XmProject_Data.gGcList.RemoveAll(p => p.Lb == (int)EnumMenu.CommonMenu.cirgouzaowu);
            }
            // A null resolver stops the loader from fetching external DTDs or entities named in
            // the file.
            var xmlDoc = new XmlDocument { XmlResolver = null };
            xmlDoc.Load(DwgcList[0].FileTempPath);
            XmlNode xn = null;

            // The node and each attribute read below must exist; a missing one gives null, and
            // reading its Value throws NullReferenceException.
            xn = xmlDoc.SelectSingleNode(@"H/Project");

            ZaoJia_Property gc = m_XmProject_Data.gGcList[0];

            // The value is only written when a filter's keyword matches the version string;
            // otherwise the template's value stays.
            var ztbFilter = GcFuctionHelper.GetZtbFilters().FirstOrDefault(p => p.Keyword == VersionInfo.GetOPWebServiceZhJH());

            if (ztbFilter != null)
            {
                gc.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(42732), ztbFilter.Keyword);
            }
            var gczbr = xn.Attributes.GetNamedItem("TenderLink").Value;
            var gczbrlxdh = xn.Attributes.GetNamedItem("TenderTelephone").Value;
            var gczbrdz = xn.Attributes.GetNamedItem("TenderAgentAdd").Value;
            var gcczrlxdh = xn.Attributes.GetNamedItem("BidAgentTelephone").Value;
            var gcczrdz = xn.Attributes.GetNamedItem("BidAgentAdd").Value;

            //工程信息
            gc.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49642), gczbr);
            gc.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49654), gczbrlxdh);
            gc.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49228), gcczrlxdh);
            gc.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(65840), gczbrdz);
            gc.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49348), gcczrdz);
           
            // Writes one of two fixed values, depending on whether any listed unit has Lb 3.
            if (DwgcList.Where(p=>p.ZaoJiaProperty.Lb==3).Any())
            {
                gc.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49240), StringTable.StringLookup.GetString(80712));
            }
            else
            {
                gc.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49240), StringTable.StringLookup.GetString(80866));
            }
            gc.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(13018), ((int)EnumJSFF.BIAOZHUN).ToString());
            gc.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49260), ((int)EnumSgwj.SGWJ).ToString());
            gc.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(14620), StringTable.StringLookup.GetString(14654));
            // The timestamps use the invariant culture, so the text is month/day/year with 24-hour
            // time on every machine.
            gc.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(49376), DateTime.Now.ToString(CultureInfo.InvariantCulture));
            gc.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(49388), DateTime.Now.ToString(CultureInfo.InvariantCulture));
            gc.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(49400), DateTime.Now.ToString(CultureInfo.InvariantCulture));
            gc.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64576), xn.Attributes.GetNamedItem("TenderStartDate").Value);
            gc.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(49376), xn.Attributes.GetNamedItem("BidEvaluationDate").Value);
            gc.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64596), xn.Attributes.GetNamedItem("BackupDate").Value);
            gc.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(49388), xn.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81886)).Value);
            // These two values stay only if no unit without Lb 3 is listed; the first such unit
            // overwrites both below.
            m_XmProject_Data.gGcList[1].SetValue(StringTable.StringLookup.GetString(31542),StringTable.StringLookup.GetString(81328),gczbrlxdh);
            m_XmProject_Data.gGcList[1].SetValue(StringTable.StringLookup.GetString(31542),StringTable.StringLookup.GetString(81344),gczbr);

            // One parser serves every unit; its extension comes from the first file, lower-cased.
            var zbf = new ClsHFZhaoTouBiaoXML(false,true)
            {
                m_strFileExt = Path.GetExtension(DwgcList[0].FileTempPath)
                    .ToLower()
            };
            // cycleIndex is the 1-based serial of units with Lb 3, and copyIndex counts the other
            // units.
            var cycleIndex = 0;
            var copyIndex = 0;

            foreach (var dwgc in DwgcList)
            {
                if (dwgc.ZaoJiaProperty.Lb == 3)
                {
                    // The serial goes up before the template check, so a skipped unit still uses a
                    // number: with units 3, 3 and the first skipped, the second gets serial "2".
                    cycleIndex++;
                    var mhfcfile = string.Empty;
                    // The template depends only on the OEM code, not on the unit, so a missing
                    // template skips every unit with Lb 3.
                    var mubanxx = GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(p => p.OemCode == GcFuctionHelper.GetOEMVersion());
                    if (mubanxx != null)
                    {
                        mhfcfile = DirHelper.DataDir + mubanxx.File;
                    }
                    else
                    {
                        ExpMessageBox.Show(null, dwgc.Specialty + "计算规则中没有您要接收的文件类型，接收失败", "Contoso计价提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        continue;
                    }
                    XmProject_Data m_tempXmProject_Data = null;
                    // A fresh copy of the template is loaded for each unit, so units share no
                    // data.
                    if (!GcOpenSave.DeserializeXmProject(mhfcfile, ref m_tempXmProject_Data, true,true)) return null;

                    if (!GcOpenSave.DeserializeDWGC(m_tempXmProject_Data.gGcList[2], false, false, true)) return null;
                    m_tempXmProject_Data.m_fileinfo.CreateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);

                    var dicP = new Dictionary<string, string>
                    {
                        {StringTable.StringLookup.GetString(23770), ""},
                        {StringTable.StringLookup.GetString(49216), ""},
                        {StringTable.StringLookup.GetString(13018), StringTable.StringLookup.GetString(81708)},
                        {StringTable.StringLookup.GetString(14620), StringTable.StringLookup.GetString(14654)},
                    };
                    // The unit's Summary text picks which value is set for that key.
                    if (dwgc.Summary == "招标")
                    {
                        dicP.Add(StringTable.StringLookup.GetString(49240), StringTable.StringLookup.GetString(82432));
                    }
                    else
                    {
                        dicP.Add(StringTable.StringLookup.GetString(49240), StringTable.StringLookup.GetString(15304));
                    }
                   
                    dicP.Add(StringTable.StringLookup.GetString(49252), StrArea);
                    dicP.Add(StringTable.StringLookup.GetString(49348), StringTable.StringLookup.GetString(49164));
                    m_tempXmProject_Data.gGcList[0].SetValue(StringTable.StringLookup.GetString(13006),StringTable.StringLookup.GetString(13018),m_tempXmProject_Data.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006),StringTable.StringLookup.GetString(13018)));
                    m_tempXmProject_Data.gGcList[0].SetValue(StringTable.StringLookup.GetString(13006),StringTable.StringLookup.GetString(49260),m_tempXmProject_Data.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006),StringTable.StringLookup.GetString(49260)));
                    // Applies the dicP values, including StrArea, to the fresh copy before its
                    // third entry is taken as the unit.
                    GcDataInitial.NewGcInitial(m_tempXmProject_Data, dicP, true, true);

                    // Gives each added unit its own id rather than the one stored in the template,
                    // since every copy comes from the same file.
                    m_tempXmProject_Data.gGcList[2].GcGuid = Guid.NewGuid().ToString();

                    ZaoJia_Property newgc = m_tempXmProject_Data.gGcList[2];
                    // The unit is added before parsing, because the parser gets the whole project
                    // through XmProjectData.
                    m_XmProject_Data.gGcList.Add(newgc);

                    zbf.XmProjectData = m_XmProject_Data;
                    zbf.UnitProjectSerial = cycleIndex.ToString();
                    // Reads this unit's part of the shared XML by its unit code. On failure the
                    // unit is removed again and the import stops.
                    if (!zbf.RecZB(xmlDoc, dwgc.UnitProjectCode, 2, newgc, StringTable.StringLookup.GetString(81992)))
                    {
                        m_XmProject_Data.gGcList.Remove(newgc);
                        return null;
                    }

                    GcDataInitial.GcDtInitial(newgc, true);
                    if (IsCal)
                        m_XmProject_Data.cal.CalAll(newgc.GcGuid, false, false);
                    // The unit is saved before its data is released below, because after release
                    // only the saved copy holds it.
                    if (!GcOpenSave.SerializeDWGC(m_XmProject_Data, newgc,false, false, true)) return null;

                    if (newgc.dwgc_data != null)
                    {
                        newgc.dwgc_data.Dispose();
                        newgc.dwgc_data = null;
                    }

                    // Skips the handling below, which is only for units without Lb 3.
                    continue;
                }

                if (copyIndex == 0)
                {
                    // The first unit without Lb 3 takes over the existing second entry and writes
                    // its code and name there.
                    m_XmProject_Data.gGcList[1].SetValue(StringTable.StringLookup.GetString(31542),StringTable.StringLookup.GetString(81328),dwgc.UnitProjectCode);
                    m_XmProject_Data.gGcList[1].SetValue(StringTable.StringLookup.GetString(31542),StringTable.StringLookup.GetString(81344),dwgc.UnitProjectName);

                }
                else
                {
                    // Later units clone the second entry, which by then holds the first unit's
                    // values, then overwrite code and name. With three such units the project
                    // gains two clones.
                    ZaoJia_Property newfbs = m_XmProject_Data.gGcList[1].Clone(false);
                    // Each clone gets a new id so it does not carry the id of the entry it was
                    // cloned from.
                    newfbs.GcGuid = Guid.NewGuid().ToString();
                    newfbs.SetValue(StringTable.StringLookup.GetString(31542),StringTable.StringLookup.GetString(81328),dwgc.UnitProjectCode);
                    newfbs.SetValue(StringTable.StringLookup.GetString(31542),StringTable.StringLookup.GetString(81344),dwgc.UnitProjectName);
                    m_XmProject_Data.gGcList.Add(newfbs);
                }
                copyIndex++;

            }

            if (IsCal)
            {
                // A new calculator is built over the finished list, so the totals include every
                // unit added above.
                m_XmProject_Data.cal = new CostCalculator(m_XmProject_Data);
                m_XmProject_Data.cal.UpdateDWGCZJ();
            }

            // The project is only written to StrFilePath after every unit has been handled. A
            // failed save shows a message and returns null instead of the project.
            if (!GcOpenSave.SerializeXmProject(StrFilePath, m_XmProject_Data, false, false))
            {
                MessageBox.Show("接收失败，建议您重新接收招标文件", "Contoso计价提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return null;
            }
            return m_XmProject_Data;
        }

    }
}
