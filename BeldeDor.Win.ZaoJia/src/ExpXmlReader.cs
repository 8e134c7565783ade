/*
 * Reads attribute data and markup from an XML file whose path is fixed at construction. Each
 * public method opens its own forward-only XmlReader over that file with comments and whitespace
 * skipped, and disposes it before returning. ReadNodes and SelectSingleNode split a slash path
 * into element names and match elements by name wherever they sit in the document, not by nesting.
 * Both use GetAttribute to turn each matching element's attributes into a dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace BeldeDor.Win.ZaoJia
{
    public class ExpXmlReader
    {
        private string strFilePath;

        public ExpXmlReader(string FilePath)
        {
            strFilePath = null;
            strFilePath = FilePath;
        }

        public string ReadXmlstr(string nodeName, string properties, string properValue)
        {
            string retStr = "";
            // Only an exactly empty path short-circuits here.
            if (strFilePath == "") return "";
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreWhitespace = true;
            using (XmlReader reader = XmlReader.Create(strFilePath, settings))
            {
                reader.MoveToContent();
                // The scan below starts from the first descendant named nodeName. From there it
                // accepts any element, whatever its name, whose attribute matches.
                reader.ReadToDescendant(nodeName);      //定位节点
                do
                {
                    // GetAttribute returns null when the attribute is absent, so a null
                    // properValue matches elements that lack it.
                    if (reader.NodeType == XmlNodeType.Element
                        && reader.GetAttribute(properties) == properValue)
                    {
                        // ReadOuterXml returns the whole element with its children, for example
                        // the full markup of an item element whose id is "3".
                        retStr = reader.ReadOuterXml();
                        break;
                    }
                } while (reader.Read());
                reader.Close();
            }
            return retStr;
        }

        /// <summary>
        /// 读取指定节点
        /// </summary>
        /// <param name="nodePath">节点名称 支持父子级</param>
        /// <returns></returns>
        public List<ExpXmlNode> ReadNodes(string nodePath)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreWhitespace = true;
            // "/root/item/" yields ["root","item"], because empty segments are dropped.
            var list = nodePath.Split('/').Where(h => !string.IsNullOrEmpty(h)).ToList();
            List<ExpXmlNode> retNodes=new List<ExpXmlNode>();
            if(list.Count==0)return retNodes;
            using (XmlReader reader = XmlReader.Create(strFilePath, settings))
            {
                do
                {
                    // Every element named by any segment is kept, in document order, so
                    // "root/item" returns root followed by each item.
                    if (reader.NodeType == XmlNodeType.Element
                        && list.Contains(reader.Name))
                    {
                        retNodes.Add(new ExpXmlNode()
                                         {
                                             NodeName=reader.Name,
                                             NodeValue=GetAttribute(reader)
                                         });
                    }
                } while (reader.Read());
            }
            return retNodes;
        }

        private Dictionary<string,string>  GetAttribute(XmlReader node)
        {
            Dictionary<string, string> attrList = new Dictionary<string, string>();
            // Each MoveToAttribute leaves the reader on an attribute. The caller's next Read still
            // advances to the following node.
            for (int i = 0; i < node.AttributeCount; i++)
            {
                node.MoveToAttribute(i);
                attrList.Add(node.Name,node.Value);
            }
            return attrList;
        }

        /// <summary>
        /// 选择一个节点
        /// </summary>
        /// <param name="nodePath"></param>
        /// <returns></returns>
        public ExpXmlNode SelectSingleNode(string nodePath)
        {

            XmlReaderSettings settings = new XmlReaderSettings();
            settings.IgnoreComments = true;
            settings.IgnoreWhitespace = true;
            var pros = nodePath.Split('/').Where(h => !string.IsNullOrEmpty(h)).ToList();
            if (pros.Count == 0) return null;
            List<ExpXmlNode> retNodes = new List<ExpXmlNode>();
            using (XmlReader reader = XmlReader.Create(strFilePath, settings))
            {
                do
                {
                    if (reader.NodeType == XmlNodeType.Element
                        && pros.Contains(reader.Name))
                    {
                        retNodes.Add(new ExpXmlNode()
                        {
                            NodeName = reader.Name,
                            NodeValue = GetAttribute(reader)
                        });
                        // Scanning stops at the first element named by the last segment.
                        if (reader.Name == pros[pros.Count - 1])
                        {
                            break;
                        }
                    }
                } while (reader.Read());
            }
            // If any segment name was not seen before that stop, the result is null. A repeated
            // segment, as in "a/a", also gives null, because 2 segments are compared with 1
            // distinct name.
            if (pros.Count != retNodes.Select(h => h.NodeName).Distinct().Count())return  null;
            return retNodes.FirstOrDefault(h => h.NodeName == pros[pros.Count - 1]);
        }
        
    }


    /// <summary>
    /// Holds an element's name and its attributes keyed by attribute name.
    /// </summary>
    public class ExpXmlNode
    {
        public string NodeName { get; set; }

        public Dictionary<string, string> NodeValue { get; set; }
    }
}
