/*
 * Compares two XML form-data files, the ones at frmcheck.m_strZbfile and frmcheck.m_strTbfile, and
 * appends one InspectionItem2 to ListAllJcxm for each difference found. CompareCheckFiles works
 * through four areas in a fixed order: the JbxxBblx attributes, the GfflxxbAA rows, the
 * RcjhzxxList rows and a final total read from the Tb file. Rows in both tables are paired by
 * their Gcdjb and Gcmc attributes. The pairing is searched in both directions, so rows present on
 * only one side are reported. While scanning the Tb rows, the method also checks each row against
 * currentProject.gGcList and sums the Hj values, and it sets ExpectedTotal from the Tb file's
 * total node.
 */
using System;
using System.Linq;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;


namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class frmCheckZTBFileViewModel : ModelBase, IDisposable
    {
 
        private void CompareCheckFiles()
        {

            XmlDocument doc_zb = new XmlDocument();
            // With XmlResolver set to null, Load does not fetch any external DTD or entity that
            // the file references.
            doc_zb.XmlResolver = null;
            doc_zb.Load(frmcheck.m_strZbfile);
            XmlDocument doc_tb = new XmlDocument();
            doc_tb.XmlResolver = null;
            // Both files are loaded before any comparison. A missing or malformed file therefore
            // throws before this call adds any item to ListAllJcxm.
            doc_tb.Load(frmcheck.m_strTbfile);


            #region 检查工程基本信息区
            
            //1，检查工程基本信息区
            XmlNode zb_xmjbxx = doc_zb.SelectSingleNode("Formdata/JbxxBblx");
            // SelectSingleNode returns null when a document has no Formdata/JbxxBblx node, and
            // Attributes[name] returns null for an absent attribute. Either case makes the reads
            // below throw NullReferenceException, and any items this call has already added stay
            // in ListAllJcxm.
            XmlNode tb_xmjbxx = doc_tb.SelectSingleNode("Formdata/JbxxBblx");

            //1.1，Xmmc
            if (zb_xmjbxx.Attributes["Xmmc"].Value != tb_xmjbxx.Attributes["Xmmc"].Value)
            {
                // Each of the 13 checks in this region follows one pattern. It compares one
                // attribute with ordinal string inequality, so a difference only in case or
                // whitespace still counts. On a mismatch it adds an item whose last two arguments
                // are the Zb value and then the Tb value. Every item in this region also carries
                // the Tb file's Xmmc and Dsdwmc values.
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(64716), StringTable.StringLookup.GetString(31400), tb_xmjbxx.Attributes["Xmmc"].Value, "", tb_xmjbxx.Attributes["Dsdwmc"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, zb_xmjbxx.Attributes["Xmmc"].Value, tb_xmjbxx.Attributes["Xmmc"].Value));
            }

            //1.2，Dsdwmc
            if (zb_xmjbxx.Attributes["Dsdwmc"].Value != tb_xmjbxx.Attributes["Dsdwmc"].Value)
            {
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(64732), StringTable.StringLookup.GetString(31400), tb_xmjbxx.Attributes["Xmmc"].Value, "", tb_xmjbxx.Attributes["Dsdwmc"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, zb_xmjbxx.Attributes["Dsdwmc"].Value, tb_xmjbxx.Attributes["Dsdwmc"].Value));
            }
            //1.3，Dsdwzzjgdmz
            if (zb_xmjbxx.Attributes["Dsdwzzjgdmz"].Value != tb_xmjbxx.Attributes["Dsdwzzjgdmz"].Value)
            {
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(64760), StringTable.StringLookup.GetString(31400), tb_xmjbxx.Attributes["Xmmc"].Value, "", tb_xmjbxx.Attributes["Dsdwmc"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, zb_xmjbxx.Attributes["Dsdwzzjgdmz"].Value, tb_xmjbxx.Attributes["Dsdwzzjgdmz"].Value));
            }
            //1.4，Gljb
            if (zb_xmjbxx.Attributes["Gljb"].Value != tb_xmjbxx.Attributes["Gljb"].Value)
            {
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(64788), StringTable.StringLookup.GetString(31400), tb_xmjbxx.Attributes["Xmmc"].Value, "", tb_xmjbxx.Attributes["Dsdwmc"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, zb_xmjbxx.Attributes["Gljb"].Value, tb_xmjbxx.Attributes["Gljb"].Value));
            }
            //1.5，Xmjsdd
            if (zb_xmjbxx.Attributes["Xmjsdd"].Value != tb_xmjbxx.Attributes["Xmjsdd"].Value)
            {
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(64816), StringTable.StringLookup.GetString(31400), tb_xmjbxx.Attributes["Xmmc"].Value, "", tb_xmjbxx.Attributes["Dsdwmc"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, zb_xmjbxx.Attributes["Xmjsdd"].Value, tb_xmjbxx.Attributes["Xmjsdd"].Value));
            }
            //1.6，Hylb
            if (zb_xmjbxx.Attributes["Hylb"].Value != tb_xmjbxx.Attributes["Hylb"].Value)
            {
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(64844), StringTable.StringLookup.GetString(31400), tb_xmjbxx.Attributes["Xmmc"].Value, "", tb_xmjbxx.Attributes["Dsdwmc"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, zb_xmjbxx.Attributes["Hylb"].Value, tb_xmjbxx.Attributes["Hylb"].Value));
            }
            //1.7，Xmlx
            if (zb_xmjbxx.Attributes["Xmlx"].Value != tb_xmjbxx.Attributes["Xmlx"].Value)
            {
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(64860), StringTable.StringLookup.GetString(31400), tb_xmjbxx.Attributes["Xmmc"].Value, "", tb_xmjbxx.Attributes["Dsdwmc"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, zb_xmjbxx.Attributes["Xmlx"].Value, tb_xmjbxx.Attributes["Xmlx"].Value));
            }
            //1.8，Gcgm
            if (zb_xmjbxx.Attributes["Gcgm"].Value != tb_xmjbxx.Attributes["Gcgm"].Value)
            {
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(64888), StringTable.StringLookup.GetString(31400), tb_xmjbxx.Attributes["Xmmc"].Value, "", tb_xmjbxx.Attributes["Dsdwmc"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, zb_xmjbxx.Attributes["Gcgm"].Value, tb_xmjbxx.Attributes["Gcgm"].Value));
            }
            //1.9，Tdhyfld
            if (zb_xmjbxx.Attributes["Tdhyfld"].Value != tb_xmjbxx.Attributes["Tdhyfld"].Value)
            {
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(64916), StringTable.StringLookup.GetString(31400), tb_xmjbxx.Attributes["Xmmc"].Value, "", tb_xmjbxx.Attributes["Dsdwmc"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, zb_xmjbxx.Attributes["Tdhyfld"].Value, tb_xmjbxx.Attributes["Tdhyfld"].Value));
            }
            //1.10，Sfjkzfjsxm
            if (zb_xmjbxx.Attributes["Sfjkzfjsxm"].Value != tb_xmjbxx.Attributes["Sfjkzfjsxm"].Value)
            {
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(64944), StringTable.StringLookup.GetString(31400), tb_xmjbxx.Attributes["Xmmc"].Value, "", tb_xmjbxx.Attributes["Dsdwmc"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, zb_xmjbxx.Attributes["Sfjkzfjsxm"].Value, tb_xmjbxx.Attributes["Sfjkzfjsxm"].Value));
            }
            //1.11，Sfggjtbysjsxm
            if (zb_xmjbxx.Attributes["Sfggjtbysjsxm"].Value != tb_xmjbxx.Attributes["Sfggjtbysjsxm"].Value)
            {
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(64972), StringTable.StringLookup.GetString(31400), tb_xmjbxx.Attributes["Xmmc"].Value, "", tb_xmjbxx.Attributes["Dsdwmc"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, zb_xmjbxx.Attributes["Sfggjtbysjsxm"].Value, tb_xmjbxx.Attributes["Sfggjtbysjsxm"].Value));
            }
            //1.12，Sfggcszjxm
            if (zb_xmjbxx.Attributes["Sfggcszjxm"].Value != tb_xmjbxx.Attributes["Sfggcszjxm"].Value)
            {
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(65000), StringTable.StringLookup.GetString(31400), tb_xmjbxx.Attributes["Xmmc"].Value, "", tb_xmjbxx.Attributes["Dsdwmc"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, zb_xmjbxx.Attributes["Sfggcszjxm"].Value, tb_xmjbxx.Attributes["Sfggcszjxm"].Value));
            }
            //1.13，Sftljdslpsjgzq
            if (zb_xmjbxx.Attributes["Sftljdslpsjgzq"].Value != tb_xmjbxx.Attributes["Sftljdslpsjgzq"].Value)
            {
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(65028), StringTable.StringLookup.GetString(31400), tb_xmjbxx.Attributes["Xmmc"].Value, "", tb_xmjbxx.Attributes["Dsdwmc"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, zb_xmjbxx.Attributes["Sftljdslpsjgzq"].Value, tb_xmjbxx.Attributes["Sftljdslpsjgzq"].Value));
            }


            #endregion


            #region 检查工费（费率）信息表
            // Unlike JbxxBblx, this table is a list of rows. Only children named Tr are treated as
            // rows, so comments, text and elements with other names are ignored on both sides.
            XmlNode zb_gfflxxb = doc_zb.SelectSingleNode("Formdata/GfflxxbAA");
            XmlNode tb_gfflxxb = doc_tb.SelectSingleNode("Formdata/GfflxxbAA");
            // Both passes below share this variable. It holds the row found on the opposite side
            // and is reset to null before each search, so a match found for the previous row is
            // never reused for the next one.
            XmlNode zb_gfflxxb_tr = null;

            //2，检查工费（费率）信息表
            //2.1，检查文件中比标书中多的项目
            for (int i = 0; i < zb_gfflxxb.ChildNodes.Count; i++)
            {
                XmlNode row = zb_gfflxxb.ChildNodes[i];
                if(row.Name != "Tr"){
                    continue;
                }
                zb_gfflxxb_tr=null;
                
                // The inner loop also skips children of the bid table that are not "Tr".
                // A row is matched on the pair Gcdjb and Gcmc. When
                // the pair appears more than once, only the first occurrence on the other side is
                // compared.
                for (int j = 0; j < tb_gfflxxb.ChildNodes.Count; j++)
                {
                    XmlNode otherRow = tb_gfflxxb.ChildNodes[j];
                    if (otherRow.Name != "Tr")
                    {
                        continue;
                    }
                    if (row.Attributes["Gcdjb"].Value ==otherRow.Attributes["Gcdjb"].Value && row.Attributes["Gcmc"].Value == otherRow.Attributes["Gcmc"].Value)
                    {
                        zb_gfflxxb_tr = otherRow;
                        break ;
                    }
                }

                // A matched pair is compared only on Gfbf, and the item carries the Zb value and
                // then the Tb value. For example, Zb rows (Gcdjb A, Gcmc X) and (A, Y) against a
                // single Tb row (A, X) give one Gfbf comparison for (A, X) and one unmatched item
                // for (A, Y).
                if(zb_gfflxxb_tr != null){
                    if(row.Attributes["Gfbf"].Value!=zb_gfflxxb_tr.Attributes["Gfbf"].Value)
                    {
                        ListAllJcxm.Add(new InspectionItem2(row.Attributes["Gcdjb"].Value, StringTable.StringLookup.GetString(65098), StringTable.StringLookup.GetString(65134), "", "", row.Attributes["Gcdjb"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, row.Attributes["Gfbf"].Value, zb_gfflxxb_tr.Attributes["Gfbf"].Value));
                    }
                }
                else{
                     // A Zb row with no Tb partner is reported with empty value fields, and only
                     // its Gcdjb identifies it. Two unmatched rows that share Gcdjb but differ in
                     // Gcmc therefore produce identical items.
                     ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(65146), StringTable.StringLookup.GetString(65134), "", "", row.Attributes["Gcdjb"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, "", ""));
                }
            }
            //2.2，检查标书中比文件中多的项目
            for (int i = 0; i < tb_gfflxxb.ChildNodes.Count; i++)
            {
                // The reverse pass looks only for Tb rows that have no Zb partner. Matched pairs
                // were already compared on Gfbf in the first pass, so they are not compared again
                // here and no duplicate items are added.
                XmlNode row = tb_gfflxxb.ChildNodes[i];
                if (row.Name != "Tr")
                {
                    continue;
                }
                zb_gfflxxb_tr = null;

                for (int j = 0; j < zb_gfflxxb.ChildNodes.Count; j++)
                {
                    XmlNode otherRow = zb_gfflxxb.ChildNodes[j];
                    if (otherRow.Name != "Tr")
                    {
                        continue;
                    }
                    if (row.Attributes["Gcdjb"].Value == otherRow.Attributes["Gcdjb"].Value && row.Attributes["Gcmc"].Value == otherRow.Attributes["Gcmc"].Value)
                    {
                        zb_gfflxxb_tr = otherRow;
                        break;
                    }
                }

                if (zb_gfflxxb_tr == null)
                {
                    // This branch uses string id 65162 instead of the 65146 used in the first
                    // pass, so the two kinds of unmatched row produce different items.
                    ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(65162), StringTable.StringLookup.GetString(65134), "", "", row.Attributes["Gcdjb"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, "", ""));
                }
            }

            #endregion


            // zb_temp accumulates the Hj values of the Tb file's RcjhzxxList rows in the second
            // loop below, not values from the Zb file. It is compared with tb_temp at the end of
            // the method.
            decimal zb_temp=0;
            XmlNode zb_rcjhzxx = doc_zb.SelectSingleNode("Formdata/RcjhzxxList");
            XmlNode tb_rcjhzxx = doc_tb.SelectSingleNode("Formdata/RcjhzxxList");
            XmlNode zb_rcjhzxxTr = null;

            #region 检查人材机原始数据

            #region 检查文件中比标书中多的项目
            // Unlike GfflxxbAA, RcjhzxxList has no name filter, so every child on both sides is
            // treated as a row. Any child that lacks Gcdjb or Gcmc, such as an XML comment, ends
            // the method with a NullReferenceException.
            for (int i = 0; i < zb_rcjhzxx.ChildNodes.Count; i++)
            {
                XmlNode Zb_RcjhzxxTr = zb_rcjhzxx.ChildNodes[i];
                zb_rcjhzxxTr = null;

                for (int j = 0; j < tb_rcjhzxx.ChildNodes.Count; j++)
                {
                    XmlNode tb_RcjhzxxTr = tb_rcjhzxx.ChildNodes[j];
                    if (Zb_RcjhzxxTr.Attributes["Gcdjb"].Value == tb_RcjhzxxTr.Attributes["Gcdjb"].Value && Zb_RcjhzxxTr.Attributes["Gcmc"].Value == tb_RcjhzxxTr.Attributes["Gcmc"].Value)
                    {
                        zb_rcjhzxxTr = tb_RcjhzxxTr;
                        break;
                    }
                }


                // This pass checks only that a partner exists. No attribute of a matched
                // RcjhzxxList pair is compared between the two files.
                if (zb_rcjhzxxTr == null)
                {
                    ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(65146), StringTable.StringLookup.GetString(65224), "", "",
                        Zb_RcjhzxxTr.Attributes["Gcdjb"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, "", ""));
                }
           }
            #endregion

            #region 检查标书中比文件中多的项目
            for (int i = 0; i < tb_rcjhzxx.ChildNodes.Count; i++)
            {
                XmlNode Tb_RcjhzxxTr = tb_rcjhzxx.ChildNodes[i];
                // Every Tb row adds to the sum, whether or not it has a Zb partner or a project
                // match. Rows found on only one side therefore still count toward the final total
                // check.
                zb_temp += Tb_RcjhzxxTr.Attributes["Hj"].Value.StringToDecimal();

                // This looks for the first project entry whose Zmc equals the row's Zgbz and whose
                // Gcdjb matches the row's Gcdjb. FirstOrDefault returns null when no entry
                // matches, and in that case the project comparison for this row is skipped.
                ZaoJia_Property rcdw = currentProject.gGcList.FirstOrDefault(f =>
                {
                    return f.Zmc == Tb_RcjhzxxTr.Attributes["Zgbz"].Value && f.Gcdjb == Tb_RcjhzxxTr.Attributes["Gcdjb"].Value;
                });

                if (rcdw != null)
                {
                    // This comparison uses decimals rather than strings, so "100" and "100.00"
                    // count as equal if StringToDecimal parses them as numbers. The item carries
                    // the project's Zzj and then the row's Hj text.
                    if (rcdw.Zzj != Tb_RcjhzxxTr.Attributes["Hj"].Value.StringToDecimal())
                    {
                        ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(65248), StringTable.StringLookup.GetString(65224), "", "",
                        Tb_RcjhzxxTr.Attributes["Gcdjb"].Value, StringTable.StringLookup.GetString(65280), StringTable.StringLookup.GetString(65292), null, rcdw.Zzj.ToString(), Tb_RcjhzxxTr.Attributes["Hj"].Value));
                    }
                }

                zb_rcjhzxxTr = null;

                for (int j = 0; j < zb_rcjhzxx.ChildNodes.Count; j++)
                {
                    XmlNode zb_RcjhzxxTr = zb_rcjhzxx.ChildNodes[j];
                    if (Tb_RcjhzxxTr.Attributes["Gcdjb"].Value == zb_RcjhzxxTr.Attributes["Gcdjb"].Value && Tb_RcjhzxxTr.Attributes["Gcmc"].Value == zb_RcjhzxxTr.Attributes["Gcmc"].Value)
                    {
                        zb_rcjhzxxTr = zb_RcjhzxxTr;
                        break;
                    }
                }


                // This is the same check for unmatched rows as in the GfflxxbAA reverse pass. It
                // uses the same 65162 id but passes 65224 instead of 65134 as the third argument.
                if (zb_rcjhzxxTr == null)
                {
                    ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(65162), StringTable.StringLookup.GetString(65224), "", "",
                        Tb_RcjhzxxTr.Attributes["Gcdjb"].Value, StringTable.StringLookup.GetString(64258), "一般不能", null, "", ""));
                }
            }
            #endregion

            #endregion

            // If neither total node exists, tb_temp stays 0 and ExpectedTotal keeps whatever value
            // it had before this call.
            decimal tb_temp = 0;

            XmlNode tb_jjgzfy = doc_tb.SelectSingleNode("Formdata/JjgsfyList");
            if (tb_jjgzfy != null)
            {
                // The attribute name is looked up in the string table rather than written as a
                // literal. If the node exists but lacks that attribute, the read throws.
                tb_temp = tb_jjgzfy.Attributes[StringTable.StringLookup.GetString(65348)].Value.StringToDecimal();
                ExpectedTotal = tb_temp;
            }
            // This node is read after JjgsfyList, so when both nodes exist, the Jjgzfyks value
            // overwrites both tb_temp and ExpectedTotal.
            tb_jjgzfy = doc_tb.SelectSingleNode("Formdata/Jjgzfyks");
            if (tb_jjgzfy != null)
            {
                tb_temp = tb_jjgzfy.Attributes[StringTable.StringLookup.GetString(65402)].Value.StringToDecimal();
                ExpectedTotal = tb_temp;
            }


            // This is an exact decimal comparison between the summed Hj values and the Tb file's
            // total. For example, rows with Hj 100.5 and 200 give 300.5: a total of 300.5 adds
            // nothing, and a total of 300 adds an item carrying "300.5" and "300". With no total
            // node, any nonzero sum is reported.
            if (zb_temp != tb_temp)
            {
                ListAllJcxm.Add(new InspectionItem2("", StringTable.StringLookup.GetString(65416), "", "", "", "",
                StringTable.StringLookup.GetString(65280), StringTable.StringLookup.GetString(65292), null, zb_temp.ToString(), tb_temp.ToString()));
            }
        }
    }
}
