/*
 * Reads a bidding file's XML and turns it into a project object built from a built-in template.
 * ImportFromFile first converts an .sltb file into a temporary XML file. It then collects one
 * property record per cb_gcdl node into m_lstGcPropertyZb and hands control to OpenDefaultGC.
 * OpenDefaultGC checks those records and loads the template dwgc.DWGC from DataDir. For each
 * record it fills the bidding totals and unit data into a new template copy, then serializes that
 * copy. DeepCopyObject and SetValue are separate reflection helpers: they copy like-named
 * properties between two objects by turning each value into a string and parsing it back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using System.Reflection;
using System.Xml;
using ActiproSoftware.Windows.Extensions;
using C1.Win.C1FlexGrid;
using C1.Win.C1Input.Enums;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcZtb;
using C1.Win.C1FlexGrid.Util;
using BeldeDor.Win.ConvertDataDb.GcDatas;
using BeldeDor.Win.ZaoJia;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.Properties;

using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJia.Common.Extensions;
namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// Between ImportFromFile and OpenDefaultGC, the only shared state is m_lstGcPropertyZb, so
    /// ImportFromFile must run first for OpenDefaultGC to have anything to process.
    /// </summary>
    public class frmJieShouTBWJSL   
    {
        /// <summary>
        /// 子标钢筋集合对象
        /// </summary>
        private List<ZaoJia_Property_Xz> m_lstGcPropertyZb = new List<ZaoJia_Property_Xz>();
        public string m_strFilePath = string.Empty;

       /// <summary>
       /// 从招标文件载入工程
       /// </summary>
       /// <param name="fliepath">招标文件路径</param>
        public XmProject_Data ImportFromFile(string fliepath)
        {
            try
            {
                // Clearing here stops records from an earlier import from piling up with this
                // file's records, because the list lives on the instance.
                m_lstGcPropertyZb.Clear();
                string m_strPath = string.Empty;
                string strNewFilePath = string.Empty;
                string m_FilePath = string.Empty;

                m_FilePath = fliepath;
                strNewFilePath = fliepath;

                // Path.GetExtension gives "" for a name with no extension and null only for a null
                // path, so both cases skip the conversion below.
                string ztbExt = Path.GetExtension(fliepath);
                if (ztbExt != null && ztbExt.ToLower() == ".sltb")
                {
                    m_FilePath = fliepath;
                    // An .sltb file is first converted to a new file, and all later XML reads use
                    // that file. m_FilePath keeps the path the user chose. An empty result means
                    // the conversion did not produce a file, so the import stops and returns null.
                    strNewFilePath = ClsZhaoTouBiaoSLXML.GetNewSLTBFile2019(m_FilePath);
                    if (strNewFilePath == "") return null;
                }

                XmlDocument doc = new XmlDocument();
                // This DOM copy is used only for the document-wide srk search below; the
                // ExpXmlReader reads the CT_A51 block.
                doc.Load(strNewFilePath);       
                //XML
                ExpXmlReader xmlReader = new ExpXmlReader(strNewFilePath);

                List<ExpXmlNode> nodesUnit = xmlReader.ReadNodes("CT_A51");
                // 获取单位工程编号、名称
                ExpXmlNode unitNode = nodesUnit.FirstOrDefault(h => h.NodeName == "cb");
                string dwgcmc = "";
                if (unitNode != null)
                {
                    dwgcmc = unitNode.NodeValue["mc"];
                }

                // 单项工程       
                foreach (ExpXmlNode node in (from h in nodesUnit
                                            where h.NodeName == "cb_gcdl"
                                            select h).ToList())
                {
                    // Every cb_gcdl node makes one record. Each record gets the cb node's code and
                    // name, an empty specialty id, and category 3.
                    if (node.NodeName == "cb_gcdl")
                    {                       
                        //添加Gc对象数据
                        ZaoJia_Property_Xz gcProperty = initial_ZaoJia_Proterty_Xz(unitNode.NodeValue["bh"], dwgcmc, "", m_FilePath, strNewFilePath, 3);
                        //计算单项 总金额
                        decimal zlje = 0;
                        // The search covers every srk element in the whole document, not only
                        // those under this cb_gcdl node, so every record gets the same total. For
                        // example, two srk nodes with jt "100" and "250.5" give Zlje 350.5.
                        XmlNodeList xmlNodeList = doc.DocumentElement.SelectNodes(".//srk");
                        foreach (XmlNode item in xmlNodeList)
                        {
                            //压缩格式中是"jt"；解压格式中是"yhje"；此处启用压缩格式中的字段
                            zlje += item.Attributes["jt"].Value.StringToDecimal();
                        }
                        gcProperty.ZaoJiaProperty.Zlje = zlje;
                        m_lstGcPropertyZb.Add(gcProperty);              
                    }
                }

                // The first record gets the unit name again as its project name; when the list is
                // empty nothing is set.
                if (m_lstGcPropertyZb.Any()) {
                    m_lstGcPropertyZb[0].ProjectName = dwgcmc;
                }
                // Any validation or loading failure inside OpenDefaultGC shows its own message and
                // returns null, so the caller sees null rather than an exception.
                return OpenDefaultGC();
            }
            catch (Exception ex)
            {
                // Only exceptions thrown before OpenDefaultGC reach this handler, because
                // OpenDefaultGC catches its own exceptions. After the message, the exception is
                // rethrown to the caller.
                MessageBox.Show("招标文件文件不正确，解析其他格式有误。" + ex.Message + "。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                throw;
            }
        }
        /// <summary>
        /// 初始化工程属性
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="d"></param>
        /// <param name="strPath"></param>
        /// <param name="strTempPath"></param>
        /// <param name="lb"></param>
        /// <returns></returns>
        private ZaoJia_Property_Xz initial_ZaoJia_Proterty_Xz(string b, string c, string d, string strPath, string strTempPath, int lb)
        {
            // Each record gets a fresh GUID, so two imports of the same file still make distinct
            // records.
            ZaoJia_Property_Xz _gcProperty = new ZaoJia_Property_Xz();
            _gcProperty.StrGcGuid = Guid.NewGuid().ToString();
            _gcProperty.UnitProjectCode = b;
            _gcProperty.UnitProjectName = c;
            _gcProperty.ProjectName = c;
            _gcProperty.FilePath = strPath;
            _gcProperty.FileTempPath = strTempPath;
            // The port category is only a default, and category 3 replaces it below with the name
            // looked up from d. For all other categories the default stays.
            _gcProperty.SpecialtyCategory = ResDll.lang_港口;

            if (lb == 3)
            {
                _gcProperty.ZyMark = d;
                // The d string is turned into an int id before the lookup; ImportFromFile passes
                // "" here.
                string zyname = GcDataInitial.GetZYLBById(d.StringToInt());
                _gcProperty.SpecialtyCategory = zyname;
            }

            var _ZaoJiaProperty = new ZaoJia_Property();
            _ZaoJiaProperty.Lb = lb;
            _gcProperty.ZaoJiaProperty = _ZaoJiaProperty;
            return _gcProperty;
        }

        #region 从招标端中打开
        /// <summary>
        /// 打开工程选择
        /// </summary>
        private XmProject_Data OpenDefaultGC()
        {
            try
            {
                // With no records there is nothing to build, so null is returned without a
                // message.
                if (m_lstGcPropertyZb.Count == 0) return null;

                foreach (var item in m_lstGcPropertyZb)
                {
                    // Only category 3 records are checked. The first record with an empty
                    // specialty, unit code or unit name stops the whole load with a message.
                    if (item.ZaoJiaProperty.Lb == 3)
                    {
                        if (item.SpecialtyCategory == "")
                        {
                            MessageBox.Show("该工程未设置专业类别，该文件加载不进来。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return null;
                        }

                        if (item.UnitProjectCode == "")
                        {
                            MessageBox.Show("该工程未设置单位编号，该文件加载不进来。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return null;
                        }

                        if (item.UnitProjectName == "")
                        {
                            MessageBox.Show("该工程未设置单位工程名称，该文件加载不进来。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return null;
                        }
                    }
                }

                //单位工程数量
                var lstDw = (from ch in m_lstGcPropertyZb
                             where ch.ZaoJiaProperty.Lb == 3
                             select ch.UnitProjectCode).Distinct().ToList();
                // Distinct unit codes are compared with the number of category 3 records. For
                // example, codes "01", "01", "02" give 2 distinct codes against 3 records, so the
                // file is rejected.
                if (lstDw.Count != (from ch in m_lstGcPropertyZb where ch.ZaoJiaProperty.Lb == 3 select ch).Count())
                {
                    MessageBox.Show("文件中存在专业类别相同，单位工程编号相同的单项工程，该标段文件存在问题，不能加载。", "错误", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return null;
                }


                // lxxg is passed to the ClsZhaoTouBiaoSLXML constructor below. It becomes false
                // when the first record's source path ends in .lwg, .lmdb or .dwg_ss, compared
                // without regard to case.
                bool lxxg = true;
                var miema = Path.GetExtension(m_lstGcPropertyZb[0].FilePath);
                if (miema != null && ((miema.ToLower() == @".lwg" || miema.ToLower() == @".lmdb") || miema.ToLower() == @".dwg_ss")) lxxg = false;
                //先加载第一个
                String filepath = DirHelper.DataDir + @"\dwgc.DWGC";
                XmProject_Data xmProject_Data = new XmProject_Data(true);
                ConvertDataDb.GcDatas.GcOpenSaveInterface gcopensaveinterface = new ConvertDataDb.GcDatas.GcOpenSaveInterface();

                var filename2 = filepath;
                // The template project is read from the data folder, so each load starts from the
                // same base project rather than from the bidding file.
                if (!GcOpenSave.DeserializeXmProject(filename2, ref xmProject_Data, true, true))
                {
                    // 提示文件打开出错
                    return null;
                }
                // Entry 2 of the template list is read in full before the list is changed; a
                // failed read returns null with no message.
                if (!GcOpenSave.DeserializeDWGC(xmProject_Data.gGcList[2], false, false, true))
                {
                    // 提示文件打开出错
                    return null;
                }
                // Clearing the path keeps the built project from pointing at the template file on
                // disk.
                xmProject_Data.m_path = "";

                // Removing every category 3 entry leaves room for the new sub-projects that the
                // loop below appends.
                if (xmProject_Data.gGcList.Any(f => f.Lb == 3))
                    xmProject_Data.gGcList.RemoveAll(f => f.Lb == 3);

                XmlDocument doc = new XmlDocument();

                // Both readers use the temporary (converted) path of the first record only. Every
                // record was built from that same file, so its XML serves the whole loop.
                ExpXmlReader xmlReader = new ExpXmlReader(m_lstGcPropertyZb[0].FileTempPath);
                // 工程量指标块
                List<ExpXmlNode> nodesList = xmlReader.ReadNodes("CT_A51");
                XmlDocument xmlDoc = new XmlDocument();
                //打开选择的木块
                xmlDoc.Load(m_lstGcPropertyZb[0].FileTempPath);

                //标段专业
                ZaoJia_Property ZaoJiaGcPropertyVendor = xmProject_Data.gGcList[0];
                // This default is replaced below by the cb node's zxbzlx attribute when that
                // attribute exists.
                string zxbzlx = ((int)EnumJSFF.JSZHCBFSJ).GetHashCode().ToString();

                #region 获取招标端指标

                // 取指标信息=============================begin=================
                ExpXmlNode unitNode = nodesList.FirstOrDefault(h => h.NodeName == "cb");

                // These lookups are for the cb_gcdl and cb_dwgk blocks, whose attributes hold
                // values such as czgz.
                var cb_gcdl = xmlReader.SelectSingleNode(".//CT_A51_cb_gcdl");
                var cb_dwgk = xmlReader.SelectSingleNode(".//CT_A51_cb_dwgk");
                if (unitNode != null)
                {
                    //编号信息
                    ZaoJiaGcPropertyVendor.SetValue(ResDll.lang_编号信息, ResDll.lang_单位工程编码, unitNode.NodeValue["bh"]);
                    //工程名称
                    ZaoJiaGcPropertyVendor.SetValue(ResDll.lang_编号信息, ResDll.lang_单位工程名称, unitNode.NodeValue["mc"]);
                   
                    if (cb_gcdl != null)
                    {
                        // Entry 0 takes the unit code and name from the cb node, and its Zzj from
                        // the cb_gcdl node's czgz attribute.
                        ZaoJiaGcPropertyVendor.Zzj = cb_gcdl.NodeValue["czgz"].StringToDecimal();
                    }

                    if (unitNode.NodeValue.Keys.Contains("zxbzlx")){
                        zxbzlx = unitNode.NodeValue["zxbzlx"];
                    }
                    else
                    {
                        //默认为招标封面且计算套价
                         zxbzlx = ((int)EnumJSFF.JSZHCBFSJ).GetHashCode().ToString();
                    }
                }

                // One converter instance is reused for every sub-project; its target project,
                // sequence number and specialty are reset on each pass.
                ClsZhaoTouBiaoSLXML clsZhaoTouBiaoSLXML = new ClsZhaoTouBiaoSLXML(lxxg,false,true);

                #endregion 取指标信息==========================end==========

                //子标段数量
                int i = 0; int j = 0;

                foreach (var item in m_lstGcPropertyZb)
                {
                    // Only the first pass fills entry 1 (code, name, Zzj and Zlje), so later
                    // records never overwrite it.
                    if (j == 0)
                    {                     
                        //添加单项工程数据
                        xmProject_Data.gGcList[1].SetValue(ResDll.lang_编号信息, ResDll.lang_单项工程编码, item.UnitProjectCode);
                        xmProject_Data.gGcList[1].SetValue(ResDll.lang_编号信息, ResDll.lang_单项工程名称, item.UnitProjectName);

                        xmProject_Data.gGcList[1].Zzj = cb_gcdl.NodeValue["czgz"].StringToDecimal();
                        xmProject_Data.gGcList[1].Zlje = item.ZaoJiaProperty.Zlje;
                    }

                    j++;
                    if (item.ZaoJiaProperty.Lb == 3)
                    {
                        // i counts only category 3 records and starts at 1, so the first
                        // sub-project gets sequence "1".
                        i++;
                        string filepath1 = DirHelper.DataDir + @"\dwgc.DWGC";
                        XmProject_Data xmProject_Dat = null;

                        // A separate template copy is read for each sub-project so that each one
                        // starts from clean data and shares no objects with the others.
                        if (!GcOpenSave.DeserializeXmProject(filepath1, ref xmProject_Dat, true, true))
                        {
                            // 提示文件打开出错
                            return null;
                        }
                        if (!GcOpenSave.DeserializeDWGC(xmProject_Dat.gGcList[2], false, false, true))
                        {
                            // 提示文件打开出错
                            return null;
                        }
                        //创建工程工程属性文件为新文件格式
                        xmProject_Dat.m_fileinfo.CreateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);

                        // A new GUID keeps each sub-project taken from the same template distinct
                        // from the others.
                        xmProject_Dat.gGcList[2].GcGuid = Guid.NewGuid().ToString();

                        var gcProperty = xmProject_Dat.gGcList[2];

                        //添加子标段数据
                        xmProject_Data.gGcList.Add(gcProperty);

                        //载入数据
                        clsZhaoTouBiaoSLXML.XmProjectData = xmProject_Data;
                        // The 1-based sequence number and the record's specialty tell the
                        // converter which sub-project it is filling.
                        clsZhaoTouBiaoSLXML.m_StrDWGCXH = i.ToString();
                        clsZhaoTouBiaoSLXML.StrZY = item.SpecialtyCategory;

                        //设置总价
                        XmlNode subNode = xmlDoc.SelectSingleNode(".//CT_A51_cb_gcdl");
                        if (subNode != null)
                        {
                            // The sub-project total comes from the jt attribute of the first
                            // CT_A51_cb_gcdl element; when that element is missing, the template's
                            // value stays.
                            gcProperty.Zzj = subNode.Attributes.GetNamedItem("jt").Value.StringToDecimal();                           
                        }

                        subNode = xmlDoc.SelectSingleNode(".//srk");
                        // The srk sum is the same document-wide total that ImportFromFile
                        // computed. It is copied to entries 0 and 1 so that all three levels show
                        // the same amount.
                        XmlNodeList xmlNodeList = xmlDoc.DocumentElement.SelectNodes(".//srk");
                        if (subNode != null)
                        {
                            //压缩格式中是"jt"；解压格式中是"yhje"；此处启用压缩格式中的字段
                            gcProperty.Zlje = xmlNodeList.Cast<XmlNode>().Sum(n => n.Attributes.GetNamedItem("jt").Value.StringToDecimal());
                            xmProject_Data.gGcList[0].Zlje = gcProperty.Zlje;
                            xmProject_Data.gGcList[1].Zlje = gcProperty.Zlje;
                        }

                        // When RecZB fails, the sub-project just added is removed before returning
                        // null, so no half-filled sub-project is left in the list.
                        if (!clsZhaoTouBiaoSLXML.RecZB(xmlDoc, 1, gcProperty))
                        {
                            //删除添加的子单项工程
                            xmProject_Data.gGcList.Remove(gcProperty);
                            // 提示招标文件格式不正确
                            return null;
                        }
                        GcDataInitialFile.GcDtInitial(gcProperty, true);

                        // Each sub-project's data is saved right after it is filled. Its in-memory
                        // data is then released, so only one sub-project's data is held at a time.
                        if (!BeldeDor.Win.ZaoJia.GcDatas.GcOpenSave.SerializeDWGC(xmProject_Data, gcProperty, null, false, false))
                            return null;

                        if (gcProperty.dwgc_data != null)
                        {
                            gcProperty.dwgc_data.Dispose();
                            gcProperty.dwgc_data = null;
                        }
                    }
                }
                // The returned project holds entries 0 and 1 plus one new sub-project per category
                // 3 record, in record order.
                clsZhaoTouBiaoSLXML = null;
                return xmProject_Data;
            }
            catch (Exception ex)
            {
                // 提示
                MessageBox.Show("招标文件格式错误，" + ex.Message + "。", "错误", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                // Returning null instead of rethrowing means ImportFromFile also returns null for
                // errors that happen here.
                return null;
            }
        }
       
       /// <summary>
       /// 深拷贝
       /// </summary>
       /// <param name="oSource"></param>
       /// <param name="newSource"></param>
       public void DeepCopyObject<T,T1>(T oSource, T1 newSource)
        {
            // Only writable public properties declared on T itself are copied; inherited ones are
            // skipped. A source property is matched to a T1 property by name alone.
            PropertyInfo[] propertyinfos1 = typeof(T).GetProperties();
            PropertyInfo[] propertyinfos2 = typeof(T1).GetProperties();
          foreach (var propertyInfo in propertyinfos1.Where(c=>c.DeclaringType==typeof(T)))
            {
                if (!propertyInfo.CanWrite)
                    continue;
                var newpropInfo = propertyinfos2.FirstOrDefault(h => h.Name == propertyInfo.Name);
                // A null source value or a missing property of the same name leaves the target
                // property unchanged.
                if (propertyInfo.GetValue(oSource, null) == null || newpropInfo == null)
                    continue;
                var value = propertyInfo.GetValue(oSource, null);
                // Each value goes through a string. A byte[] becomes Base64, and a Color becomes
                // "A,R,G,B"; for example, opaque red gives "255,255,0,0". Every other value uses
                // ToString. SetValue then parses the string back using the target property's type.
                SetValue<T1>(newSource, newpropInfo, value is byte[] ? Convert.ToBase64String((byte[])value) : value is Color ? string.Format("{0},{1},{2},{3}", ((Color)value).A, ((Color)value).R, ((Color)value).G, ((Color)value).B) : value.ToString()); 
            }
        }

        public void SetValue<T>(T entity, PropertyInfo pi, string Value)
        {
            String str = pi.PropertyType.ToString();

            // The switch uses the full type name. Any type not listed, including nullable types
            // (whose names differ), falls through without setting anything. The Convert calls use
            // the current culture.
            switch (str)
            {
                case "System.String":
                    pi.SetValue(entity, Convert.ToString(Value), null);
                    break;
                case "System.DateTime":
                    pi.SetValue(entity, Convert.ToDateTime(Value), null);
                    break;
                case "System.Int16":
                    pi.SetValue(entity, Convert.ToInt16(Value), null);
                    break;
                case "System.Int32":
                    pi.SetValue(entity, Convert.ToInt32(Value), null);
                    break;
                case "System.Int64":
                    pi.SetValue(entity, Convert.ToInt64(Value), null);
                    break;
                case "System.UInt64":
                    pi.SetValue(entity, Convert.ToUInt64(Value), null);
                    break;
                case "System.Byte[]":
                    pi.SetValue(entity, Convert.FromBase64String(Value), null);
                    break;
                case "System.Decimal":
                    pi.SetValue(entity, Convert.ToDecimal(Value), null);
                    break;
                case "System.Double":
                    pi.SetValue(entity, Convert.ToDouble(Value), null);
                    break;
                case "System.Boolean":
                    pi.SetValue(entity, Convert.ToBoolean(Value), null);
                    break;
                case "System.Drawing.Color":
                    {

                        String[] c = Value.Split(',');
                        // A string with four comma-separated parts is read as A, R, G, B bytes;
                        // any other text is treated as a known color name.
                        if (c.Count() == 4)
                        {
                            pi.SetValue(entity, Color.FromArgb(Convert.ToByte(c[0]), Convert.ToByte(c[1]), Convert.ToByte(c[2]), Convert.ToByte(c[3])), null);
                        }
                        else
                        {
                            pi.SetValue(entity, Color.FromName(Value == null  ? "" : Value), null);
                        }
                        break;
                    }
                // "True" maps to Visible and "False" maps to Hidden; any other text, including the
                // empty string, gives Consumed.
                case "C1.Win.C1Input.Visibility":
                    if (Value=="True")
                    {
                        pi.SetValue(entity, Visibility.Visible, null);
                    }
                    else if (Value == "False")
                    {
                        pi.SetValue(entity, Visibility.Hidden, null);
                    }
                    else
                    {
                        pi.SetValue(entity, Visibility.Consumed, null);
                    }
                    
                    break;
                case "System.Single":
                    pi.SetValue(entity, Convert.ToSingle(Value), null);
                    break;
                case "System.Drawing.FontStyle":
                    // The value is parsed without regard to case, so a comma-separated value such
                    // as "Bold, Italic" yields the combined flags.
                    pi.SetValue(entity, Enum.Parse(typeof(FontStyle), Value, true), null);
                    break;
            }
        }
        #endregion
    }
}
