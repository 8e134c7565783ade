/*
 * Builds pieces of an XML exchange document for a unit project. BuildXmlNode produces a fee node
 * (QFXX) by matching the first table's code list against the project's fee and rate data;
 * SystemInfo writes the public environment fields as attributes; CostBasis lists the table titles.
 * Every created element gets a fresh GUID key. Each method takes the owning XmlDocument, because a
 * node made by one XmlDocument can only be inserted into that same document.
 */
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Schema;

namespace BeldeDor.WPF.ZaoJia.GcZtb
{
    public partial class ClsCZZhaoTouBiaoXML
    {
        public string StrDWGCBH = string.Empty;
        public string StrDWGCMC = string.Empty;
        public string StrGUID = string.Empty;
        public decimal decDWGCHJ;
        public string strProjectName = string.Empty;
        public string StrZY = string.Empty;
        public string StrXMBH = string.Empty;
        public string StrXMMC = string.Empty;
        public string StrXXMMC = string.Empty;

        public string UnitProjectNo = string.Empty;
        public string m_StrMacAddress = string.Empty;
        public string m_StrDogNum = string.Empty;
        public string StrSoftName = string.Empty;
        public int m_InttbBzJk = 1;
        public bool UseDefaultPricing = false;
        public bool m_BolImportJXZC = true;
        public bool m_BolSbSjfl = true;
        public bool m_BolChuliSpeCL = false;
        public bool m_BolZzsslNew = true;
        public string m_strFileExt = string.Empty;

        public XmProject_Data XmProjectData;
        public bool m_BolJieShouDezc = true;
        /// <summary>
        /// Inside BuildXmlNode this static field is hidden by the parameter of the same name, so
        /// that method reads only the list it is passed.
        /// </summary>
        public static List<ZtbList> ZtbList;

        private int CurrentStep = 1;
        private string SpareValue;

        bool KzjMode = false;
        bool ShouldCreateDezc = true;
        private bool IsFlagged = false;
        private int SequenceNumber = 1;
        private int Step = 1;
        private string DefaultTextValue = "";
        // Element name of a bill line in the read tender (hidden: its own name).
        private const string ProjectZhys = "ProjectZhys";

        /// <summary>
        /// The two flags are stored as given and are not read by the members below.
        /// </summary>
        public ClsCZZhaoTouBiaoXML(bool _bolKzj = false, bool _bolCreatDezc = true)
        {
            KzjMode = _bolKzj;
            ShouldCreateDezc = _bolCreatDezc;
        }

        /// <summary>
        /// The extension is lower-cased first, so ".SBJ" and ".Xml" match too. Both known
        /// extensions map to the same schema file, and any other extension returns an empty string.
        /// strDesFile is not read.
        /// </summary>
        public static string GetXsdFilePath(string StrXMLFile, string strDesFile)
        {
            string StrXsdFilePath = string.Empty;
            string ext = Path.GetExtension(StrXMLFile).ToLower();
            switch (ext)
            {
                case ".sbj":
                    StrXsdFilePath = DirHelper.DataDir + @"\GCZTB\Dwgc.1.0.6.xsd";
                    break;
                case ".xml":
                    StrXsdFilePath = DirHelper.DataDir + @"\GCZTB\Dwgc.1.0.6.xsd";
                    break;
                default:
                    break;
            }
            return StrXsdFilePath;
        }

        private List<RcjRecord> RcjHzItems = new List<RcjRecord>();
        private string ExtraText = string.Empty;
        /// <summary>
        /// 取费信息
        /// </summary>
        /// <param name="Keyid"></param>
        public XmlNode BuildXmlNode(string Keyid, ref XmlDocument MainXmL, ZaoJia_Property dwgc = null, List<ZtbList> ZtbList = null)
        {
            // Any exception shows an error box naming UnitProjectNo and returns null, so callers
            // must handle a null node.
            try
            {
                XmlElement RootNode = null;
                XmlElement QfflList = null;
                XmlElement DetailList = null;
                XmlElement FdcndNode = null;

                XmlElement FyhzList = null;
                string FYflName = string.Empty;

                RootNode = MainXmL.CreateElement("QFXX");   //根节点
                RootNode.SetAttribute("Keyid", Keyid);
                RootNode.SetAttribute("Guid", System.Guid.NewGuid().ToString());
                RootNode.SetAttribute("name", dwgc.Mc);
                RootNode.SetAttribute("type", "Ffs");
                CustomData(MainXmL, RootNode, false);

                QfflList = MainXmL.CreateElement("QFFLList");	//取费费率列表
                QfflList.SetAttribute("Keyid", System.Guid.NewGuid().ToString());
                CustomData(MainXmL, QfflList, false);
                // A left join: every code of the first ZtbList entry is kept, matched on Lb to
                // QfList Fybh. An unmatched code gets empty Fybh and Bm. A code that matches
                // several QfList rows yields several rows, and so several Detail nodes.
                var mmmm1 = (from a in ZtbList.FirstOrDefault(s => true).CodeList.ToList()
                             join b
         in dwgc.dwgc_data.gJjcx.QfList.Where(s => true).ToList()
                                   on a.Lb equals b.Fybh into temp
                             from c in temp.DefaultIfEmpty()
                             select new { c2 = a, Fybh = c == null ? string.Empty : c.Fybh, Bm = c == null ? string.Empty : c.Bm }).ToList();

                foreach (var item in mmmm1)
                {
                    DetailList = MainXmL.CreateElement("Detail");	//取费费率表
                    DetailList.SetAttribute("Keyid", System.Guid.NewGuid().ToString());
                    DetailList.SetAttribute("name", item.c2.Bm);

                    // The rate ("deducation") is chosen as follows. If the code has sub-items, the
                    // sub-item whose Bm equals the matched Bm is looked up by its own code in
                    // gJjcx, giving 0 when no rate is found. If no sub-item matches, or the code
                    // has no sub-items, the code's own Bm is looked up, again giving 0 when
                    // absent. For example, code "A" with sub-item "A1" matched to Bm "A1" takes
                    // the rate of gJjcx Code "A1".
                    if (item.c2.Items.Count > 0)
                    {
                        Items itm = item.c2.Items.FirstOrDefault(s => s.Bm == item.Bm);
                        if (itm != null)
                        {
                            var itmFl = dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(d => d.Code == itm.Bm);
                            DetailList.SetAttribute("deducation", itmFl == null ? "0" : itmFl.Fl.ToString());
                        }
                        else if (dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(d => d.Code == item.c2.Bm) == null)
                        {
                            DetailList.SetAttribute("deducation", "0");
                        }
                        else
                        {
                            string Flv = dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(d => d.Code == item.c2.Bm).Fl.ToString();
                            DetailList.SetAttribute("deducation", Flv);
                        }
                    }
                    else
                    {
                        if (dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(d => d.Code == item.c2.Bm) == null)
                        {
                            DetailList.SetAttribute("deducation", "0");
                        }
                        else
                        {
                            string Flv = dwgc.dwgc_data.gJjcx.gJjcx.FirstOrDefault(d => d.Code == item.c2.Bm).Fl.ToString();
                            DetailList.SetAttribute("deducation", Flv);
                        }
                    }

                    DetailList.SetAttribute("type", "Ffs");
                    CustomData(MainXmL, DetailList, false);

                    QfflList.AppendChild(DetailList);
                }



                // The rate list is attached before the summary list, so QFFLList precedes FYHZList
                // under QFXX.
                RootNode.AppendChild(QfflList);

                FyhzList = MainXmL.CreateElement("FYHZList");	//费用汇总列表
                FyhzList.SetAttribute("Keyid", System.Guid.NewGuid().ToString());
                CustomData(MainXmL, FyhzList, false);

                // An inner join on FyBh = Lb. Rate rows equal to 100, and rows with no matching
                // code, produce no FYHZ node. A row matching several codes produces one node per
                // code.
                var FyhzListTmps = (from a in dwgc.dwgc_data.gJjcx.gJjcx.Where(s => s.Fl != 100).ToList()
                                    join b in ZtbList.FirstOrDefault(s => true).CodeList.ToList()
                   on new { Bh = a.FyBh } equals new { Bh = b.Lb }
                                    select new { c1 = a, c2 = b }).ToList();
                foreach (var item in FyhzListTmps)
                {
                    FdcndNode = MainXmL.CreateElement("FYHZ");	//费用汇总表
                    FdcndNode.SetAttribute("Keyid", System.Guid.NewGuid().ToString());
                    FdcndNode.SetAttribute("autoid", LookupLabel("FYHZ", item.c1.Qfid));
                    FdcndNode.SetAttribute("name", item.c2.Bm);
                    // The rate is written as the raw Fl value, whereas Detail nodes use
                    // Fl.ToString().
                    FdcndNode.SetAttribute("FYHZ", string.Format("{0}", item.c1.Fl));
                    CustomData(MainXmL, FdcndNode, false);
                    FyhzList.AppendChild(FdcndNode);
                }
                RootNode.AppendChild(FyhzList);
                return RootNode;
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show("获取取费信息出错了：" + e.Message + ";文件：" + UnitProjectNo + ";函数：QuFeiXX", "提示", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }

        /// <summary>
        /// 自定义数据：bAdd 为 true 时给节点加一个空的自定义数据子节点（附加电子表格）；各节点都传 false。
        /// </summary>
        private void CustomData(XmlDocument MainXmL, XmlElement node, bool bAdd)
        {
            // Every call in this class passes false, so no CustomData child is added to any node
            // built here.
            if (bAdd)
                node.AppendChild(MainXmL.CreateElement("CustomData"));
        }

        /// <summary>
        /// 系统信息：生成文件的软件、网卡地址、锁号、文件类型和日期，加在根节点下
        /// </summary>
        public void SystemInfo(XmlDocument MainXmL, XmlNode rootNode)
        {
            // The field values are written as they stand, so any left at their empty-string
            // defaults appear as empty attributes.
            XmlElement info = MainXmL.CreateElement("SystemInfo");
            info.SetAttribute("UID", System.Guid.NewGuid().ToString());
            info.SetAttribute("SoftName", StrSoftName);
            info.SetAttribute("MacAddress", m_StrMacAddress);
            info.SetAttribute("DogNum", m_StrDogNum);
            info.SetAttribute("FileExt", m_strFileExt);
            // The current local date is written with a four-digit year, two-digit month and
            // two-digit day.
            info.SetAttribute("Date", DateTime.Now.ToString("yyyy-MM-dd"));
            rootNode.AppendChild(info);
        }

        /// <summary>
        /// 编制依据：计价依据，及所用的招投标表格（ZtbList 各项的标题）
        /// </summary>
        public void CostBasis(XmlDocument MainXmL, XmlNode rootNode, string strJjyj, List<ZtbList> ztbList)
        {
            XmlElement basis = MainXmL.CreateElement("CostBasis");
            basis.SetAttribute("UID", System.Guid.NewGuid().ToString());
            basis.SetAttribute("Name", strJjyj);
            // One CostBasisItem is written per table, in list order. An empty list leaves
            // CostBasis with only its UID and Name.
            foreach (ZtbList table in ztbList)
            {
                XmlElement item = MainXmL.CreateElement("CostBasisItem");
                item.SetAttribute("UID", System.Guid.NewGuid().ToString());
                item.SetAttribute("Name", table.Title);
                basis.AppendChild(item);
            }
            rootNode.AppendChild(basis);
        }
    }
}
