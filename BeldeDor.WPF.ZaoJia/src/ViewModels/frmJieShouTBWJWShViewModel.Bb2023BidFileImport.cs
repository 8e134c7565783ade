/*
 * Imports a bid file held in an XML document into a project and saves that project to StrFilePath.
 * A base project is loaded from a fixed file in the data directory. Attributes of one selected XML
 * node and its children are written as grouped key/value settings onto the project's gGcList[0]
 * and gGcList[1]. Each list entry whose ZaoJiaProperty.Lb equals 3 is then built from a template
 * project, filled by ClsBBZhaoTouBiaoXML.RecZB, optionally calculated, serialized and appended to
 * gGcList; other entries either reuse gGcList[1] or append a clone of it. Any failed load, fill or
 * save returns null at once.
 */
using BeldeDor.WPF.ZaoJia;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmJieShouTBWJWShViewModel : ModelBase
    {
        /// <summary>
        /// Returns the populated project, or null when any load, unit fill, unit save or the final
        /// save fails. DwgcList must hold at least one entry, because the XML is read from
        /// DwgcList[0]. IsJxzc, IsBzde and IsTscl are only handed on to the XML reader for each
        /// unit. IsCal decides whether units are calculated and whether totals are updated before
        /// the save.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static XmProject_Data JieShouBB2023TbFile(string StrFilePath, List<ZaoJia_Property_Xz> DwgcList, string StrArea, bool IsJxzc, bool IsBzde, bool IsTscl, bool IsCal = true)
        {
            // The context is given DwgcList before its MatchesExtension method serves as the
            // predicate that picks a ZtbFilter below.
            ImportContext4 context = new ImportContext4();
            context.DwgcList = DwgcList;
            // The base project comes from a fixed file under DirHelper.DataDir. The code writes
            // into gGcList[0] and gGcList[1], so this file must supply both entries.
            string filePath = DirHelper.DataDir + StringTable.StringLookup.GetString(49608);
            XmProject_Data project_Data = null;
            // When the base file can't be loaded, the method returns null before the XML is opened
            // or anything is written.
            if (!GcOpenSave.DeserializeXmProject(filePath, ref project_Data, true, true, false))
            {
                return null;
            }
            XmlDocument xmlDocument = new XmlDocument();
            // Only the first entry's FileTempPath is loaded. The same document later feeds RecZB
            // for every unit, and each unit is told apart only by its UnitProjectCode.
            xmlDocument.Load(DwgcList[0].FileTempPath);
            XmlNode xmlNode = null;
            XmlNode childNode = null;
            // This node is the source of every project-level value below. Its attributes are read
            // directly and its child nodes are scanned further down.
            xmlNode = xmlDocument.SelectSingleNode(StringTable.StringLookup.GetString(64060));
            ZaoJia_Property zaoJia_Property = project_Data.gGcList[0];
            // Takes the first filter that matches. When none does, the keyword setting is left as
            // the base file had it.
            ZtbFilter ztbFilter = GcFuctionHelper.GetZtbFilters().FirstOrDefault(context.MatchesExtension);
            if (ztbFilter != null)
            {
                zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(42732), ztbFilter.Keyword);
            }
            // These reads treat the attribute as optional. An absent attribute gives "" rather
            // than an exception, so a missing project name is stored as an empty string.
            string projectName = (xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49642)) != null) ? xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49642)).Value : "";
            string projectCode = (xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49654)) != null) ? xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49654)).Value : "";
            string text3 = (xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65840)) != null) ? xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65840)).Value : "";
            string text4 = (xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65828)) != null) ? xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65828)).Value : "";
            string text5 = (xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82000)) != null) ? xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82000)).Value : "";
            // Unlike its neighbours, this optional attribute falls back to a looked-up default
            // string instead of "".
            string text6 = (xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82012)) != null) ? xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82012)).Value : StringTable.StringLookup.GetString(15304);
            string text7 = (xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81296)) != null) ? xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81296)).Value : "";
            // Both strings are later written onto every imported unit, not onto the project entry.
            string gSadjzxs = "";
            string zbJgbl = "";
            // Three-way mapping for gSadjzxs. An absent attribute and one particular value give
            // the same result; a second particular value gives another; any other value present
            // gives a third.
            if (xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81726)) != null)
            {
                string value = xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81726)).Value;
                if (!(value == StringTable.StringLookup.GetString(21838)))
                {
                    if (value == StringTable.StringLookup.GetString(21850))
                    {
                        gSadjzxs = StringTable.StringLookup.GetString(82024);
                    }
                    else
                    {
                        gSadjzxs = StringTable.StringLookup.GetString(81224);
                    }
                }
                else
                {
                    gSadjzxs = StringTable.StringLookup.GetString(81216);
                }
            }
            else
            {
                gSadjzxs = StringTable.StringLookup.GetString(81216);
            }
            // Maps up to five recognised values to their settings. An absent attribute takes the
            // same result as the second recognised value. A value that is present but unrecognised
            // leaves zbJgbl as the "" it was initialised to.
            if (xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82036)) != null)
            {
                string a = xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82036)).Value;
                if (a == StringTable.StringLookup.GetString(21838))
                {
                    zbJgbl = StringTable.StringLookup.GetString(81204);
                }
                else if (a == StringTable.StringLookup.GetString(21844))
                {
                    zbJgbl = StringTable.StringLookup.GetString(81232);
                }
                else if (a == StringTable.StringLookup.GetString(21850))
                {
                    zbJgbl = StringTable.StringLookup.GetString(81244);
                }
                else if (a == StringTable.StringLookup.GetString(19158))
                {
                    zbJgbl = StringTable.StringLookup.GetString(81260);
                }
                else if (a == StringTable.StringLookup.GetString(19164))
                {
                    zbJgbl = StringTable.StringLookup.GetString(81272);
                }
            }
            else
            {
                zbJgbl = StringTable.StringLookup.GetString(81232);
            }
            // This attribute is required. If it is absent, reading .Value on the null result
            // throws NullReferenceException.
            string text8 = xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49240)).Value;
            zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49642), projectName);
            zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49654), projectCode);
            // Stores two attribute values joined by a looked-up separator. With both attributes
            // absent, the stored value is just the separator.
            zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49228), text4 + StringTable.StringLookup.GetString(81322) + text5);
            zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(81296), text7);
            zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(81308), text6);
            // This attribute is also read without a null check and must be present.
            zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(81284), xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81284)).Value);
            // The || short-circuits, so .Value is read only when the attribute exists. An absent
            // attribute or one specific value stores "1"; any other value stores "2".
            if (xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65852)) == null || xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65852)).Value == StringTable.StringLookup.GetString(21838))
            {
                zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(13018), 1.ToString());
            }
            else
            {
                zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(13018), 2.ToString());
            }
            // These settings are fixed and do not depend on the XML.
            zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49260), 3.ToString());
            zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49348), StringTable.StringLookup.GetString(49164));
            zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(14620), StringTable.StringLookup.GetString(14654));
            // True as soon as any entry satisfies HasZbJjyj, so a single matching entry picks the
            // first of the two values.
            if (DwgcList.Where(MubanLookup.Instance.HasZbJjyj).Any())
            {
                zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49240), StringTable.StringLookup.GetString(80712));
            }
            else
            {
                zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49240), StringTable.StringLookup.GetString(80866));
            }
            // Copies the root code and name onto gGcList[1] under a different group. The first
            // non-unit entry in the loop overwrites both.
            project_Data.gGcList[1].SetValue(StringTable.StringLookup.GetString(31542), StringTable.StringLookup.GetString(81328), projectCode);
            project_Data.gGcList[1].SetValue(StringTable.StringLookup.GetString(31542), StringTable.StringLookup.GetString(81344), projectName);
            if (xmlNode != null)
            {
                // Written only inside this branch. The else branch records a timestamp instead of
                // child values.
                zaoJia_Property.SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(65840), xmlNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(65840)).Value);
                // The 1-based counter with Item(i - 1) visits every child from index 0 to Count -
                // 1 in document order. Children with any other name are ignored.
                for (int i = 1; i <= xmlNode.ChildNodes.Count; i++)
                {
                    childNode = xmlNode.ChildNodes.Item(i - 1);
                    // This child kind and the next both write the same two keys in the same group.
                    // When both kinds appear, the one later in the document wins.
                    if (childNode.Name == StringTable.StringLookup.GetString(82048))
                    {
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(64638), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64638)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(81388), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82060)).Value);
                    }
                    // Several target keys are filled from attributes with a different name, for
                    // example the value read from one attribute is stored under another key. Every
                    // attribute read here is required, and a missing one throws.
                    if (childNode.Name == StringTable.StringLookup.GetString(31504))
                    {
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64480), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64480)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(82080), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82096)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(64638), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64638)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(81388), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82060)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(64662), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82116)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(81424), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82130)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(64576), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64576)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(81472), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81472)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(64596), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64596)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(81520), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81520)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(81568), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81568)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(81588), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81588)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(49376), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49376)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(49388), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49388)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(49400), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49400)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31528), StringTable.StringLookup.GetString(81636), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81636)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31528), StringTable.StringLookup.GetString(81652), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82150)).Value);
                        // Unlike zbJgbl above, this mapping starts from the raw value. Seven
                        // recognised codes are replaced, and anything else is stored unchanged.
                        string value = childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82166)).Value;
                        string rawValue = value;
                        if (rawValue == StringTable.StringLookup.GetString(21838))
                        {
                            value = StringTable.StringLookup.GetString(82182);
                        }
                        else if (rawValue == StringTable.StringLookup.GetString(21844))
                        {
                            value = StringTable.StringLookup.GetString(82190);
                        }
                        else if (rawValue == StringTable.StringLookup.GetString(21850))
                        {
                            value = StringTable.StringLookup.GetString(82198);
                        }
                        else if (rawValue == StringTable.StringLookup.GetString(19158))
                        {
                            value = StringTable.StringLookup.GetString(82210);
                        }
                        else if (rawValue == StringTable.StringLookup.GetString(19164))
                        {
                            value = StringTable.StringLookup.GetString(82218);
                        }
                        else if (rawValue == StringTable.StringLookup.GetString(21856))
                        {
                            value = StringTable.StringLookup.GetString(82230);
                        }
                        else if (rawValue == StringTable.StringLookup.GetString(21862))
                        {
                            value = StringTable.StringLookup.GetString(59072);
                        }
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31528), StringTable.StringLookup.GetString(82242), value);
                    }
                    // This child kind writes some keys of the same group as the kind above, for
                    // example the first two. Whichever child comes later in document order decides
                    // their stored value.
                    if (childNode.Name == StringTable.StringLookup.GetString(82254))
                    {
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64480), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64480)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(82080), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82096)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64528), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82266)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(82280), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82296)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64504), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82320)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(82334), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82350)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64552), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82370)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(82384), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82400)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64576), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64576)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(81472), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81472)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64596), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(64596)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(81520), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81520)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(81520), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81520)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(81568), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81568)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(81588), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81588)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(49376), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49376)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(49388), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49388)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(49400), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(49400)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31528), StringTable.StringLookup.GetString(81636), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(81636)).Value);
                        zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31528), StringTable.StringLookup.GetString(82420), childNode.Attributes.GetNamedItem(StringTable.StringLookup.GetString(82420)).Value);
                    }
                }
            }
            else
            {
                // Records the current time in the invariant culture, so the stored text does not
                // depend on the user's regional format.
                zaoJia_Property.SetValue(StringTable.StringLookup.GetString(31504), StringTable.StringLookup.GetString(49376), DateTime.Now.ToString(CultureInfo.InvariantCulture));
            }
            // One reader instance serves every unit. All of its per-unit fields are set again
            // before each RecZB call.
            ClsBBZhaoTouBiaoXML zhaoTouBiaoXml = new ClsBBZhaoTouBiaoXML(false, true);
            // The calculator is attached before the loop because both per-unit CalAll and the
            // final UpdateDWGCZJ go through project_Data.cal.
            project_Data.cal = new CostCalculator(project_Data);
            // unitNo counts unit entries (Lb == 3) and becomes each unit's UnitProjectCode2, starting
            // at 1. nonUnitCount counts the other entries so that only the first reuses gGcList[1].
            int unitNo = 0;
            int nonUnitCount = 0;
            // Entries are handled in list order. That order decides each unit's number and which
            // non-unit entry reuses gGcList[1] instead of adding a clone.
            foreach (ZaoJia_Property_Xz zaoJia_Property_Xz in DwgcList)
            {
                if (zaoJia_Property_Xz.ZaoJiaProperty.Lb == 3)
                {
                    unitNo++;
                    string unitTemplatePath = string.Empty;
                    // The predicate doesn't depend on the current entry. Every unit therefore gets
                    // the same template, or every unit is skipped when none is found.
                    MubanList mubanList = GlobalZaoJia.gSet.DeData.MbList.FirstOrDefault(MubanLookup.Instance.HasMubanJjyjFourth);
                    if (mubanList != null)
                    {
                        unitTemplatePath = DirHelper.DataDir + mubanList.File;
                    }
                    else
                    {
                        // A missing template skips this entry with a message but still counts it
                        // in unitNo. Later units therefore keep their numbering.
                        ExpMessageBox.Show(null, zaoJia_Property_Xz.Specialty + StringTable.StringLookup.GetString(81678), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
                        continue;
                    }
                    // A fresh copy of the template is loaded for each unit, so units don't share
                    // objects. A failure here returns null mid-loop, and the project file at
                    // StrFilePath is then not written.
                    XmProject_Data xmProject_Data = null;
                    if (!GcOpenSave.DeserializeXmProject(unitTemplatePath, ref xmProject_Data, true, true, false))
                    {
                        return null;
                    }
                    // Loads the detail data of the template's third entry, which becomes the new
                    // unit below.
                    if (!GcOpenSave.DeserializeDWGC(xmProject_Data.gGcList[2], false, false, true))
                        return null;
                    xmProject_Data.m_fileinfo.CreateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);
                    // Initial settings passed to NewGcInitial. Two keys get empty values. The
                    // Summary check chooses between a fixed pair of values and a default value
                    // paired with StrArea.
                    Dictionary<string, string> dictionary = new Dictionary<string, string>();
                    dictionary.Add(StringTable.StringLookup.GetString(23770), "");
                    dictionary.Add(StringTable.StringLookup.GetString(49216), "");
                    dictionary.Add(StringTable.StringLookup.GetString(13018), StringTable.StringLookup.GetString(81708));
                    dictionary.Add(StringTable.StringLookup.GetString(14620), StringTable.StringLookup.GetString(14654));
                    if (zaoJia_Property_Xz.Summary == StringTable.StringLookup.GetString(80688))
                    {
                        dictionary.Add(StringTable.StringLookup.GetString(49240), StringTable.StringLookup.GetString(82432));
                        dictionary.Add(StringTable.StringLookup.GetString(49252), StringTable.StringLookup.GetString(63890));
                    }
                    else
                    {
                        dictionary.Add(StringTable.StringLookup.GetString(49240), StringTable.StringLookup.GetString(15304));
                        dictionary.Add(StringTable.StringLookup.GetString(49252), StrArea);
                    }
                    // The dictionary is applied to the freshly loaded template before its third
                    // entry is taken as the unit.
                    GcDataInitial.NewGcInitial(xmProject_Data, dictionary, true, true);
                    // Each unit built from the shared template gets its own GUID. CalAll later
                    // finds the unit by this GUID.
                    xmProject_Data.gGcList[2].GcGuid = Guid.NewGuid().ToString();
                    ZaoJia_Property unitProperty = xmProject_Data.gGcList[2];
                    // After the Add, the new unit is appended to the end of gGcList. The per-unit
                    // writes below go to unitProperty, the unit just added.
                    project_Data.gGcList.Add(unitProperty);
                    // Copies two settings from the template's first entry onto the project's first
                    // entry. This replaces the "1"/"2" chosen from the XML and the "3" written
                    // earlier, and it happens again for each unit imported.
                    project_Data.gGcList[0].SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(13018), xmProject_Data.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(13018)));
                    project_Data.gGcList[0].SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49260), xmProject_Data.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49260)));
                    // Applies the root-level mappings computed above to this unit.
                    unitProperty.SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(81738), zbJgbl);
                    unitProperty.SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(81726), gSadjzxs);
                    zhaoTouBiaoXml.XmProjectData = project_Data;
                    // For example, when the second of three units was skipped for a missing
                    // template, the third still gets "3".
                    zhaoTouBiaoXml.UnitProjectCode2 = unitNo.ToString();
                    zhaoTouBiaoXml.m_BolImportJXZC = IsJxzc;
                    zhaoTouBiaoXml.SkipSummary = IsBzde;
                    zhaoTouBiaoXml.m_InttbBzJk = 1;
                    zhaoTouBiaoXml.m_BolChuliSpeCL = IsTscl;
                    zhaoTouBiaoXml.m_BolSbSjfl = true;
                    // Reads this unit's data from the shared XML, selected by the entry's
                    // UnitProjectCode. On failure the unit is removed from gGcList again before
                    // returning null.
                    if (!zhaoTouBiaoXml.RecZB(xmlDocument, zaoJia_Property_Xz.UnitProjectCode, 1, unitProperty, StringTable.StringLookup.GetString(81992)))
                    {
                        project_Data.gGcList.Remove(unitProperty);
                        return null;
                    }
                    // Initialisation runs after RecZB has filled the unit and before it is
                    // calculated.
                    GcDataInitial.GcDtInitial(unitProperty, true);
                    // Calculates only this unit, found by the GUID assigned above.
                    if (IsCal)
                        project_Data.cal.CalAll(unitProperty.GcGuid, false, false);
                    // The unit's detail data is serialized on its own. Its dwgc_data is then
                    // disposed and set to null, with a collection forced, so it isn't kept in
                    // memory while the next unit loads.
                    if (!GcOpenSave.SerializeDWGC(project_Data, unitProperty, false, false, true))
                        return null;
                    if (unitProperty.dwgc_data != null)
                    {
                        unitProperty.dwgc_data.Dispose();
                        unitProperty.dwgc_data = null;
                    }
                    GC.Collect();
                }
                else
                {
                    // The first non-unit entry overwrites code and name on gGcList[1]. Each later
                    // one appends a clone of gGcList[1] with a new GUID and its own code and name.
                    // For example, three non-unit entries update gGcList[1] once and append two
                    // clones.
                    if (nonUnitCount == 0)
                    {
                        project_Data.gGcList[1].SetValue(StringTable.StringLookup.GetString(31542), StringTable.StringLookup.GetString(81328), zaoJia_Property_Xz.UnitProjectCode);
                        project_Data.gGcList[1].SetValue(StringTable.StringLookup.GetString(31542), StringTable.StringLookup.GetString(81344), zaoJia_Property_Xz.UnitProjectName);
                    }
                    else
                    {
                        ZaoJia_Property nonUnitProperty = project_Data.gGcList[1].Clone(false);
                        nonUnitProperty.GcGuid = Guid.NewGuid().ToString();
                        nonUnitProperty.SetValue(StringTable.StringLookup.GetString(31542), StringTable.StringLookup.GetString(81328), zaoJia_Property_Xz.UnitProjectCode);
                        nonUnitProperty.SetValue(StringTable.StringLookup.GetString(31542), StringTable.StringLookup.GetString(81344), zaoJia_Property_Xz.UnitProjectName);
                        project_Data.gGcList.Add(nonUnitProperty);
                    }
                    nonUnitCount++;
                }
            }
            // Runs once after all entries have been processed.
            GcFuctionHelper.ReleaseMemory(false);
            if (IsCal)
            {
                // Updates totals only when IsCal is set, matching the per-unit CalAll calls.
                project_Data.cal.UpdateDWGCZJ();
            }
            // On a failed save a message is shown and null is returned, even though every unit has
            // already been serialized. On success the in-memory project is returned.
            if (!GcOpenSave.SerializeXmProject(StrFilePath, project_Data, false, false, false))
            {
                MessageBox.Show(StringTable.StringLookup.GetString(81750), StringTable.StringLookup.GetString(13110), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return null;
            }
            return project_Data;
        }
    }
}
