/*
 * Imports a bid or tender XML file into the current check. The file's extension picks a format
 * level from ztbFilters, and each level has its own parser that walks the XML tree and collects
 * project and section entries into a list of ZaoJia_Property_Xz. That list goes to a
 * format-specific JieShou method on frmJieShouTBWJWShViewModel together with a fresh temporary
 * file path, and the method's result replaces currentProject. The file is then checked against an
 * XSD path found for it, and a passing check appends a 5-of-5 score item to ListAllJcxm.
 * CheckGcData later runs its merge, status and tree-selection steps and reports whether
 * ListAllJcxm holds any items, so items added here count toward its result.
 */
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZTBFileViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// Parses gclFilePath, builds the entry list, imports it and runs the XSD check. Every
        /// attribute read with .Value must exist: a missing one yields a null node, the read
        /// throws, and the import stops before currentProject changes. A level with no case below
        /// (anything other than 1 to 5) still loads the file but leaves currentProject,
        /// ExpectedTotal and ListAllJcxm untouched.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ImportXmlFile(string gclFilePath)
        {
            List<ZaoJia_Property_Xz> list = new List<ZaoJia_Property_Xz>();
            XmlDocument xmldoc = new XmlDocument();
            // With no resolver, external resources the file refers to, such as a DTD or external
            // entities, are not fetched during Load.
            xmldoc.XmlResolver = null;
            xmldoc.Load(gclFilePath);

            // Lower-casing lets ".XML" and ".xml" match the same filter entry, because the
            // comparison on the next line is case-sensitive string equality.
            string strExten = System.IO.Path.GetExtension(gclFilePath).ToLower();
            // The first filter whose ZbFilter equals the extension supplies Level, which chooses
            // the parsing branch. Later filters with the same extension are ignored.
            int ZaoJiaswitch = ztbFilters.FirstOrDefault(f => f.ZbFilter == strExten).Level;
            switch (ZaoJiaswitch)
            {
                // In the level 1 layout, the "root" element's ProjDivInfo children become level-2
                // entries. Its ProcjectInfo children hold the BidSectionInfo elements that become
                // level-3 entries.
                case 1:
                    {
                        // The document element must be named root. Otherwise this returns null and
                        // the loop below cannot read its children.
                        XmlNode BidDocNode = xmldoc.SelectSingleNode("root");
                        XmlNode ProjDivNode = null;
                        XmlNode BidSectionNode = null;

                        string tduanID = "";
                        string ProjID = "";
                        // Visits each child once in document order. i runs from 1 to Count and
                        // Item takes the zero-based index i - 1, so a root with no children adds
                        // nothing.
                        for (int i = 1; i <= BidDocNode.ChildNodes.Count; i++)
                        {
                            ProjDivNode = BidDocNode.ChildNodes.Item(i - 1);
                            // Both name checks run for every child, so entries are listed in file
                            // order. For example, a ProjDivInfo followed by a ProcjectInfo holding
                            // two sections yields entries at levels 2, 3, 3.
                            if (ProjDivNode.Name == "ProjDivInfo")
                            {
                                tduanID = ProjDivNode.Attributes["Obj_Uid_"].Value;
                                ProjID = ProjDivNode.Attributes["ProjDivID"].Value;

                                // For division entries, ProjDivID is passed first and Obj_Uid_
                                // second. The file path is passed twice, and the trailing 2 marks
                                // the entry level.
                                ZaoJia_Property_Xz ZaojiaTenderSection0 = newProp(ProjID, tduanID, gclFilePath, gclFilePath, 2);
                                list.Add(ZaojiaTenderSection0);
                            }

                            if (ProjDivNode.Name == "ProcjectInfo")
                            {
                                for (int j = 1; j <= ProjDivNode.ChildNodes.Count; j++)
                                {
                                    BidSectionNode = ProjDivNode.ChildNodes.Item(j - 1);
                                    // Children of ProcjectInfo with any other name are skipped
                                    // without error.
                                    if (BidSectionNode.Name == "BidSectionInfo")
                                    {
                                        string SectionID = BidSectionNode.Attributes["Obj_Uid_"].Value;
                                        string BidSectionID = BidSectionNode.Attributes["BidSectionID"].Value;

                                        // BidSectionID goes first and Obj_Uid_ second, mirroring
                                        // the division call, with level 3.
                                        ZaoJia_Property_Xz ZaojiaTenderSection = newProp(BidSectionID, SectionID, gclFilePath, gclFilePath, 3);
                                        list.Add(ZaojiaTenderSection);
                                    }
                                }
                            }
                        }
                        // A new GUID gives each import a distinct path under the temp folder of
                        // DirHelper.RootDir. The GUID is followed by a lookup-table string and the
                        // configured project file extension.
                        string fullFileName = DirHelper.RootDir + @"\temp\" + Guid.NewGuid().ToString() + StringTable.StringLookup.GetString(19244) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                        // The list must be complete before this call, since it is all the parsed
                        // file contributes to the new project. The returned value replaces
                        // currentProject whether or not the XSD check that follows passes.
                        currentProject = frmJieShouTBWJWShViewModel.JieShouTbFile(fullFileName,
                                                                                         list,
                                                                           "建设工程造价管理系统",
                                                                                         false, false, false, false);

                        string zhaotoubiaoXsdXMl = GcZtb.ClsZhaoTouBiaoXML.GetXsdFilePath(gclFilePath, gclFilePath);
                        // An empty string means no XSD path was found for this file. The user gets
                        // a warning naming the file, and no score item is added.
                        if (zhaotoubiaoXsdXMl == "")
                        {
                            MessageBox.Show(string.Format("请查看该【{0}】文件丢失文件", gclFilePath), "温馨提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        else
                        {
                            string tip = "";
                            // JiaoYanXML returns a bool and may fill tip through the ref
                            // parameter. When it returns false, nothing is recorded and tip is
                            // dropped.
                            if (HardwareInfo.JiaoYanXML(gclFilePath,
                                              zhaotoubiaoXsdXMl,
                                              ref tip))
                            {
                                // In this branch the tip text from the check goes into the item's
                                // tenth argument. The other branches pass an empty string there.
                                ListAllJcxm.Add(new InspectionItem2("Word-XML格式检查",
                                                            "成功",
                                                            "成功",
                                                            "",
                                                            "",
                                                            "",
                                                            "提交内容文件XSD格式检查完成！",
                                                            "得分5分，总分5分",
                                                            null,
                                                            tip,
                                                            ""));
                            }
                        }
                    }
                    break;
                // Levels 3 and 4 share one branch. The useAlternateFormat field then picks between
                // a nested BIDDOC layout and a flat one.
                case 3:
                case 4:
                    {
                        // Nested layout: BIDDOC holds PROJ_INFO elements, and each of those holds
                        // section elements.
                        if (!useAlternateFormat)
                        {
                            XmlNode BidDocNode = xmldoc.SelectSingleNode("BIDDOC");
                            // ENGINEERNG_UID and ENG_ID must be present on BIDDOC. Reading Value
                            // from a missing attribute throws before any entry is imported.
                            string EngineeringUid = BidDocNode.Attributes.GetNamedItem("ENGINEERNG_UID").Value;
                            string ENG_ID = BidDocNode.Attributes.GetNamedItem("ENG_ID").Value;
                            XmlNode ProjNode = null;
                            XmlNode SectionNode = null;
                            for (int i = 1; i <= BidDocNode.ChildNodes.Count; i++)
                            {
                                ProjNode = BidDocNode.ChildNodes.Item(i - 1);
                                // Only PROJ_INFO children of BIDDOC are processed, and any other
                                // children are skipped.
                                if (ProjNode.Name == "PROJ_INFO" )
                                {
                                    // Project entries here pass PROJ_ID first and PROJ_UID second,
                                    // at level 2.
                                    ZaoJia_Property_Xz ZaojiaTenderSection = newProp(ProjNode.Attributes.GetNamedItem("PROJ_ID").Value, ProjNode.Attributes.GetNamedItem("PROJ_UID").Value, gclFilePath, gclFilePath, 2);
                                    list.Add(ZaojiaTenderSection);

                                    // Every child of PROJ_INFO is read as a section whatever its
                                    // element name, so each must carry PROJSEC_UID and PROJSEC_ID.
                                    // Its entry follows its project's entry in the list.
                                    for (int j = 1; j <= ProjNode.ChildNodes.Count; j++)
                                    {
                                        //PROJSEC_INFO   
                                        SectionNode = ProjNode.ChildNodes.Item(j - 1);
                                        // Sections pass PROJSEC_UID first and PROJSEC_ID second,
                                        // at level 3.
                                        ZaoJia_Property_Xz ZaojiaTenderBidSection = newProp(SectionNode.Attributes.GetNamedItem("PROJSEC_UID").Value, SectionNode.Attributes.GetNamedItem("PROJSEC_ID").Value, gclFilePath, gclFilePath, 3);
                                        list.Add(ZaojiaTenderBidSection);
                                    }
                                }
                            }

                            // When this node is found, its decimal-limit attribute is parsed into
                            // ExpectedTotal. When it is absent, ExpectedTotal keeps whatever value
                            // it already had.
                            XmlNode GCXMPRICEFEE_CONTROL_ConfigNode = xmldoc.SelectSingleNode("PRICE_FEE_CONTROL");
                            if (GCXMPRICEFEE_CONTROL_ConfigNode != null)
                            {
                                ExpectedTotal = MathExtension.StringToDecimal(GCXMPRICEFEE_CONTROL_ConfigNode.Attributes.GetNamedItem("JXXMJG_PRICE_GF_FEE_DECIMAL_LIMIT").Value);
                            }

                            string fullFileName = DirHelper.RootDir + @"\temp\" + Guid.NewGuid().ToString() + StringTable.StringLookup.GetString(19244) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                            // The nested layout for levels 3 and 4 is imported through
                            // JieShouHFTbFile and checked against the XSD path from
                            // ClsHFZhaoTouBiaoXML.
                            currentProject = frmJieShouTBWJWShViewModel.JieShouHFTbFile(fullFileName,
                                                                                           list,
                                                                             "建设工程造价管理系统",
                                                                                           false, false, false, false);

                            string zhaotoubiaoXsdXMl = ClsHFZhaoTouBiaoXML.GetXsdFilePath(gclFilePath, gclFilePath);
                            if (zhaotoubiaoXsdXMl == "")
                            {
                                MessageBox.Show(string.Format("请查看该【{0}】文件丢失文件", gclFilePath), "温馨提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            else
                            {
                                string tip = "";
                                if (HardwareInfo.JiaoYanXML(gclFilePath,
                                                  zhaotoubiaoXsdXMl,
                                                  ref tip))
                                {
                                    ListAllJcxm.Add(new InspectionItem2("Word-XML格式检查",
                                                                "成功",
                                                                "成功",
                                                                "",
                                                                "",
                                                                "",
                                                                "提交内容文件XSD格式检查完成！",
                                                                "得分5分，总分5分",
                                                                null,
                                                                "",
                                                                ""));
                                }
                            }
                        }
                        else
                        {
                            // Flat layout: section elements sit directly under BIDDOC. This branch
                            // therefore adds only level-3 entries, with no project entries, and
                            // reads no price control node.
                            XmlNode xmlnode = xmldoc.SelectSingleNode("BIDDOC");
                            // ENG_ID must exist on BIDDOC, because reading its Value otherwise
                            // throws.
                            string BID_SECTION = xmlnode.Attributes.GetNamedItem("ENG_ID").Value;

                            XmlNode SectionNode = null;

                            for (int i = 1; i <= xmlnode.ChildNodes.Count; i++)
                            {
                                SectionNode = xmlnode.ChildNodes.Item(i - 1);
                                // Unlike the nested layout, children are filtered by name here, so
                                // non-section children are skipped.
                                if (SectionNode.Name == "PROJSEC_INFO")
                                {
                                    ZaoJia_Property_Xz ZaojiaTenderBidSection = newProp(SectionNode.Attributes.GetNamedItem("PROJSEC_UID").Value, SectionNode.Attributes.GetNamedItem("PROJSEC_ID").Value, gclFilePath, gclFilePath, 3);
                                    list.Add(ZaojiaTenderBidSection);
                                }
                            }

                            string fullFileName = DirHelper.RootDir + @"\temp\" + Guid.NewGuid().ToString() + StringTable.StringLookup.GetString(19244) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                            // The flat layout is imported through JieShouWJTBFile, and its XSD
                            // path comes from ClsCZZhaoTouBiaoXML.
                            currentProject = frmJieShouTBWJWShViewModel.JieShouWJTBFile(fullFileName,
                                                                                           list,
                                                                             "建设工程造价管理系统",
                                                                                           false, false, false, false);

                            string zhaotoubiaoXsdXMl = ClsCZZhaoTouBiaoXML.GetXsdFilePath(gclFilePath, gclFilePath);
                            if (zhaotoubiaoXsdXMl == "")
                            {
                                MessageBox.Show(string.Format("请查看该【{0}】文件丢失文件", gclFilePath), "温馨提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            else
                            {
                                string tip = "";
                                if (HardwareInfo.JiaoYanXML(gclFilePath,
                                                  zhaotoubiaoXsdXMl,
                                                  ref tip))
                                {
                                    ListAllJcxm.Add(new InspectionItem2("Word-XML格式检查",
                                                                "成功",
                                                                "成功",
                                                                "",
                                                                "",
                                                                "",
                                                                "提交内容文件XSD格式检查完成！",
                                                                "得分5分，总分5分",
                                                                null,
                                                                "",
                                                                ""));
                                }
                            }

                        }
                    }
                    break;

                case 5:  //BB2023版
                    {
                        // Level 5 parses the same nested BIDDOC layout and price control node as
                        // levels 3 and 4. It is imported through JieShouBB2023TbFile, and its XSD
                        // path also comes from ClsHFZhaoTouBiaoXML.
                        XmlNode BidDocNode = xmldoc.SelectSingleNode("BIDDOC");
                        string EngineeringUid = BidDocNode.Attributes.GetNamedItem("ENGINEERNG_UID").Value;
                        string ENG_ID = BidDocNode.Attributes.GetNamedItem("ENG_ID").Value;
                        XmlNode ProjNode = null;
                        XmlNode SectionNode = null;
                        for (int i = 1; i <= BidDocNode.ChildNodes.Count; i++)
                        {
                            ProjNode = BidDocNode.ChildNodes.Item(i - 1);
                            if (ProjNode.Name == "PROJ_INFO")
                            {
                                // Here PROJ_UID is passed first and PROJ_ID second, the reverse of
                                // the order used for levels 2, 3 and 4.
                                ZaoJia_Property_Xz ZaojiaTenderSection = newProp(ProjNode.Attributes.GetNamedItem("PROJ_UID").Value, ProjNode.Attributes.GetNamedItem("PROJ_ID").Value, gclFilePath, gclFilePath, 2);
                                list.Add(ZaojiaTenderSection);

                                for (int j = 1; j <= ProjNode.ChildNodes.Count; j++)
                                {
                                    //PROJSEC_INFO   
                                    SectionNode = ProjNode.ChildNodes.Item(j - 1);
                                    // Every child of PROJ_INFO must carry both PROJSEC attributes,
                                    // as in the nested branch for levels 3 and 4.
                                    ZaoJia_Property_Xz ZaojiaTenderBidSection = newProp(SectionNode.Attributes.GetNamedItem("PROJSEC_UID").Value, SectionNode.Attributes.GetNamedItem("PROJSEC_ID").Value, gclFilePath, gclFilePath, 3);
                                    list.Add(ZaojiaTenderBidSection);
                                }
                            }
                        }

                        XmlNode GCXMPRICEFEE_CONTROL_ConfigNode = xmldoc.SelectSingleNode("PRICE_FEE_CONTROL");
                        if (GCXMPRICEFEE_CONTROL_ConfigNode != null)
                        {
                            ExpectedTotal = MathExtension.StringToDecimal(GCXMPRICEFEE_CONTROL_ConfigNode.Attributes.GetNamedItem("JXXMJG_PRICE_GF_FEE_DECIMAL_LIMIT").Value);
                        }

                        string fullFileName = DirHelper.RootDir + @"\temp\" + Guid.NewGuid().ToString() + StringTable.StringLookup.GetString(19244) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                        currentProject = frmJieShouTBWJWShViewModel.JieShouBB2023TbFile(fullFileName,
                                                                                       list,
                                                                         "建设工程造价管理系统",
                                                                                       false, false, false, false);


                        string zhaotoubiaoXsdXMl = ClsHFZhaoTouBiaoXML.GetXsdFilePath(gclFilePath, gclFilePath);
                        if (zhaotoubiaoXsdXMl == "")
                        {
                            MessageBox.Show(string.Format("请查看该【{0}】文件丢失文件", gclFilePath), "温馨提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        else
                        {
                            string tip = "";
                            if (HardwareInfo.JiaoYanXML(gclFilePath,
                                              zhaotoubiaoXsdXMl,
                                              ref tip))
                            {
                                ListAllJcxm.Add(new InspectionItem2("Word-XML格式检查",
                                                            "成功",
                                                            "成功",
                                                            "",
                                                            "",
                                                            "",
                                                            "提交内容文件XSD格式检查完成！",
                                                            "得分5分，总分5分",
                                                            null,
                                                            "",
                                                            ""));
                            }
                        }
                    }
                    break;

                case 2:
                    {
                        // Level 2 parses the same nested layout and price control node as levels 3
                        // and 4. It imports through JieShouXCTbFile and takes its XSD path from
                        // BidXmlConverter.
                        XmlNode BidDocNode = xmldoc.SelectSingleNode("BIDDOC");
                        string EngineeringUid = BidDocNode.Attributes.GetNamedItem("ENGINEERNG_UID").Value;
                        string ENG_ID = BidDocNode.Attributes.GetNamedItem("ENG_ID").Value;
                        XmlNode ProjNode = null;
                        XmlNode SectionNode = null;
                        for (int i = 1; i <= BidDocNode.ChildNodes.Count; i++)
                        {
                            ProjNode = BidDocNode.ChildNodes.Item(i - 1);
                            if (ProjNode.Name == "PROJ_INFO")
                            {
                                // Project entries pass PROJ_ID first and PROJ_UID second, as in
                                // the level 3 and 4 branch.
                                ZaoJia_Property_Xz ZaojiaTenderSection = newProp(ProjNode.Attributes.GetNamedItem("PROJ_ID").Value, ProjNode.Attributes.GetNamedItem("PROJ_UID").Value, gclFilePath, gclFilePath, 2);
                                list.Add(ZaojiaTenderSection);

                                for (int j = 1; j <= ProjNode.ChildNodes.Count; j++)
                                {
                                    //PROJSEC_INFO   
                                    SectionNode = ProjNode.ChildNodes.Item(j - 1);
                                    ZaoJia_Property_Xz ZaojiaTenderBidSection = newProp(SectionNode.Attributes.GetNamedItem("PROJSEC_UID").Value, SectionNode.Attributes.GetNamedItem("PROJSEC_ID").Value, gclFilePath, gclFilePath, 3);
                                    list.Add(ZaojiaTenderBidSection);
                                }
                            }
                        }

                        XmlNode GCXMPRICEFEE_CONTROL_ConfigNode = xmldoc.SelectSingleNode("PRICE_FEE_CONTROL");
                        if (GCXMPRICEFEE_CONTROL_ConfigNode != null)
                        {
                            ExpectedTotal = MathExtension.StringToDecimal(GCXMPRICEFEE_CONTROL_ConfigNode.Attributes.GetNamedItem("JXXMJG_PRICE_GF_FEE_DECIMAL_LIMIT").Value);
                        }


                        string fullFileName = DirHelper.RootDir + @"\temp\" + Guid.NewGuid().ToString() + StringTable.StringLookup.GetString(19244) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
                        currentProject = frmJieShouTBWJWShViewModel.JieShouXCTbFile(fullFileName,
                                                                                       list,
                                                                         "建设工程造价管理系统",
                                                                                       false, false, false, false);

                        // As in the other branches, the check runs only after currentProject has
                        // been replaced, so a missing XSD or failed check does not undo the
                        // import.
                        string zhaotoubiaoXsdXMl = BidXmlConverter.GetXsdFilePath(gclFilePath, gclFilePath);
                        if (zhaotoubiaoXsdXMl == "")
                        {
                            MessageBox.Show(string.Format("请查看该【{0}】文件丢失文件", gclFilePath), "温馨提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        }
                        else
                        {
                            string tip = "";
                            if (HardwareInfo.JiaoYanXML(gclFilePath,
                                              zhaotoubiaoXsdXMl,
                                              ref tip))
                            {
                                ListAllJcxm.Add(new InspectionItem2("Word-XML格式检查",
                                                            "成功",
                                                            "成功",
                                                            "",
                                                            "",
                                                            "",
                                                            "提交内容文件XSD格式检查完成！",
                                                            "得分5分，总分5分",
                                                            null,
                                                            "",
                                                            ""));
                            }
                        }
                    }
                    break;

            }
        }

        /// <summary>
        /// 检查工程数据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool CheckGcData(ZaoJia_Property zbdwgc, ZaoJia_Property tbdwgc)
        {
            // The three steps run in this fixed order before the count is read. The result depends
            // only on whether ListAllJcxm holds at least one item afterwards, including items
            // added earlier by ImportXmlFile.
            MergeAndSortResults(zbdwgc,tbdwgc);
            UpdateCheckStatus();
            TreeSelectedItemChanged();
            // Returns true for one or more check items and false for an empty list.
            if (ListAllJcxm.Count > 0)
            {
                return true;
            }
            else
                return false;
        }
    }
}
