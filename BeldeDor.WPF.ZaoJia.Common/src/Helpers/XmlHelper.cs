using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using BeldeDor.WPF.ZaoJia.Common.Encrypt;
using System.Collections.ObjectModel;
using System.Linq;

#if WINFORMS
namespace BeldeDor.Win.ZaoJia.Common.Helpers
#else
namespace BeldeDor.WPF.ZaoJia.Common.Helpers
#endif
{
    /// <summary>
    /// XML方法类型
    /// </summary>
    public class XmlHelper
    {
        /// <summary>
        /// 全局XDocument对象
        /// </summary>
        private XDocument xdoc;
        public XmlDocument doc;
        /// <summary>
        /// 读取已经存在的配置文件
        /// </summary>
        /// <param name="spath"></param>
        public XmlHelper(string spath, bool bCreate = false)
        {
            path = string.Empty;
            path = spath;
            doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched
            // while loading.
            doc.XmlResolver = null;
            try
            {
                // With bCreate true nothing is read and doc stays empty, so the caller must add a
                // root with CreateElementRoot before using GetNode or the XPath methods. A failed
                // load is swallowed and also leaves doc empty.
                if (!bCreate)
                    doc.Load(path);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Only the value 1 makes save encrypt. The first constructor never sets it, so files
        /// opened that way are always saved as plain XML.
        /// </summary>
        private int IsAES;

        /// <summary>
        /// 读取已经存在的加密配置文件
        /// </summary>
        /// <param name="spath"></param>
        public XmlHelper(string spath, int _IsAES)
        {
            path = string.Empty;
            IsAES = _IsAES;
            path = spath;
            doc = new XmlDocument();
            doc.XmlResolver = null;
            try
            {
                StreamReader sr0 = new StreamReader(spath);
                String AESValue = sr0.ReadToEnd();
                // The whole file is decrypted as one string and then parsed. A missing file, a
                // wrong key or bad XML all end in the empty catch, leaving doc without a root.
                String AESText = new AES().AESDecrypt(AESValue);
                sr0.Close();
                doc.LoadXml(AESText);
            }
            catch
            {
            }
        }
        /// <summary>
        /// XML文件物理路径
        /// </summary>
        public String path;

        /// <summary>
        /// 全局XElement串行化获取根节点属性
        /// </summary>
        public XElement xDocRoot
        {
            get
            {
                // xdoc is built once from doc on first use. Later edits to doc do not reach xdoc
                // and edits to xdoc do not reach doc, so save must be told which one holds the
                // changes.
                if (xdoc == null)
                    xdoc = XDeclaration();
                return xdoc.Root;
            }
        }
        /// <summary>
        /// 由XmlDocument生成XDocument
        /// </summary>
        /// <returns></returns>
        private XDocument XDeclaration()
        {
            XmlDeclaration xmldecl;
            this.xdoc = new XDocument();
            //创建写入类
            using (XmlWriter writer = xdoc.CreateWriter())
            {
                //写入doc内容
                doc.WriteTo(writer);
            }
            // Writing doc into the XDocument does not set its Declaration. It is copied here so
            // save(true) keeps the original version and encoding.
            xmldecl = doc.ChildNodes.OfType<XmlDeclaration>().FirstOrDefault();
            if (xmldecl != null)
            {
                //如果doc里有配置文件的信息
                xdoc.Declaration = new XDeclaration(xmldecl.Version, xmldecl.Encoding, xmldecl.Standalone);
            }
            return xdoc;
        }
        /// <summary>
        /// 获取节点
        /// </summary>
        /// <param name="ElementName">节点名</param>
        /// <returns></returns>
        public XmlNode GetNode(String ElementName)
        {
            return doc.DocumentElement.SelectSingleNode(ElementName);
        }

        /// <summary>
        /// 创建元素对象
        /// </summary>
        /// <param name="pNode">父节点</param>
        /// <param name="ElementName">元素名</param>
        /// <returns>XmlElement 元素对象</returns>
        public XmlElement CreateElement(XmlElement pNode, String ElementName)
        {
            XmlElement ele = doc.CreateElement(ElementName);
            pNode.AppendChild(ele);
            return ele;
        }
        /// <summary>
        /// 创建元素对象
        /// （创建根节点，特殊情况）
        /// </summary>
        /// <param name="ElementName">元素名</param>
        /// <returns>XmlElement 元素对象</returns>
        public XmlElement CreateElementRoot(String ElementName)
        {
            XmlElement ele = doc.CreateElement(ElementName);
            doc.AppendChild(ele);
            return ele;
        }
        /// <summary>
        /// 创建多个属性
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ElementName"></param>
        /// <param name="lstItem"></param>
        public void CreateItemsFromList<T>(XmlElement pNode, String ElementName, List<T> lstItem)
        {
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (var item in lstItem)
            {
                XmlElement element = doc.CreateElement(ElementName);
                // Properties declared by the models' base ModelBase are left out of every mapping in this
                // class. Only the model's own properties are written or read.
                foreach (PropertyInfo p in properties.Where(c => !c.DeclaringType.Name.Equals("ModelBase")))
                {
                    // Read-only properties are skipped, so the output only holds values that
                    // XmlToList can set again.
                    if (!p.CanWrite) continue;
                    XmlAttribute att = doc.CreateAttribute(p.Name);
                    var v = p.GetValue(item, null);
                    if (v != null)
                    {
                        att.Value = v.ToString();
                    }
                    else
                    {
                        // A null value still writes the attribute, with an empty string, so every
                        // element has the same attribute set.
                        att.Value = "";
                    }
                    v = null;
                    element.Attributes.Append(att);
                }
                pNode.AppendChild(element);
            }
        }
        /// <summary>
        /// xml转换为List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xNode"></param>
        /// <returns></returns>
        public List<T> XmlToList<T>(XmlNode xNode)
        {
            List<T> lstItem = new List<T>();
            PropertyInfo[] properties = typeof(T).GetProperties();
            // Every child node that can carry attributes becomes one object; comment and text
            // nodes are skipped. T needs a public parameterless constructor.
            foreach (XmlNode item in xNode.ChildNodes)
            {
                if (item.Attributes == null) continue;
                T objT = (T)Activator.CreateInstance(typeof(T));
                foreach (PropertyInfo p in properties.Where(c => !c.DeclaringType.Name.Equals("ModelBase")))
                {
                    foreach (XmlAttribute att in item.Attributes)
                    {
                        // Names match case-insensitively, so attribute NAME fills property Name.
                        // Attributes without a property are ignored, and properties without an
                        // attribute keep their constructor value.
                        if (att.Name.ToUpper() != p.Name.ToUpper()) continue;
                        EntityHelper.SetValue<T>(objT, p, att.Value);
                    }
                }
                lstItem.Add(objT);
            }
            return lstItem;
        }

        /// <summary>
        /// 插入节点或设置节点属性
        /// </summary>
        /// <param name="node"></param>
        /// <param name="element"></param>
        /// <param name="attribute"></param>
        /// <param name="value"></param>
        public void Insert(String node, String element, String attribute, String value)
        {
            try
            {
                XmlNode xn = doc.SelectSingleNode(node);
                // An empty element name sets the attribute on the selected node itself. If both
                // element and attribute are empty, nothing changes.
                if (!element.Equals(""))
                {
                    XmlElement xe = doc.CreateElement(element);//创建节点  
                    if (!attribute.Equals(""))
                        xe.SetAttribute(attribute, value);//设置该节点某属性  
                    else
                        xe.InnerText = value;
                    // If the XPath finds no node, xn is null and the exception is swallowed, so
                    // nothing is added.
                    xn.AppendChild(xe);//增加该节点所在的节点  
                }
                else
                {
                    if (!attribute.Equals(""))
                        ((XmlElement)xn).SetAttribute(attribute, value);//设置该节点某属性  
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// 删除指定的节点
        /// </summary>
        /// <param name="node"></param>
        /// <param name="attribute"></param>
        public void Delete(String node, String attribute)
        {
            try
            {
                XmlNode xn = doc.SelectSingleNode(node);
                XmlElement xe = (XmlElement)xn;
                // An empty attribute name removes the whole node from its parent instead of one
                // attribute.
                if (!attribute.Equals(""))
                    xe.RemoveAttribute(attribute);
                else
                    xn.ParentNode.RemoveChild(xn);//删除节点  
            }
            catch
            {
            }
        }
        /// <summary>
        /// 修改指定的节点值
        /// </summary>
        /// <param name="node"></param>
        /// <param name="attribute"></param>
        /// <param name="value"></param>
        public void Update(String node, String attribute, String value)
        {
            try
            {
                // doc itself is edited, like Insert and Delete; save writes it.
                XmlDocument xDoc = doc;
                XmlElement xe = (XmlElement)xDoc.SelectSingleNode(node);
                if (!attribute.Equals(""))
                    xe.SetAttribute(attribute, value);//设置该节点某属性  
                else
                    xe.InnerText = value;
            }
            catch
            {
            }
        }
        /// <summary>
        /// 读取节点属性
        /// </summary>
        /// <param name="node"></param>
        /// <param name="attribute"></param>
        /// <returns></returns>
        public string Read(String node, String attribute)
        {
            String Node_Value = "";
            try
            {
                XmlNode xNode = doc.SelectSingleNode(node);
                if (xNode != null)
                {
                    // A missing attribute gives a null from the indexer. The exception is caught
                    // and "" is returned, the same as for a missing node.
                    Node_Value = attribute.Equals("") ? xNode.InnerText : xNode.Attributes[attribute].Value;
                }
                else
                {
                    return "";
                }
            }
            catch
            {
            }
            return Node_Value;
        }
        /// <summary>
        /// 从预设的节点及其子节点的子节点查找并且返回指定属性值
        /// </summary>
        /// <param name="node"></param>
        /// <param name="nodeName"></param>
        /// <param name="attribute"></param>
        /// <returns></returns>
        public string GetNode(XmlNode node, String nodeName, String attribute)
        {
            string nodeValue = "";
            try
            {
                XmlNode xNode = node.SelectSingleNode(nodeName);
                if (xNode != null)
                {
                    nodeValue = attribute.Equals("") ? xNode.InnerText : xNode.Attributes[attribute].Value;
                }
                else
                {
                    return "";
                }
            }
            catch
            {
            }
            return nodeValue;
        }
        /// <summary>
        /// 从预设的节点及其子节点的返回属性值
        /// </summary>
        /// <param name="node"></param>
        /// <param name="attribute"></param>
        /// <returns></returns>
        public string GetNode(XmlNode node, String attribute)
        {
            string nodeValue = "";
            try
            {
                // A missing attribute or a null node ends in the catch, and the result is "".
                nodeValue = attribute.Equals("") ? node.InnerText : node.Attributes[attribute].Value;
            }
            catch (Exception)
            {
            }
            return nodeValue;
        }
        /// <summary>
        /// XDocument转换为XmlDocument
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public XmlDocument GetXmlDocument(XDocument document)
        {
            using (XmlReader reader = document.CreateReader())
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.Load(reader);
                if (document.Declaration != null)
                {
                    XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration(document.Declaration.Version, document.Declaration.Encoding, document.Declaration.Standalone);
                    // A reader over an XDocument does not carry the declaration. It is put back in
                    // front of the first child so the result starts like the source file.
                    xmlDoc.InsertBefore(xmldecl, xmlDoc.FirstChild);
                }
                return xmlDoc;
            }
        }
        /// <summary>
        /// 保存修改后的XML文件 
        /// </summary>
        public void save(bool IsLinq = false)
        {
            try
            {
                if (IsAES == 1)
                {
                    // IsLinq selects xdoc, which exists only after xDocRoot, XElement or
                    // RootXElements has been used. Without that the call fails inside the empty
                    // catch and nothing is written.
                    String AESValue = new AES().AESEncrypt(IsLinq ? xdoc.ToString() : doc.InnerXml);
                    // false overwrites the file rather than appending, so the file holds only the
                    // newest encrypted text.
                    using (StreamWriter sw2 = new StreamWriter(path, false))
                    {
                        sw2.Write(AESValue);
                        sw2.Close();
                    }
                }
                else
                {
                    if (!IsLinq)
                        doc.Save(path);
                    else
                        xdoc.Save(path);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// List<T>保存为XML文件
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pNode">父节点</param>
        /// <param name="lst">数据</param>
        /// <param name="ElementName">List中对象的</param>
        public void ListSavetoElements<T>(XmlNode pNode, List<T> lst, String ElementName)
        {
            // RemoveAll clears pNode's attributes as well as its children before the list is
            // written.
            pNode.RemoveAll();
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (var item in lst)
            {
                XmlElement element = doc.CreateElement(ElementName);
                foreach (PropertyInfo p in properties.Where(c => !c.DeclaringType.Name.Equals("ModelBase")))
                {
                    XmlAttribute att = doc.CreateAttribute(p.Name);
                    // All public properties are written here, including read-only ones; a null
                    // value is written as an empty string.
                    att.Value = p.GetValue(item, null)?.ToString() ?? "";
                    element.Attributes.Append(att);
                }
                pNode.AppendChild(element);
            }
        }
        /// <summary>
        /// Prop类型转换成XML
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pNode"></param>
        /// <param name="Prop"></param>
        public void PropSavetoElementAttrs<T>(XmlNode pNode, T Prop)
        {
            XmlElement element = (XmlElement)pNode;
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (PropertyInfo p in properties.Where(c => !c.DeclaringType.Name.Equals("ModelBase")))
            {
                // An existing attribute with the same name is overwritten, so repeated calls leave
                // one attribute for each property.
                element.SetAttribute(p.Name, p.GetValue(Prop, null)?.ToString() ?? "");
            }
        }
        /// <summary>
        /// Prop类型转换成XML
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="pNode"></param>
        /// <param name="Prop"></param>
        public void PropSavetoElements<T>(XmlNode pNode, T Prop, string AttrName = "value")
        {
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (PropertyInfo p in properties.Where(c => !c.DeclaringType.Name.Equals("ModelBase")))
            {
                // Each property gets its own child element, reused if it already exists or created
                // in pNode's own document. For example, a property Rate with value 0.5 becomes
                // <Rate value="0.5"/> with the default AttrName.
                XmlNode rd = pNode.SelectSingleNode(p.Name) ?? pNode.AppendChild(pNode.OwnerDocument.CreateElement(p.Name));
                ((XmlElement)rd).SetAttribute(AttrName, p.GetValue(Prop, null)?.ToString() ?? "");
            }
        }

        /// <summary>
        /// 获取根节点下指定名称的子元素
        /// </summary>
        /// <param name="sNodeName"></param>
        /// <returns></returns>
        public XElement XElement(string sNodeName)
        {
            if (xdoc == null)
                xdoc = XDeclaration();
            return xdoc.Root.Element(sNodeName);
        }

        /// <summary>
        /// 获取根节点下的所有子元素
        /// </summary>
        /// <returns></returns>
        public IEnumerable<XElement> RootXElements()
        {
            if (xdoc == null)
                xdoc = XDeclaration();
            return xdoc.Root.Elements();
        }

        /// <summary>
        /// EnumerableXElements转换成指定类型List
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xNodes"></param>
        /// <returns></returns>
        public List<T> ElementsToList<T>(IEnumerable<XElement> xNodes)
        {
            List<T> lstItem = new List<T>();
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (XElement Node in xNodes)
            {
                T objT = (T)Activator.CreateInstance(typeof(T));
                foreach (PropertyInfo p in properties.Where(c => !c.DeclaringType.Name.Equals("ModelBase")))
                {
                    foreach (XAttribute att in Node.Attributes())
                    {
                        if (att.Name.ToString().ToUpper() != p.Name.ToUpper()) continue;
                        EntityHelper.SetValue<T>(objT, p, att.Value);

                    }
                }
                lstItem.Add(objT);
            }
            return lstItem;
        }
        /// <summary>
        /// EnumerableXElements转换成指定类型ObservableCollection
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xNodes"></param>
        /// <returns></returns>
        public ObservableCollection<T> ElementsToCollection<T>(IEnumerable<XElement> xNodes)
        {
            // Same mapping rules as ElementsToList, but items are collected into an
            // ObservableCollection so WPF bindings see the list.
            ObservableCollection<T> lstItem = new ObservableCollection<T>();
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (XElement Node in xNodes)
            {
                T objT = (T)Activator.CreateInstance(typeof(T));
                foreach (PropertyInfo p in properties.Where(c => !c.DeclaringType.Name.Equals("ModelBase")))
                {
                    foreach (XAttribute att in Node.Attributes())
                    {
                        if (att.Name.ToString().ToUpper() != p.Name.ToUpper()) continue;
                        EntityHelper.SetValue<T>(objT, p, att.Value);
                    }
                }
                lstItem.Add(objT);
            }
            return lstItem;
        }
        /// <summary>
        /// EnumerableXElements转换成指定类型Prop
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xNodes"></param>
        /// <returns></returns>
        public T ElementsToProp<T>(IEnumerable<XElement> xNodes, string AttrName = "value")
        {
            T objT = (T)Activator.CreateInstance(typeof(T));

            PropertyInfo[] properties = typeof(T).GetProperties();
            for (int i = 0; i < properties.Length; i++)
            {
                PropertyInfo propertyInfo = properties[i];
                if (propertyInfo.CanWrite)
                {
                    // Element names are compared exactly, including case, unlike the
                    // case-insensitive attribute matching in ElementsToList.
                    XElement element = xNodes.FirstOrDefault(o => o.Name == propertyInfo.Name);
                    if (element != null && element.Attribute(AttrName) != null)
                    {
                        EntityHelper.SetValue<T>(objT, propertyInfo, element.Attribute(AttrName).Value);
                    }
                    else
                    {
                        // A writable property with no public getter and no matching element is
                        // reset to its default. Other unmatched properties keep their constructor
                        // value.
                        if (propertyInfo.GetGetMethod() == null)
                            EntityHelper.SetValueDefault<T>(objT, propertyInfo);
                    }
                }
            }
            return objT;
        }

        /// <summary>
        /// XElement转换成指定类型Prop
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xNode"></param>
        /// <returns></returns>
        public T ElementsToProp<T>(XElement xNode)
        {
            T objT = (T)Activator.CreateInstance(typeof(T));

            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (PropertyInfo propertyInfo in properties.Where(c => !c.DeclaringType.Name.Equals("ModelBase")))
            {
                // A property with no attribute of exactly its name keeps its default.
                if (xNode.Attribute(propertyInfo.Name) != null)
                    EntityHelper.SetValue<T>(objT, propertyInfo, xNode.Attribute(propertyInfo.Name).Value);
            }
            return objT;
        }
    }
}
