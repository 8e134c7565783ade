/*
 * Maps report settings between an XmlDocument and plain objects by reflection. Each public
 * property becomes either an attribute on one element or a child element that holds the value in
 * an attribute, and the reverse methods create new instances and fill matching properties through
 * EntityHelper.SetValue. The constructor loads doc, and the write methods (Insert, Update, Delete
 * and the Save methods) edit it in place. The XElement-based readers work on an XDocument copy of
 * doc that is built on first use and then cached, so later edits to doc do not show up there. All
 * mappings but one skip properties named Report, which XmlToList fills from nested nodes instead.
 */
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
namespace BeldeDor.WPF.ZaoJia.Reports
{
    public class ReportXmlHelper
    {
        /// <summary>
        /// The live document that every XPath-based read and write method uses; it is empty when
        /// loading fails or is skipped.
        /// </summary>
        public XmlDocument doc;
        /// <summary>
        /// Cached LINQ copy of doc; once it is set, it is never rebuilt from doc again.
        /// </summary>
        private XDocument _xDocumentRoot;
        public string path;
        /// <summary>
        /// Builds the XDocument copy on first access only, so it reflects doc as it was at that
        /// moment.
        /// </summary>
        public XElement xDocRoot
        {
            get
            {
                if (_xDocumentRoot == null)
                {
                    _xDocumentRoot = GetXDocument();
                }
                return _xDocumentRoot.Root;
            }
        }
        /// <summary>
        /// With bCreate true the file is not read and doc starts empty, ready for
        /// CreateElementRoot; path is only stored and nothing here writes it back.
        /// </summary>
        public ReportXmlHelper(string spath , bool bCreate = false)
        {
            path = string.Empty;
            path = spath;
            doc = new XmlDocument();
            // A null resolver keeps Load from fetching external DTDs or entities that the file
            // refers to.
            doc.XmlResolver = null;
            try
            {
                if (!bCreate)
                {
                    // A missing or malformed file is swallowed by the catch below, which leaves
                    // doc empty instead of failing construction.
                    doc.Load(path);
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// 增加节点
        /// </summary>
        /// <param name="pNode"></param>
        /// <param name="ElementName"></param>
        public XmlElement CreateElement(XmlElement pNode, string ElementName)
        {
            // The new element belongs to doc, so pNode must also belong to doc or AppendChild will
            // throw.
            XmlElement ele = doc.CreateElement(ElementName);
            pNode.AppendChild(ele);
            return ele;
        }
        /// <summary>
        /// 增加根节点
        /// </summary>
        /// <param name="ElementName"></param>
        public XmlElement CreateElementRoot(string ElementName)
        {
            // An XmlDocument allows only one root element, so calling this a second time on the
            // same doc throws.
            XmlElement ele = doc.CreateElement(ElementName);
            doc.AppendChild(ele);
            return ele;
        }
        public void CreateItemsFromList<T>(XmlElement pNode, string ElementName, List<T> lstItem)
        {
            System.Reflection.PropertyInfo[] PropertyInfo = typeof(T).GetProperties();
            foreach (T Item in lstItem)
            {
                XmlElement Resultp = doc.CreateElement(ElementName);
                // A property named Report (ReportBt's list of reports) is skipped; every other
                // property is written.
                foreach (System.Reflection.PropertyInfo p in PropertyInfo.Where(h => !h.Name.Equals(nameof(Report))))
                {
                    // Read-only properties are left out here, unlike ListSavetoElements, which
                    // writes them too.
                    if (!p.CanWrite) continue;
                    XmlAttribute xmlAttribute = doc.CreateAttribute(p.Name);
                    // A null value is written as an empty attribute, so it reads back as "" rather
                    // than as a missing attribute.
                    if (p.GetValue(Item, null) != null)
                        xmlAttribute.Value = p.GetValue(Item, null).ToString();
                    else
                        xmlAttribute.Value = "";
                    Resultp.Attributes.Append(xmlAttribute);
                }
                pNode.AppendChild(Resultp);
            }
        }
        /// <summary>
        /// 删除节点
        /// 或指定属性
        /// </summary>
        /// <param name="node"></param>
        /// <param name="attribute"></param>
        public void Delete(string node, string attribute)
        {
            try
            {
                // node is an XPath evaluated from the document; if nothing matches, the null cast
                // or dereference throws and the catch ignores it, so nothing is deleted.
                XmlNode xn = doc.SelectSingleNode(node);

                XmlElement xe = (XmlElement)xn;

                // An empty attribute name means removing the whole node from its parent; otherwise
                // only that attribute is removed and the element stays.
                if (!attribute.Equals(String.Empty))
                {
                    xe.RemoveAttribute(attribute);
                }
                else
                {
                    xn.ParentNode.RemoveChild(xn);
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// 使用Lambda
        /// XELement转化为对象列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xNodes"></param>
        /// <returns></returns>
        public List<T> ElementsToList<T>(IEnumerable<XElement> xNodes)
        {
            List<T> lstResult = new List<T>();
            System.Reflection.PropertyInfo[] PropertyInfo = typeof(T).GetProperties();
            foreach (XElement xItem in xNodes)
            {
                T xT = (T)Activator.CreateInstance(typeof(T));
                // Attribute names are compared without regard to case, so an attribute "title"
                // fills a property "Title"; properties with no matching attribute keep their
                // constructor defaults.
                foreach (System.Reflection.PropertyInfo p in PropertyInfo.Where(h => !h.Name.Equals(nameof(Report))))
                {
                    foreach (XAttribute xAttr in xItem.Attributes())
                    {
                        if (xAttr.Name.ToString().ToUpper() != p.Name.ToUpper()) continue;
						EntityHelper.SetValue<T>(xT, p, xAttr.Value);
                    }
                }
                lstResult.Add(xT);
            }
            return lstResult;
        }
        /// <summary>
        /// 使用Lambda
        /// XELement转化为对象列表
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xNodes"></param>
        /// <returns></returns>
        public ObservableCollection<T> ElementsToCollection<T>(IEnumerable<XElement> xNodes)
        {
            // Does the same mapping as ElementsToList but returns an ObservableCollection, which
            // suits WPF binding.
            ObservableCollection<T> lstResult = new ObservableCollection<T>();
            System.Reflection.PropertyInfo[] PropertyInfo = typeof(T).GetProperties();
            foreach (XElement xItem in xNodes)
            {
                T xT = (T)Activator.CreateInstance(typeof(T));
                foreach (System.Reflection.PropertyInfo p in PropertyInfo.Where(h => !h.Name.Equals(nameof(Report))))
                {
                    foreach (XAttribute xAttr in xItem.Attributes())
                    {
                        if (xAttr.Name.ToString().ToUpper() != p.Name.ToUpper()) continue;
						EntityHelper.SetValue<T>(xT, p, xAttr.Value);
                    }
                }
                lstResult.Add(xT);
            }
            return lstResult;
        }
        /// <summary>
        /// Propertys Read From Xml Element List To T Entity
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xNodes"></param>
        /// <param name="AttrName"></param>
        /// <returns></returns>
        public T ElementsToProp<T>(IEnumerable<XElement> xNodes , string AttrName = "value" )
        {
            T xT = (T)Activator.CreateInstance(typeof(T));
            System.Reflection.PropertyInfo[] propertyInfo = typeof(T).GetProperties();
            for (int i = 0; i < propertyInfo.Length; i++)
            {
                var p = propertyInfo[i];
                if (p.CanWrite)
                {
                    var e = xNodes.FirstOrDefault(o => o.Name == p.Name);
                    if (e != null && e.Attribute(AttrName) != null)
						EntityHelper.SetValue<T>(xT, p, e.Attribute(AttrName).Value);
                    else if (p.GetGetMethod() == null) EntityHelper.SetValueDefault<T>(xT, p);
                }
            }
            return xT;
        }
        /// <summary>
        /// Propertys Read From One Xml Attributes
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xNode"></param>
        /// <returns></returns>
        public T ElementsToProp<T>(XElement xNode)
        {
            T xT = (T)Activator.CreateInstance(typeof(T));
            System.Reflection.PropertyInfo[] propertyInfo = typeof(T).GetProperties();
            foreach(var p in propertyInfo.Where(memberInfo => !memberInfo.Name.Equals(nameof(Report))))
                if (xNode.Attribute(p.Name) != null) EntityHelper.SetValue<T>(xT, p, xNode.Attribute(p.Name).Value);
            return xT;
        }
        public XmlNode GetNode(string ElementName)
        {
            // The XPath is relative to the root element, so doc must have a root; unlike the other
            // lookups, this one has no catch.
            return doc.DocumentElement.SelectSingleNode(ElementName);
        }
        /// <summary>
        /// 选定某个节点中的某个单节点的值
        /// 或指定属性的值
        /// </summary>
        /// <param name="node"></param>
        /// <param name="nodeName"></param>
        /// <param name="attribute"></param>
        /// <returns></returns>
        public string GetNode(XmlNode node, string nodeName, string attribute)
        {
            string result = "";
            try
            {
                XmlNode xn = node.SelectSingleNode(nodeName);
                if (xn != null)
                {
                    // An empty attribute name returns the node's InnerText; a missing attribute
                    // throws and the catch leaves result as "".
                    result = attribute.Equals("") ? xn.InnerText : xn.Attributes[attribute].Value;
                }
                else
                {
                    return "";
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// Works like the three-argument GetNode on a node already in hand: it returns InnerText or
        /// the attribute value, and "" if that attribute is missing.
        /// </summary>
        public string GetNode(XmlNode node, string attribute)
        {
            string result = "";
            try
            {
                result = attribute.Equals("") ? node.InnerText : node.Attributes[attribute].Value;
            }
            catch (System.Exception ex) { }
            return result;
        }
        /// <summary>
        /// 使用Linq建立XmlDocument
        /// </summary>
        /// <returns>XmlDocument</returns>
        public XmlDocument GetXmlDocument(XDocument document)
        {
            // A reader over an XDocument does not emit the XML declaration, so the declaration is
            // copied back by hand below and placed before the first child.
            using (XmlReader xmlReader = document.CreateReader())
            {
                XmlDocument result = new XmlDocument();
                result.Load(xmlReader);
                if (document.Declaration != null)
                {
                    XmlDeclaration dec = result.CreateXmlDeclaration(document.Declaration.Version, document.Declaration.Encoding, document.Declaration.Standalone);
                    result.InsertBefore(dec, result.FirstChild);
                }
                return result;
            }
        }
        /// <summary>
        /// 增加节点值
        /// 或者节点属性
        /// </summary>
        /// <param name="node"></param>
        /// <param name="element"></param>
        /// <param name="value"></param>
        public void Insert(string node, string element, string attribute, string value)
        {
            // There are three cases: an element name adds a new child with the value as an
            // attribute or as text, no element but an attribute sets that attribute on the node
            // itself, and with both empty nothing happens. A node that is not found throws inside
            // the try and is ignored.
            try
            {
                XmlNode xn = doc.SelectSingleNode(node);

                if (!element.Equals(""))
                {
                    XmlElement xe = doc.CreateElement(element);
                    if (!attribute.Equals(""))
                    {
                        xe.SetAttribute(attribute, value);
                    }
                    else
                    {
                        xe.InnerText = value;
                    }
                    xn.AppendChild(xe);
                }
                else if (!attribute.Equals(""))
                {
                    XmlElement xe = (XmlElement)xn;
                    xe.SetAttribute(attribute, value);
                }
            }
            catch (Exception ex) { }
        }
        /// <summary>
        /// Save List T to XmlElements
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pNode"></param>
        /// <param name="lst"></param>
        /// <param name="ElementName"></param>
        public void ListSavetoElements<T>(XmlNode pNode, List<T> lst, string ElementName)
        {
            // RemoveAll clears both the children and the attributes of pNode, so the list fully
            // replaces what was there before.
            pNode.RemoveAll();
            System.Reflection.PropertyInfo[] PropertyInfo = typeof(T).GetProperties();
            foreach (T Item in lst)
            {
                XmlElement Resultp = doc.CreateElement(ElementName);
                foreach (System.Reflection.PropertyInfo p in PropertyInfo.Where(h => !h.Name.Equals(nameof(Report))))
                {
                    XmlAttribute xmlAttribute = doc.CreateAttribute(p.Name);
                    // Every public property is written, including read-only ones, and a null value
                    // becomes an empty string.
                    xmlAttribute.Value = p.GetValue(Item, null)?.ToString() ?? "";
                    Resultp.Attributes.Append(xmlAttribute);
                }
                pNode.AppendChild(Resultp);
            }
        }
        /// <summary>
        /// 使用Linq建立XDocument
        /// </summary>
        /// <returns>XDocument</returns>
        private XDocument GetXDocument()
        {
            // Assigns the cache field itself as well as returning it, so the callers' assignments
            // store the same object.
            _xDocumentRoot = new XDocument();
            using (XmlWriter xmlWriter = _xDocumentRoot.CreateWriter())
                doc.WriteTo(xmlWriter);
            XmlDeclaration xmldecl = doc.ChildNodes.OfType<XmlDeclaration>().FirstOrDefault();
            if (xmldecl != null) _xDocumentRoot.Declaration = new XDeclaration(xmldecl.Version, xmldecl.Encoding, xmldecl.Standalone);
            return _xDocumentRoot;
        }
        /// <summary>
        /// 把Prop所有属性写入xml 外层元素的attributes
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pNode"></param>
        /// <param name="Prop"></param>
        public void PropSavetoElementAttrs<T>(XmlNode pNode, T Prop)
        {
            // pNode must be an element, or the cast throws. Existing attributes with the same
            // names are overwritten, and any other attributes stay as they are.
            XmlElement ele = (XmlElement)pNode;
            System.Reflection.PropertyInfo[] propertyInfo = typeof(T).GetProperties();
            foreach (System.Reflection.PropertyInfo p in propertyInfo.Where(h => !h.Name.Equals(nameof(Report))))
            {
                ele.SetAttribute(p.Name, p.GetValue(Prop, null)?.ToString() ?? "");
            }
        }
        /// <summary>
        /// Save Prop to Element's Attributes
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pNode"></param>
        /// <param name="Prop"></param>
        public void PropSavetoElements<T>(XmlNode pNode, T Prop , string AttrName = "value" )
        {
            System.Reflection.PropertyInfo[] propertyInfo = typeof(T).GetProperties();
            foreach (System.Reflection.PropertyInfo p in propertyInfo.Where(h => !h.Name.Equals(nameof(Report))))
            {
                // The XPath finds an existing child named after the property; if there is none,
                // one is appended. Repeated saves therefore update nodes in place instead of
                // adding duplicates.
                XmlNode node = (pNode.SelectSingleNode(p.Name) ?? pNode.AppendChild(pNode.OwnerDocument.CreateElement(p.Name)));
                ((XmlElement)node).SetAttribute(AttrName, p.GetValue(Prop, null)?.ToString() ?? "");
            }
        }
        /// <summary>
        /// 取出节点值
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public string Read(string node, string attribute)
        {
            string result = "";
            try
            {
                XmlNode xn = doc.SelectSingleNode(node);
                if (xn != null)
                {
                    result = attribute.Equals("") ? xn.InnerText : xn.Attributes[attribute].Value;
                }
                else
                {
                    return "";
                }
            }
            catch { }
            return result;
        }
        /// <summary>
        /// 更新节点
        /// </summary>
        /// <param name="node"></param>
        /// <param name="attribute"></param>
        /// <param name="value"></param>
        public void Update(string node, string attribute, string value)
        {
            try
            {
                XmlDocument xmlDoc = doc;
                // Setting the resolver again has no effect on the content; it only matters for
                // later loads into doc.
                xmlDoc.XmlResolver = null;
                // This edits doc directly, like Insert and Delete.

                XmlElement xe = (XmlElement)xmlDoc.SelectSingleNode(node);
                // An empty attribute name replaces the element's text, and with it any child
                // nodes; otherwise one attribute is set. A node that is not found is ignored by
                // the catch.
                if (!attribute.Equals(""))
                {
                    xe.SetAttribute(attribute, value);
                }
                else
                {
                    xe.InnerText = value;
                }
            }
            catch { }
        }
        /// <summary>
        /// 根据XName 取出根下某子节点
        /// </summary>
        /// <param name="sNodeName"></param>
        /// <returns></returns>
        public XElement XElement(string sNodeName)
        {
            // Returns the first direct child of the root with that exact name, or null if there is
            // none; the root must exist.
            if (_xDocumentRoot == null) _xDocumentRoot = GetXDocument();
            return _xDocumentRoot.Root.Element(sNodeName);
        }
        /// <summary>
        /// 根据绑定的 doc 属性 取出下属子级
        /// </summary>
        /// <returns></returns>
        public IEnumerable<XElement> RootXElements()
        {
            // Returns only the root's direct children, in document order, from the cached copy.
            if (_xDocumentRoot == null) _xDocumentRoot = GetXDocument();
            return _xDocumentRoot.Root.Elements();
        }
        /// <summary>
        /// 从XmlNode 转换为 List<T>
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xNode"></param>
        /// <returns></returns>
        public List<T> XmlToList<T>(XmlNode xNode)
        {
            List<T> lstResult = new List<T>();
            System.Reflection.PropertyInfo[] PropertyInfo = typeof(T).GetProperties();
            foreach (XmlNode xnd in xNode.ChildNodes)
            {
                T xT = (T)Activator.CreateInstance(typeof(T));
                // The list property named Report is filled from the nested nodes below, not from an
                // attribute.
                foreach (System.Reflection.PropertyInfo p in PropertyInfo.Where(h => !h.Name.Equals(nameof(Report))))
                {
                    // Text and comment children have null Attributes, yet they still produce an
                    // instance with its default values.
                    if (xnd.Attributes != null)
                    {
                        foreach (XmlAttribute xAttr in xnd.Attributes)
                        {
                            if (xAttr.Name.ToUpper() != p.Name.ToUpper()) continue;
							EntityHelper.SetValue<T>(xT, p, xAttr.Value);
                        }
                    }
                }
                // The item is added before its nested lists are set, and the later assignments go
                // through the same object reference.
                lstResult.Add(xT);
                List<Report> reports = new List<Report>();
                List<ReportSet> reportSets = new List<ReportSet>();
                List<MyFontStyle> fonts = new List<MyFontStyle>();
                if (xnd.HasChildNodes)
                {
                    // Only the first child's name chooses the branch. Report children become the
                    // item's Report list if the item is a ReportBt, and each Report is read by the
                    // same recursion.
                    if (xnd.FirstChild.Name == "Report")
                    {
                        reports = XmlToList<Report>(xnd);
                        var obj = xT as ReportBt; if (obj != null) obj.Report = reports;
                    }
                    else if (xnd.FirstChild.Name == "MyFontStyle")
                    {
                        foreach (XmlNode item in xnd.ChildNodes)
                        {
                            if (item.Name == "MyFontStyle")
                            {
                                // The MyFontStyle element's own children are mapped in order, and
                                // at least six are needed; fewer than six makes the index lookups
                                // below throw, with nothing here to catch it.
                                fonts = XmlToList<MyFontStyle>(item);
                                var obj = xT as Report;
                                if (obj != null)
                                {
                                    if(obj.Fonts == null) obj.Fonts = new Fonts();
                                    obj.Fonts.BigTitleFont = fonts[0];
                                    obj.Fonts.SmallTitleFont = fonts[1];
                                    obj.Fonts.HeaderFont = fonts[2];
                                    obj.Fonts.BodyFont = fonts[3];
                                    obj.Fonts.SoftNameFont = fonts[4];
                                    obj.Fonts.PageFooterFont = fonts[5];
                                }    
                            }
                            else if (item.Name == "ReportSet")
                            {
                                // xnd is passed here, not item, so every child of xnd is mapped to
                                // a ReportSet, and Last keeps the one built from the final child.
                                reportSets = XmlToList<ReportSet>(xnd);
                                var obj = xT as Report;
                                if (obj != null) obj.ReportSet = reportSets.Last();
                            }
                        }
                    }
                }
            }
            return lstResult;
        }
    }
}
