/*
 * Builds the tender control-price summary section of an XML project file, and maps a path string
 * plus a numeric selector to a display string. InsertTenderSection makes sure a unit-project node
 * holds a PDwgcTbjs container and puts a new, empty PDwgcTbj entry at its front, reporting any
 * failure in a message box. LookupLabel compares the path against three strings from
 * StringTable.StringLookup and, for the one that matches, picks a further lookup string by the
 * selector. It stores that string in the shared SpareValue field and returns it.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{   
    public partial class ClsCZZhaoTouBiaoXML
    {
        /// <summary>
        /// 项目招标控制价信息
        /// </summary>
        /// <param name="MainXmL"></param>
        /// <param name="DanWeiGCXML"></param>
        /// <param name="dwgc"></param>
        /// <returns></returns>
        public bool InsertTenderSection(ref XmlDocument MainXmL, XmlNode DanWeiGCXML, ZaoJia_Property dwgc = null)
        {
            try
            {
                // Both stay null unless the container is missing and has to be built.
                XmlElement PDwgcTbjsNode = null; //部分单位工程招标控制价汇总表
                XmlElement PDwgcTbjNode = null; //具体

                // A bare name in SelectSingleNode matches direct children only, so a PDwgcTbjs
                // nested deeper does not count and a second container is created.
                if (DanWeiGCXML.SelectSingleNode("PDwgcTbjs") == null)
                {
                    // Elements are created through MainXmL because AppendChild and InsertBefore
                    // throw ArgumentException when the node belongs to a different owner document
                    // than DanWeiGCXML; that exception ends up in the catch below.
                    PDwgcTbjsNode = MainXmL.CreateElement("PDwgcTbjs");
                    // Every element gets a new GUID, so repeated calls never reuse an Id.
                    PDwgcTbjsNode.SetAttribute("Id", Guid.NewGuid().ToString());

                    PDwgcTbjNode = MainXmL.CreateElement("PDwgcTbj");
                    PDwgcTbjNode.SetAttribute("Id", Guid.NewGuid().ToString());
                    // The two value attributes are written as empty strings, so they are present
                    // on the node rather than absent.
                    PDwgcTbjNode.SetAttribute("PZzsMc", "");
                    PDwgcTbjNode.SetAttribute("PZfHanShuiZj", "");
                    PDwgcTbjsNode.AppendChild(PDwgcTbjNode);
                    DanWeiGCXML.AppendChild(PDwgcTbjsNode);
                }
                else
                {
                    // This branch builds the same empty entry as the one above, but adds it to the
                    // existing container instead of to a new one.
                    XmlElement PDwgcTbj3Node = MainXmL.CreateElement("PDwgcTbj");
                    PDwgcTbj3Node.SetAttribute("Id", Guid.NewGuid().ToString());
                    PDwgcTbj3Node.SetAttribute("PZzsMc", "");
                    PDwgcTbj3Node.SetAttribute("PZfHanShuiZj", "");

                    // Gives the first PDwgcTbj in the container, or null if the container is
                    // empty.
                    XmlNode TempPDwgcTbjNode = DanWeiGCXML.SelectSingleNode("PDwgcTbjs").SelectSingleNode("PDwgcTbj");
                    // InsertBefore with a null reference node appends, so an empty container still
                    // receives the entry. With entries A and B already present, the order becomes
                    // new, A, B.
                    DanWeiGCXML.SelectSingleNode("PDwgcTbjs").InsertBefore(PDwgcTbj3Node, TempPDwgcTbjNode);
                }

                // Returns true once the entry has been placed, whichever branch ran.
                return true;
            }
            catch (Exception ex)
            {
                // The message names the class field UnitProjectNo rather than anything read from
                // DanWeiGCXML. Returning false lets the caller see the failure without an
                // exception escaping.
                MessageBox.Show("将工程文件导入原有工程中操作出错,出错信息：" + ex.Message + "\r出错的单位工程：" + UnitProjectNo + "\r请检查单位工程文件内容！", "系统提示|", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// The three blocks run in sequence rather than as else-if. If StrPath matches none of
        /// them, or the selector has no case (for example 2, 5 or 7), SpareValue is left untouched
        /// and the value from an earlier call is returned. Example: StrPath equal to lookup 21844
        /// with PBiaoZhunZH 14 returns lookup 44696; with PBiaoZhunZH 4 it returns the previous
        /// SpareValue.
        /// </summary>
        private string LookupLabel(string StrPath, int PBiaoZhunZH)
        {
            // Each comparison fetches the string again and uses ordinal, case-sensitive equality.
            if (StrPath == StringTable.StringLookup.GetString(155502))
            {
                switch (PBiaoZhunZH)
                {
                    case 1:
                        SpareValue = StringTable.StringLookup.GetString(157042);
                        break;
                    case 3:
                        SpareValue = StringTable.StringLookup.GetString(157050);
                        break;
                    case 4:
                        SpareValue = StringTable.StringLookup.GetString(157058);
                        break;
                    case 6:
                        SpareValue = StringTable.StringLookup.GetString(157066);
                        break;
                    case 8:
                        SpareValue = StringTable.StringLookup.GetString(157074);
                        break;
                    case 9:
                        SpareValue = StringTable.StringLookup.GetString(157086);
                        break;
                    case 10:
                        SpareValue = StringTable.StringLookup.GetString(157098);
                        break;
                    case 11:
                        SpareValue = StringTable.StringLookup.GetString(157110);
                        break;
                    case 13:
                        SpareValue = StringTable.StringLookup.GetString(157136);
                        break;
                    case 14:
                        SpareValue = StringTable.StringLookup.GetString(157152);
                        break;
                    case 15:
                        SpareValue = StringTable.StringLookup.GetString(157160);
                        break;
                    case 19:
                        SpareValue = StringTable.StringLookup.GetString(157176);
                        break;
                    case 20:
                        SpareValue = StringTable.StringLookup.GetString(157198);
                        break;
                }
            }
            // This is a plain if, so it is checked even when the first block has already set
            // SpareValue.
            if (StrPath == StringTable.StringLookup.GetString(21838))
            {
                switch (PBiaoZhunZH)
                {
                    case 1:
                        // For selector 1 the result is the same string StrPath was matched
                        // against.
                        SpareValue = StringTable.StringLookup.GetString(21838);
                        break;
                    case 3:
                        SpareValue = StringTable.StringLookup.GetString(21844);
                        break;
                    case 4:
                        SpareValue = StringTable.StringLookup.GetString(21850);
                        break;
                    case 6:
                        SpareValue = StringTable.StringLookup.GetString(19158);
                        break;
                    case 8:
                        SpareValue = StringTable.StringLookup.GetString(19164);
                        break;
                    case 9:
                        SpareValue = StringTable.StringLookup.GetString(21856);
                        break;
                    case 10:
                        SpareValue = StringTable.StringLookup.GetString(21862);
                        break;
                    case 11:
                        SpareValue = StringTable.StringLookup.GetString(21868);
                        break;
                    case 12:
                        SpareValue = StringTable.StringLookup.GetString(21874);
                        break;
                    case 13:
                        SpareValue = StringTable.StringLookup.GetString(52316);
                        break;
                    case 14:
                        SpareValue = StringTable.StringLookup.GetString(52324);
                        break;
                    case 15:
                        SpareValue = StringTable.StringLookup.GetString(157206);
                        break;
                    case 16:
                        SpareValue = StringTable.StringLookup.GetString(157214);
                        break;
                    case 17:
                        SpareValue = StringTable.StringLookup.GetString(157222);
                        break;
                    case 18:
                        SpareValue = StringTable.StringLookup.GetString(157230);
                        break;
                    case 19:
                        SpareValue = StringTable.StringLookup.GetString(157238);
                        break;
                    case 20:
                        SpareValue = StringTable.StringLookup.GetString(82432);
                        break;
                }
            }
            // StrPath itself is never changed, so assignments made in the earlier blocks cannot
            // affect this comparison.
            if (StrPath == StringTable.StringLookup.GetString(21844))
            {
                switch (PBiaoZhunZH)
                {
                    case 1:
                        SpareValue = StringTable.StringLookup.GetString(157246);
                        break;
                    case 3:
                        SpareValue = StringTable.StringLookup.GetString(157254);
                        break;
                    case 6:
                        SpareValue = StringTable.StringLookup.GetString(157262);
                        break;
                    // Case order has no effect on the result; 14 appears before 13 here.
                    case 14:
                        SpareValue = StringTable.StringLookup.GetString(44696);
                        break;
                    case 13:
                        SpareValue = StringTable.StringLookup.GetString(157270);
                        break;
                    case 15:
                        SpareValue = StringTable.StringLookup.GetString(157278);
                        break;
                    case 17:
                        SpareValue = StringTable.StringLookup.GetString(157286);
                        break;
                    case 18:
                        SpareValue = StringTable.StringLookup.GetString(44740);
                        break;
                    case 20:
                        SpareValue = StringTable.StringLookup.GetString(157294);
                        break;
                }
            }
            // The result is the class field, so any value set here persists into later calls and
            // into anything else that reads SpareValue.
            return SpareValue;
        }

    }
}
