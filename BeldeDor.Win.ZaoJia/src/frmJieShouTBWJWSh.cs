/*
 * Turns a bid-section file into an in-memory project. OpenProject turns the chosen file into an
 * XML path, checks it, and fills the shared lsZhaojia list with one entry per ZzrInfo node (Lb 2)
 * and per PartInfo node (Lb 3). BuildProjectData then checks that list, loads a template project
 * and fills it in. Lb 2 entries fill or clone the template's second unit entry, while each Lb 3
 * entry gets a fresh unit from a separately loaded template, which is imported from its PartInfo
 * XML and serialized. OpenProject must run first because BuildProjectData reads only the list it
 * leaves behind. DeepCopyObject and SetValue are a separate reflection pair that copy properties
 * through a string form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using ActiproSoftware.Windows.Extensions;
using BeldeDor.Win.ZaoJia.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia
{
    public class frmJieShouTBWJWSh
    {
        /// <summary>
        /// Shared state between the two main methods: OpenProject clears and refills it, and
        /// BuildProjectData reads it. Its first element also carries the project name.
        /// </summary>
        private List<ZaoJia_Property_Xz> lsZhaojia = new List<ZaoJia_Property_Xz>();
        public string m_strFilePath = string.Empty;

        public frmJieShouTBWJWSh()
        {
        }

        /// <summary>
        /// 接收标段XML文件，主要使用在emis甲方进入GBS
        /// </summary>
        public BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data OpenProject(string fliepath)
        {
            try
            {
                // Clearing first keeps entries from an earlier file out of this import, since the
                // list lives as long as the object.
                lsZhaojia.Clear();
                string prokey = string.Empty;
                string tpath = string.Empty;
                string opath = string.Empty;

                // tpath keeps the path as selected, while opath becomes the XML file that is
                // actually parsed; both start equal for a plain XML input.
                tpath = fliepath;
                opath = tpath;

                string hz = System.IO.Path.GetExtension(fliepath);
                // The extension test ignores case, so ".ZFB" and ".zfb" both take the conversion
                // path; an empty string returned from the conversion means failure and ends the
                // import with null.
                if (hz != null && (hz.ToLower() == ".zfb" || hz.ToLower() == ".kzj" || hz.ToLower() == ".sbj"))
                {
                    tpath = fliepath;
                    opath = ClsZhaoTouBiaoXML.GetNewKZJFile2014(tpath);
                    if (opath == "")
                        return null;
                }

                // Files that carry project info are first run through the extraction step, and
                // opath is replaced with its result before the type check.
                if (ClsZhaoTouBiaoXML.CheckHasXMInfo(opath))
                {
                    opath = ClsZhaoTouBiaoXML.GetZBFromXML2014(opath, false);
                }

                // A file that fails the type check is rejected with one of two prompts, chosen by
                // whether the software version flag equals 1; either way the caller gets null.
                if (!ClsZhaoTouBiaoXML.IsJJBFile2014(opath))
                {
                    if (BeldeDor.Win.ZaoJiaDb.Models.GlobalZaoJia.gSet.Version.IntSoft == 1)
                    {
                        MessageBox.Show("请导入招标文件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return null;
                    }
                    else
                    {
                        MessageBox.Show("请导入暂定价文件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return null;
                    }
                }
                //读取project.xml文件
                XmlDocument xml1 = new XmlDocument();
                xml1.XmlResolver = null;
                // Loaded only so the ZzrInfo branch below can total the Project nodes' zhzjj
                // attributes from the raw document.
                xml1.Load(opath);


                ExpXmlReader rd = new ExpXmlReader(opath);
                var gbInfos = rd.ReadNodes("ge");

                // If there is no ProjectInfo node, neither the name nor the projectpropertycode
                // check applies, and prokey stays empty.
                var xmInfo = gbInfos.FirstOrDefault(h => h.NodeName == "ProjectInfo");
                if (xmInfo != null)
                {
                    prokey = xmInfo.NodeValue["projectname"];
                    // A ProjectInfo node without projectpropertycode is rejected with the same
                    // version-dependent prompt as a file that fails the type check.
                    if (!xmInfo.NodeValue.Keys.Contains("projectpropertycode"))
                    {
                        if (BeldeDor.Win.ZaoJiaDb.Models.GlobalZaoJia.gSet.Version.IntSoft == 1)
                        {
                            MessageBox.Show("请导入招标文件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return null;
                        }
                        else
                        {
                            MessageBox.Show("请导入暂定价文件！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return null;
                        }
                    }
                }

                // The filtered list keeps document order, so entries in lsZhaojia follow the order
                // of ZzrInfo and PartInfo nodes in the file.
                foreach (var item in gbInfos.Where(h => h.NodeName == "ZzrInfo" || h.NodeName == "PartInfo").ToList())
                {
                    if (item.NodeName == "ZzrInfo")
                    {
                        // Passing tpath then opath means FilePath gets the path as selected and
                        // FileTempPath gets the parsed XML path, which BuildProjectData later
                        // reopens.
                        var zjObj = CreateZaoJiaItem(item.NodeValue["buildingcode"], item.NodeValue["buildingname"], "", tpath, opath, 2);
                        zjObj.ZaoJiaProperty.Zzj = item.NodeValue["zhzjj"].StringToDecimal();
                        zjObj.ZaoJiaProperty.Zgj = item.NodeValue["zgcbj"].StringToDecimal();
                        // Zlje is the sum of zhzjj over every root-level ge element of type
                        // Project, e.g. two such nodes with "100" and "250.5" give 350.5. Each
                        // ZzrInfo entry gets the same full-file total.
                        decimal zlje = 0;
                        XmlNodeList xnl = xml1.DocumentElement.SelectNodes("ge[@type='Project']");
                        foreach (XmlNode xn in xnl)
                        {
                            zlje += xn.Attributes["zhzjj"].Value.StringToDecimal();
                        }
                        zjObj.ZaoJiaProperty.Zlje = zlje;
                        lsZhaojia.Add(zjObj);
                    }
                    if (item.NodeName == "PartInfo")
                    {

                        // PartInfo entries also pass zybhh, which CreateZaoJiaItem turns into the
                        // specialty name for type 3 items.
                        var dwObj = CreateZaoJiaItem(item.NodeValue["partcode"], item.NodeValue["partname"], item.NodeValue["zybhh"], tpath, opath, 3);
                        lsZhaojia.Add(dwObj);
                    }
                }

                // Only the first entry takes the project name; the rest keep their own unit names
                // as ProjectName.
                if (lsZhaojia.Any())
                {
                    lsZhaojia[0].ProjectName = prokey;
                }
                //获取工程的名称和存放位置
                return BuildProjectData();
            }
            catch (Exception ex)
            {
                // Unlike BuildProjectData, this method shows the message and then rethrows, so the
                // caller still sees the exception.
                MessageBox.Show("选择标段出错，错误为:" + ex.Message + "请检查当前压缩文件是否为示例软件支持的压缩文件", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                throw;
            }
        }

        /// <summary>
        /// Builds one list entry with a new GUID. Only cnv_svc 3 sets ZyMark and looks up a
        /// specialty name from zy, so other types keep SpecialtyCategory empty. cnv_svc is also
        /// stored as Lb, which both main methods use to tell the kinds apart.
        /// </summary>
        private ZaoJia_Property_Xz CreateZaoJiaItem(string prcode, string prname, string zy, string oPath, string tPath, int cnv_svc)
        {
            var obj = new ZaoJia_Property_Xz();
            obj.StrGcGuid = Guid.NewGuid().ToString();
            obj.UnitProjectCode = prcode;
            obj.UnitProjectName = prname;
            obj.ProjectName = prname;
            obj.FilePath = oPath;
            obj.FileTempPath = tPath;


            obj.SpecialtyCategory = "";
            if (cnv_svc == 3)
            {
                obj.ZyMark = zy;
                // If the lookup yields an empty name, BuildProjectData later rejects this entry.
                var zyname = BeldeDor.Win.ZaoJia.GcDatas.GcDataInitial.GetZYLBById(zy.StringToInt());
                obj.SpecialtyCategory = zyname;
            }
            var zp = new BeldeDor.Win.ZaoJiaDb.Models.ZaoJia_Property();
            zp.Lb = cnv_svc;
            obj.ZaoJiaProperty = zp;
            return obj;
        }
        private BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data BuildProjectData()
        {
            try
            {
                // An empty list gives null with no message, e.g. when the file had no ZzrInfo or
                // PartInfo nodes.
                if (!lsZhaojia.Any())
                    return null;
                // Every Lb 3 entry must have a specialty, a unit code and a unit name; the first
                // one missing any of these stops the whole import with its own prompt.
                foreach (ZaoJia_Property_Xz z in lsZhaojia)
                {
                    if (z.ZaoJiaProperty.Lb == 3)
                    {
                        if (z.SpecialtyCategory == "")
                        {
                            MessageBox.Show("改单位工程的专业的类别为空，请选择专业并写入专业编码。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return null;
                        }
                        if (z.UnitProjectCode == "")
                        {
                            MessageBox.Show("改单位工程的单位工程编号为空，请选择单位工程并写入单工程编码。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return null;
                        }
                        if (z.UnitProjectName == "")
                        {
                            MessageBox.Show("改单位工程的名称为空，请选择单位工程并写入单工程名称。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return null;
                        }
                    }
                }


                // Duplicate unit codes are found by comparing the distinct count with the total
                // count, e.g. codes 01, 02, 01 give 2 against 3, so the import is refused.
                var dwlist = lsZhaojia.Where(h => h.ZaoJiaProperty.Lb == 3).Select(h => h.UnitProjectCode).Distinct().ToList();
                if (dwlist.Count != lsZhaojia.Count(h => h.ZaoJiaProperty.Lb == 3))
                {
                    MessageBox.Show("导入的文件中存在两个相同的单位工程编号，无法导入。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return null;
                    //招标文件存在相同的单位工程无法进行使用。
                }
                //打开模板文件。
                string hz = System.IO.Path.GetExtension(lsZhaojia[0].FilePath);
                // The template is loaded from the data directory, and its third unit entry is
                // deserialized too before the project is filled.
                var filePath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + @"project\projectMb.zdb";
                
                var projectObj = new XmProject_Data(true);
                var IData = new BeldeDor.Win.ConvertDataDb.GcDatas.GcOpenSaveInterface();
                if (!BeldeDor.Win.ZaoJia.GcDatas.GcOpenSave.DeserializeXmProject(filePath, ref projectObj, true, true, null))
                {
                    return null;
                }
                if (!BeldeDor.Win.ZaoJia.GcDatas.GcOpenSave.DeserializeDWGC(projectObj.gGcList[2], false, false, true))
                {
                    return null;
                }
                // Clearing m_path leaves the built project without a file location.
                projectObj.m_path = "";

                // Template units of type 3 are dropped so that only units built from this file's
                // PartInfo nodes end up in the list.
                if (projectObj.gGcList.Any(h => h.Lb == 3))
                {
                    projectObj.gGcList.RemoveAll(h => h.Lb == 3);
                }


                var xmld3 = new XmlDocument();
                xmld3.XmlResolver = null;
                //循环标段,先取xml
                ExpXmlReader reader = new ExpXmlReader(lsZhaojia[0].FileTempPath);
                var nodeList = reader.ReadNodes("ge");
                XmlDocument xdoc = new XmlDocument();
                xdoc.XmlResolver = null;
                xdoc.Load(lsZhaojia[0].FileTempPath);


                // The first unit entry holds the project-level name, code and totals.
                var bProperty = projectObj.gGcList[0];
                string projectproperty = "709";
                var sNode = nodeList.FirstOrDefault(h => h.NodeName == "ProjectInfo");
                var innode = reader.SelectSingleNode(@"ge[@type='ExpDwgcInfo']");
                var outnode = reader.SelectSingleNode(@"ge[@type='ExpDwgcInfo']");
                // zlj totals zhzjj over all Project nodes the same way OpenProject does for
                // ZzrInfo entries.
                decimal zlj = default(decimal);
                if (sNode != null)
                {
                    bProperty.SetValue("Property", "ProjectName", sNode.NodeValue["projectname"]);
                    bProperty.SetValue("Property", "ProjectCode", sNode.NodeValue["projectcode"]);

                    if (innode != null)
                    {

                        bProperty.Zzj = innode.NodeValue["zhzjj"].StringToDecimal();
                        bProperty.Zgj = innode.NodeValue["zgcbj"].StringToDecimal();
                        XmlNodeList xnl = xdoc.DocumentElement.SelectNodes("ge[@type='Project']");
                        foreach (XmlNode xn in xnl)
                        {
                            zlj += xn.Attributes["zhzjj"].Value.StringToDecimal();
                        }
                        bProperty.Zlje = zlj;
                    }
                    else if (outnode != null)
                    {

                        bProperty.Zzj = outnode.NodeValue["zhzjj"].StringToDecimal();
                        bProperty.Zgj = outnode.NodeValue["zgcbj"].StringToDecimal();
                        XmlNodeList xnl = xdoc.DocumentElement.SelectNodes("ge[@type='Project']");
                        foreach (XmlNode xn in xnl)
                        {
                            zlj += xn.Attributes["zhzjj"].Value.StringToDecimal();
                        }
                        bProperty.Zlje = zlj;                    
                    }
                    // The property code comes from ProjectInfo when present, otherwise from the
                    // hash code of EnumJSFF.QingDan; "709" is kept only when there is no
                    // ProjectInfo node.
                    if(sNode.NodeValue.Keys.Contains("projectpropertycode"))
                    {
                        projectproperty = sNode.NodeValue["projectpropertycode"];
                    }
                    else
                    {
                        projectproperty=BeldeDor.Win.ZaoJiaDb.Models.EnumJSFF.QingDan.GetHashCode().ToString();
                    }

                }
                outnode = reader.SelectSingleNode(@"ge[@type='ExpDwgcInfo']");
                //单位工程
                ClsZhaoTouBiaoXML clsZB = new ClsZhaoTouBiaoXML(true,false,true);
                int dwcount = 0;
                int zycount = 0;
                foreach (var zj in lsZhaojia)
                {
                    if (zj.ZaoJiaProperty.Lb == 3)
                    {
                        // dwcount counts only Lb 3 entries, so the serial handed to the importer
                        // is 1-based within those, e.g. "1", "2" for two parts.
                        dwcount++;
                        string projectPath = string.Empty;
                        // Each part loads its own template copy, so every imported unit starts
                        // from the same blank state and none shares data with another.
                        projectPath = BeldeDor.WPF.ZaoJia.Common.Helpers.DirHelper.DataDir + @"project\projectMb.zdb";
                        BeldeDor.Win.ZaoJiaDb.Models.XmProject_Data dwProjectData  = null;
                        if (!BeldeDor.Win.ZaoJia.GcDatas.GcOpenSave.DeserializeXmProject(projectPath, ref  dwProjectData, true, true, null))
                        {
                            return null;
                        }
                        if (!BeldeDor.Win.ZaoJia.GcDatas.GcOpenSave.DeserializeDWGC(dwProjectData.gGcList[2], false, false, true))
                        {
                            return null;
                        }
                        dwProjectData.m_fileinfo.CreateTime = System.DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        // A new GUID keeps units cloned from the same template from clashing in
                        // the project list.
                        dwProjectData.gGcList[2].GcGuid = System.Guid.NewGuid().ToString();

                        var zy = dwProjectData.gGcList[2];
                        // The unit is added before import so the importer and serializer see it in
                        // projectObj; the failure paths below take it out again.
                        projectObj.gGcList.Add(zy);

                        clsZB.XmProjectData = projectObj;
                        clsZB.UnitProjectSerial = dwcount.ToString();
                        clsZB.StrZY = zj.SpecialtyCategory;

                        // Finds the PartInfo fragment whose partcode matches this entry's unit
                        // code; no match means the file lacks this unit, and the import stops.
                        var strProps = reader.ReadXmlstr("PartInfo", "partcode", zj.UnitProjectCode);
                        if (string.IsNullOrEmpty(strProps))
                        {
                            MessageBox.Show("当前的压缩文件不包含编号为" + zj.UnitProjectCode + "的信息。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            projectObj.gGcList.Remove(zy);
                            return null;
                        }
                        xmld3.LoadXml(strProps);

                        var xmlntype = xmld3.SelectSingleNode("PartInfo");
                        var xmlntype1 = xmlntype.SelectSingleNode("ge[@type='WLDSet']");
                        // Zzj is set from the WLDSet row whose field_zxbsm is 12, if such a row
                        // exists; otherwise it keeps the template's value.
                        var xmlntype2 = xmlntype1.SelectSingleNode("row[@field_zxbsm='12']");
                        if (xmlntype2 != null)
                        {
                            zy.Zzj = xmlntype2.Attributes.GetNamedItem("zhzjj").Value.StringToDecimal();
                        }


                        if (!clsZB.RecZB(xmlntype, 1, zy))
                        {
                            projectObj.gGcList.Remove(zy);
                            return null;
                        }
                        // The unit is initialized and written out before its data object is
                        // released, so serialization must come first.
                        BeldeDor.Win.ConvertDataDb.GcDatas.GcDataInitialFile.GcDtInitial(zy, true);
                        if (!BeldeDor.Win.ZaoJia.GcDatas.GcOpenSave.SerializeDWGC(projectObj, zy, null, false, false))
                        {
                            return null;
                        }
                        if (zy.dwgc_data != null)
                        {
                            // Disposing and clearing dwgc_data frees each unit's data after it is
                            // saved, so memory does not grow with the number of parts.
                            zy.dwgc_data.Dispose();
                            zy.dwgc_data = null;
                        }
                        xmlntype = null;
                    }
                    else
                    {

                        // The first Lb 2 entry fills the template's second unit entry in place;
                        // each later one is appended as a clone of it with a new GUID and its own
                        // code, name and totals.
                        if (zycount == 0)
                        {
                            projectObj.gGcList[1].SetValue("ZhiCheng", "dwgcbh", zj.UnitProjectCode);
                            projectObj.gGcList[1].SetValue("ZhiCheng", "Dwgcmc", zj.UnitProjectName);
                            projectObj.gGcList[1].Zzj = zj.ZaoJiaProperty.Zzj;
                            projectObj.gGcList[1].Zgj = zj.ZaoJiaProperty.Zgj;
                            projectObj.gGcList[1].Zlje = zj.ZaoJiaProperty.Zlje;
                        }
                        else
                        {
                            var newDwgc = projectObj.gGcList[1].Clone(false);
                            newDwgc.GcGuid = System.Guid.NewGuid().ToString();
                            newDwgc.SetValue("ZhiCheng", "dwgcbh", zj.UnitProjectCode);
                            newDwgc.SetValue("ZhiCheng", "Dwgcmc", zj.UnitProjectName);
                            newDwgc.Zzj = zj.ZaoJiaProperty.Zzj;
                            newDwgc.Zgj = zj.ZaoJiaProperty.Zgj;
                            newDwgc.Zlje = zj.ZaoJiaProperty.Zlje;
                            projectObj.gGcList.Add(newDwgc);
                        }
                        zycount++;

                    }
                }
                clsZB = null;
                return projectObj;
            }
            catch (Exception ex)
            {
                // Errors here are shown and turned into a null result instead of being thrown.
                MessageBox.Show("处理标段间发生错误，错误为:" + ex.Message + "。请检查所导入的文件格式。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return null;
            }
        }

        /// <summary>  
        /// 复制 Source Object 的属性值到 NewObject 对象  
        /// </summary>  
        /// <param name="oSource">源对象</param>  
        /// <param name="newSource">新对象</param>  
        public void DeepCopyObject<T, T1>(T oSource, T1 newSource)
        {
            // Copies only properties declared on T itself, not inherited ones, that are writable
            // on the source and non-null, into same-named properties of T1. Each value passes
            // through a string: byte arrays as Base64, colors as "A,R,G,B", everything else by
            // ToString.
            var v = typeof(T).GetProperties();
            var v1 = typeof(T1).GetProperties();
            foreach (var propertyInfo in v.Where(h => h.DeclaringType == typeof(T)))
            {
                if (!propertyInfo.CanWrite)
                {
                    continue;
                }
                var target1 = v1.FirstOrDefault(h => h.Name == propertyInfo.Name);

                if (propertyInfo.GetValue(oSource, null) == null || target1 == null)
                {
                    continue;
                }
                var srcValue = propertyInfo.GetValue(oSource, null);
                // The string form must match what SetValue parses, e.g. a Color with A 255, R 10,
                // G 20, B 30 becomes "255,10,20,30" and is rebuilt with FromArgb from those four
                // parts.
                SetValue<T1>(newSource, target1, srcValue is byte[] ? Convert.ToBase64String((byte[])srcValue) : srcValue is Color ? string.Format("{0},{1},{2},{3}", ((Color)srcValue).A, ((Color)srcValue).R, ((Color)srcValue).G, ((Color)srcValue).B) : srcValue.ToString());
            }
        }

        /// <summary>  
        /// 给对象的属性赋值  
        /// </summary>  
        /// <param name="entity">要赋值的对象</param>  
        /// <param name="pi">属性</param>  
        /// <param name="Value">赋的值</param>  
        public void SetValue<T>(T entity, System.Reflection.PropertyInfo pi, string Value)
        {
            // The target type is chosen by its full type name, so any type not listed falls to
            // default and the property is left unchanged.
            string type = pi.PropertyType.ToString();
            switch (type)
            {
                case "System.String":
                    {
                        pi.SetValue(entity, Convert.ToString(Value), null);
                    } break;
                case "System.DateTime":
                    {
                        pi.SetValue(entity, Convert.ToDateTime(Value), null);
                    } break;
                case "System.Int16":
                    {
                        pi.SetValue(entity, Convert.ToInt16(Value), null);
                    } break;
                case "System.Int32":
                    {
                        pi.SetValue(entity, Convert.ToInt32(Value), null);
                    } break;
                case "System.Int64":
                    {
                        pi.SetValue(entity, Convert.ToInt64(Value), null);
                    } break;
                case "System.UInt64":
                    {
                        pi.SetValue(entity, Convert.ToUInt64(Value), null);
                    } break;

                case "System.Byte[]":
                    {
                        pi.SetValue(entity, Convert.FromBase64String(Value), null);
                    } break;
                case "System.Decimal":
                    {
                        pi.SetValue(entity, Convert.ToDecimal(Value), null);
                    } break;
                case "System.Double":
                    {
                        pi.SetValue(entity, Convert.ToDouble(Value), null);
                    } break;
                case "System.Boolean":
                    {
                        pi.SetValue(entity, Convert.ToBoolean(Value), null);
                    } break;
                case "System.Drawing.Color":
                    {
                        // Exactly four comma-separated parts are read as A, R, G, B bytes; any
                        // other string is treated as a color name, e.g. "Red".
                        string[] colorvalue = Value.Split(',');
                        if (colorvalue.Count() == 4)
                            pi.SetValue(entity, Color.FromArgb(Convert.ToByte(colorvalue[0]), Convert.ToByte(colorvalue[1]), Convert.ToByte(colorvalue[2]), Convert.ToByte(colorvalue[3])), null);
                        else
                            pi.SetValue(entity, Color.FromName(Value ?? ""), null);
                    }; break;
                case "Inkey:Visibility":
                    {
                        // The two listed labels map to Show and Hide; any other text gives Auto.
                        if (Value == "强制显示")
                            pi.SetValue(entity, C1.Win.C1Input.Enums.Visibility.Show, null);
                        else if (Value == "强制隐藏")
                            pi.SetValue(entity, C1.Win.C1Input.Enums.Visibility.Hide, null);
                        else
                            pi.SetValue(entity, C1.Win.C1Input.Enums.Visibility.Auto, null);
                    };
                    break;
                case "System.Single":
                    {
                        pi.SetValue(entity, Convert.ToSingle(Value), null);
                    } break;
                case "System.Drawing.FontStyle":
                    {
                        // The enum name is parsed ignoring case, so "bold" and "Bold" both give
                        // FontStyle.Bold.
                        pi.SetValue(entity, Enum.Parse(typeof(FontStyle), Value, true), null);
                    } break;
                default:
                    break;
            }
        }
    }
}
