/*
 * Reads a report template XML file into hashtables and measures spans of the visible columns'
 * scaled widths. GetXmlData clears the class's template, column and title tables, then fills the
 * given tables from the file: the root element's attributes, the columns element's attributes, one
 * table per column child and one per title child. The one-argument overload passes the class's own
 * fields, so ComputeProportionalShare later reads those column tables through their Visible and
 * width entries. CreateFont turns a MyFontStyle into a System.Drawing.Font.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Drawing;
using BeldeDor.WPF.ZaoJia.Reports;
using DataAccess;
using Stimulsoft.Report;

namespace BeldeDor.WPF.ZaoJia.Reports
{
    /// <summary>
    /// 报表类,继承于 IReportBuilder 类
    /// </summary>
    public partial class ReportData : IReportBuilder<StiReport>
    {
        /// <summary>
        /// 取抬头高度
        /// </summary>
        /// <param name="top"></param>
        /// <param name="current"></param>
        /// <param name="w"></param>
        /// <param name="sumItemsCount"></param>
        /// <returns></returns>
        private double ComputeProportionalShare(double top, double current, double w, int sumItemsCount)  //求抬头高度
        {
            double result = 0;
            // Only columns whose Visible entry is the string True take part; every width below is
            // scaled so these widths add up to w.
            List<Hashtable> columnListWhere = _columnList.Where(pv => "True".Equals(pv["Visible"])).ToList();
            double sumWidth = columnListWhere.Sum(pv => double.Parse(pv["width"].ToString()));

            // currentWidth is the running sum of scaled widths; the result is how far it ends past
            // current.
            double currentWidth = 0;
            int i = 0;
            foreach (Hashtable hs in columnListWhere)
            {
                // Stops so that the last sumItemsCount visible columns are never added.
                if (columnListWhere.Count - i <= sumItemsCount)
                {
                    break;
                }
                // The column would push the span past top times w, so the walk ends here and the
                // cases below decide whether this column still counts.
                if (currentWidth + Math.Round(w / sumWidth * double.Parse(hs["width"].ToString()), 2) - current > top * w)
                {

                    // If nothing has been added past current yet, a column with nonzero width is
                    // taken anyway, so the span is not left empty.
                    if ((current - currentWidth) == 0
                        && double.Parse(hs["width"].ToString()) != 0)
                    {
                        currentWidth += Math.Round(w / sumWidth * double.Parse(hs["width"].ToString()), 2);
                        break;
                    }
                    // Example: widths 100, 100, 200 give scaled 200, 200, 400 for w 800; with
                    // current 0 and top 0.5 the third column fails here because 400/800 is not
                    // below 0.5, so 400 is returned.
                    if (top >= 0.5 && (currentWidth - current) / w < 0.5)
                    {
                        currentWidth += Math.Round(w / sumWidth * double.Parse(hs["width"].ToString()), 2);
                        break;
                    }
                    break;
                }
                currentWidth += Math.Round(w / sumWidth * double.Parse(hs["width"].ToString()), 2);
                i++;
            }
            return currentWidth - current;
        }

        /// <summary>
        /// set report's font
        /// </summary>
        /// <param name="fontstr"></param>
        /// <returns></returns>
        private System.Drawing.Font CreateFont(MyFontStyle fontstr)
        {
            // Regular is the empty flag set, so each true property below ORs its own style onto
            // it.
            FontStyle ft = System.Drawing.FontStyle.Regular;
            if (fontstr.Bold) ft |= FontStyle.Bold;
            if (fontstr.Underline) ft |= FontStyle.Underline;
            if (fontstr.Italic) ft |= FontStyle.Italic;
            if (fontstr.Strikeout) ft |= FontStyle.Strikeout;
            return new System.Drawing.Font(fontstr.Name, fontstr.Size, ft);
        }

        /// <summary>
        /// 获取XML数据
        /// </summary>
        /// <param name="reportPath"></param>
        /// <param name="templateHashtable"></param>
        /// <param name="columnHashtable"></param>
        /// <param name="columnList"></param>
        /// <param name="titleList"></param>
        public void GetXmlData(string reportPath, ref Hashtable templateHashtable,
            ref Hashtable columnHashtable, ref IList<Hashtable> columnList, ref IList<Hashtable> titleList)
        {
            #region 将原先引入的信息先清空
            // These are the class fields; the ref parameters below are filled instead, and the
            // one-argument overload makes them the same tables.
            _templateHashtable.Clear();
            _columnHashtable.Clear();
            _columnList.Clear();
            _titleList.Clear();
            #endregion
            #region 从XML中获取设定信息
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external resources named in the file are not fetched while
            // loading.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(reportPath);
            XmlNode xmlDocumentRoot = xmlDocument.DocumentElement;
            if (xmlDocumentRoot != null && xmlDocumentRoot.Attributes != null)
                foreach (XmlNode xmlEleRootAttribute in xmlDocumentRoot.Attributes)
                {
                    // Hashtable.Add throws on a key already present, so a passed table that still
                    // holds these keys makes loading fail.
                    templateHashtable.Add(xmlEleRootAttribute.Name, xmlEleRootAttribute.Value);
                }

            if (xmlDocumentRoot == null) return;
            //读取其他节点信息
            var xmlEleRootChildNodes = xmlDocumentRoot.ChildNodes;
            foreach (XmlNode xmlEleRootChildNode in xmlEleRootChildNodes)
            {
                // The element names columns and titles are matched case-insensitively; any other
                // child of the root is ignored.
                if (xmlEleRootChildNode.Name.ToLower().Equals("columns"))
                {
                    XmlNamedNodeMap xmlAttr = xmlEleRootChildNode.Attributes;
                    if (xmlAttr != null)
                    {
                        foreach (XmlNode xmlNode in xmlAttr)
                        {
                            columnHashtable.Add(xmlNode.Name, xmlNode.Value);
                        }
                    }
                    if (!xmlEleRootChildNode.HasChildNodes) continue;
                    foreach (XmlNode childNode in xmlEleRootChildNode.ChildNodes)
                    {
                        // A comment is no column, so it gets no table.
                        if (childNode.NodeType == XmlNodeType.Comment) continue;
                        XmlNamedNodeMap xmlAttrColumn = childNode.Attributes;
                        Hashtable hashtable = new Hashtable();
                        if (xmlAttrColumn != null)
                        {
                            string filedValueString = "";
                            foreach (XmlNode xmlNode in xmlAttrColumn)
                            {
                                hashtable.Add(xmlNode.Name, xmlNode.Value);
                                // The field text starts 12 characters after the first marker and
                                // ends where the second marker begins.
                                if (xmlNode.Name == "binding" && xmlNode.Value.Contains("<$Field "))
                                {
                                    int a = xmlNode.Value.IndexOf("<$Field ");
                                    int b = xmlNode.Value.IndexOf(" Разновидность=\"");
                                    filedValueString = xmlNode.Value.Substring(a + 12, b - a - 12);
                                }
                            }
                            // Each column table that has attributes gets this entry, empty when no
                            // binding holds a field marker.
                            hashtable.Add("FieldValueString", filedValueString);
                        }
                        // Any other child node with no attributes, such as a text node, is still
                        // added as an empty table.
                        columnList.Add(hashtable);
                    }
                }
                else if (xmlEleRootChildNode.Name.ToLower().Equals("titles"))
                {
                    if (!xmlEleRootChildNode.HasChildNodes) continue;
                    foreach (XmlNode childNode in xmlEleRootChildNode.ChildNodes)
                    {
                        // Comment nodes are not skipped here, so they and any other node without
                        // attributes add an empty title table.
                        XmlNamedNodeMap xmlAttrColumn = childNode.Attributes;
                        Hashtable hashtable = new Hashtable();
                        if (xmlAttrColumn != null)
                        {
                            foreach (XmlNode xmlNode in xmlAttrColumn)
                            {
                                hashtable.Add(xmlNode.Name, xmlNode.Value);
                            }
                        }
                        titleList.Add(hashtable);
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 获取XML数据
        /// </summary>
        /// <param name="reportPath"></param>
        public void GetXmlData(string reportPath)
        {
            // Passing the fields by ref means the cleared tables are the ones refilled from the
            // file.
            GetXmlData(reportPath, ref _templateHashtable, ref _columnHashtable, ref _columnList, ref _titleList);
        }
    }
}
