using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using System.Xml;


#if ZAOJIADB
namespace BeldeDor.Win.ZaoJiaDb.Models
#elif ZAOJIA
namespace BeldeDor.Win.ZaoJia.Models
#elif ZAOJIASJ
namespace BeldeDor.Win.ZaoJiaSJ.Models
#else
namespace BeldeDor.WPF.ZaoJia.Models
#endif
{
    /// <summary>
    /// 软件配置信息
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// 配置信息单实例
        /// </summary>
        private static Settings Softsettings;

        /// <summary>
        /// 单实例
        /// </summary>
        /// <returns>配置信息实例</returns>
        public static Settings getInstance()
        {
            // The instance is created on the first call and reused afterward. The private
            // constructor leaves this as the only way to get an instance.
            if (Softsettings == null)
            {
                Softsettings = new Settings();
            }
            return Softsettings;
        }

        /// <summary>
        /// 禁止供外界调用new()操作符，以禁止人为直接实例化settings类
        /// 要想获取本类的实例，只能通过getinstance()方法。
        /// </summary>
        private Settings()
        {
        }

        /// <summary>
        /// 加载所有配置文件数据
        /// </summary>
        public void ReadAllSettings()
        {
            //读取定额基础信息
            GetDEKDataInfo();
            //读取定额计价程序
            GetJJCXDataInfo();
            //读取定额计价专业费率
            GetDEDataFLInfo();
            //读取软件信息
            GetConfigUserDef();
            //读取界面信息
            GetUIInfo();
            //读取软件信息
            GetSoftInfo();

            //读取工程信息编码
            GetGCInfo();

            //读取版本信息
            GetVersionInfo();
            //读取项目文件保存路径信息
            GetSavePathInfo();
        }

        /// <summary>
        /// 读取工程信息编码
        /// </summary>
        private void GetGCInfo()
        {
            try
            {
                // Unlike the other files, this path is built from RootDir, not DataDir. Each child
                // of GcxxType needs the Bh, Mc and Description attributes.
                string configFile = Path.Combine(DirHelper.RootDir, @"Data\公用\Gcxx.xml");
                var xmlHelperMPS = new XmlHelper(configFile, false);

                GlobalZaoJia.gSet.GcxxBm = xmlHelperMPS.XElement("GcxxType").Elements()
                    .Select(xelement => new XtSet_Gcxx
                    {
                        Bh = xelement.Attribute("Bh").Value,
                        Mc = xelement.Attribute("Mc").Value,
                        Description = xelement.Attribute("Description").Value,
                    }).ToList();
                configFile = null;
                xmlHelperMPS = null;
            }
            catch (System.Exception xe)
            {
                // Every read failure is logged and shown, and then the process ends with exit code
                // 0.
                GlobalZaoJia.WriteLog("加载文件错误(工程信息编码)，原因：" + xe.Message);
                MessageBox.Show("加载文件错误(工程信息编码)，原因：" + xe.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                System.Environment.Exit(0);
            }

        }

        /// <summary>
        /// 设置项目文件保存路径信息
        /// </summary>
        private void GetSavePathInfo()
        {
            // This runs last in ReadAllSettings because it needs UserDef.Save from
            // GetConfigUserDef and Version from GetVersionInfo. An empty SavePath stays empty.
            // Only a non-empty path that no longer exists is replaced, by a default folder beside
            // the program's directory.
            if (!string.IsNullOrEmpty(GlobalZaoJia.gSet.UserDef.Save.SavePath))
            {
                if (!Directory.Exists(GlobalZaoJia.gSet.UserDef.Save.SavePath))
                {
                    var ParentFolder = string.Empty;
                    var dir = DirHelper.RootDir;
                    // Directory.GetParent on a path ending in a separator only drops that
                    // separator, so it is applied once here so that the next call yields the real
                    // parent. For example, "D:\Soft\Bin\" becomes "D:\Soft\Bin", whose parent
                    // "D:\Soft" receives "Northwind4.0工程文件".
                    if (DirHelper.RootDir.Right(1) == "\\")
                    {
                        dir = Directory.GetParent(DirHelper.RootDir).FullName;
                    }
                    var dirParent = Directory.GetParent(dir);
                    // A drive root has no parent, so in that case the folder is created directly
                    // in it.
                    ParentFolder = dirParent != null ? dirParent.FullName : dir;

                    var DefaultFolder = string.Empty;
                    // When Version is null, the generic folder name is used.
                    if (GlobalZaoJia.gSet.Version != null && GlobalZaoJia.gSet.Version.IntSoft == 1)
                    {
                        DefaultFolder = Path.Combine(ParentFolder, "清单大师" + DirHelper.Area + "工程文件");
                    }
                    else
                    {
                        DefaultFolder = Path.Combine(ParentFolder, "Northwind4.0工程文件");
                    }

                    // An existing folder is reused as it is.
                    if (!Directory.Exists(DefaultFolder))
                    {
                        Directory.CreateDirectory(DefaultFolder);
                    }
                    GlobalZaoJia.gSet.UserDef.Save.SavePath = DefaultFolder;
                }
            }

        }

        /// <summary>
        /// 读取定额基础信息
        /// </summary>
        private void GetDEKDataInfo()
        {
            try
            {
                string configFile = Path.Combine(DirHelper.DataDir, @"Config\DeData.xml");
                // Each list below reads the children of one named section and needs every listed
                // attribute. A missing attribute or an unparsable number or boolean throws and
                // ends the program. MbList, Gzlx and CsJsjc read one level deeper and take Jjff
                // from the grouping element's Markup attribute.
                var xmlHelperMPS = new XmlHelper(configFile, false);
                //读取定额列表数据 DeList
                GlobalZaoJia.gSet.DeData.DeList = xmlHelperMPS.XElement("DeList").Elements()
                .Select(xelementMX => new DeList
                {
                    DekId = xelementMX.Attribute("DekId").Value,
                    DekMc = xelementMX.Attribute("DekMc").Value,
                    Tzz = xelementMX.Attribute("Tzz").Value,
                    Zybj = xelementMX.Attribute("Zybj").Value,
                    Alias = xelementMX.Attribute("Alias").Value,
                    IsRemove = Convert.ToBoolean(xelementMX.Attribute("IsRemove").Value),
                    DeFilePath = xelementMX.Attribute("DeFilePath").Value,
                    Isxz = Convert.ToBoolean(xelementMX.Attribute("Isxz").Value)
                }).ToList();

                // The Isxz value read from the file is discarded and recomputed from whether the
                // quota file exists under DataDir\Dek. The attribute must still parse as a boolean
                // above, or the whole load fails. SaveConfigDeData writes the recomputed value
                // back.
                foreach (var item in GlobalZaoJia.gSet.DeData.DeList)
                {
                    var de_file = Path.Combine(DirHelper.DataDir, @"Dek\" + item.DeFilePath);
                    item.Isxz = File.Exists(de_file);
                }

                //读取集聚程序列表数据 JjcxBlList

                GlobalZaoJia.gSet.DeData.JjcxBlList = xmlHelperMPS.XElement("JjcxBl").Elements()
                .Select(xelementMX => new JjcxBl
                {
                    Bh = xelementMX.Attribute("Bh").Value,
                    Mc = xelementMX.Attribute("Mc").Value,
                    IsShow = Convert.ToBoolean(xelementMX.Attribute("IsShow").Value),
                    Bz = xelementMX.Attribute("Bz").Value
                }).ToList();

                //读取集聚程序列表数据 JjcxFydm

                GlobalZaoJia.gSet.DeData.JjcxFydmList = xmlHelperMPS.XElement("JjcxFydm").Elements()
                .Select(xelementMX => new JjcxFydm
                {
                    Bh = xelementMX.Attribute("Bh").Value,
                    Mc = xelementMX.Attribute("Mc").Value

                }).ToList();

                //读取专业列表 zylist

                GlobalZaoJia.gSet.DeData.ZyList = xmlHelperMPS.XElement("ZyList").Elements()
                .Select(xelementMX => new ZyList
                {
                    Name = xelementMX.Attribute("Name").Value,
                    Markup = xelementMX.Attribute("Markup").Value,
                    CodeGb08 = xelementMX.Attribute("GB08").Value,
                    CodeGb13 = xelementMX.Attribute("GB13").Value
                }).ToList();

                //读取模板列表 MbList

                GlobalZaoJia.gSet.DeData.MbList = xmlHelperMPS.XElement("MbList").Elements().Elements()
                .Select(xelementMX => new MubanList
                {
                    Jjff = xelementMX.Parent.Attribute("Markup").Value,
                    Mc = xelementMX.Attribute("Mc").Value,
                    File = xelementMX.Attribute("File").Value,
                    DekId = xelementMX.Attribute("DekId").Value,
                    DiquMark = xelementMX.Attribute("DiquMark").Value,
                    ZyMark = xelementMX.Attribute("ZyMark").Value
                }).ToList();

                //读取字典人材机列表数据（RcjLbMx）
                GlobalZaoJia.gSet.DeData.RcjMxList = xmlHelperMPS.XElement("RcjLbMx").Elements()
                .Select(xelementMX => new DicRcjLbMx
                {
                    RcjLbMx = int.Parse(xelementMX.Attribute("RcjLbMx").Value),
                    RcjLbMxMc = xelementMX.Attribute("RcjLbMxMc").Value,
                    RcjLb = int.Parse(xelementMX.Attribute("RcjLb").Value)
                }).ToList();

                //读取管制类型列表数据（Gzlx）
                GlobalZaoJia.gSet.DeData.LstGzlx = xmlHelperMPS.XElement("Gzlx").Elements().Elements()
                .Select(xelementMX => new Gzlx
                {
                    Jjff = xelementMX.Parent.Attribute("Markup").Value,
                    Mc = xelementMX.Attribute("Mc").Value
                }).ToList();
                //读取字典集聚程序列表数据（CsJsjc）

                GlobalZaoJia.gSet.DeData.listCsJsjc = xmlHelperMPS.XElement("CsJsjc").Elements().Elements()
                .Select(xelementMX => new CsJsjc
                {
                    Jjff = xelementMX.Parent.Attribute("Markup").Value,
                    Mc = xelementMX.Attribute("Mc").Value
                }).ToList();

                xmlHelperMPS = null;
            }
            catch (System.Exception xe)
            {
                GlobalZaoJia.WriteLog(xe.Message.ToString());
                MessageBox.Show("读取定额数据信息配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// 读取定额计价程序
        /// </summary>
        public void GetJJCXDataInfo()
        {
            try
            {
                string configFile = Path.Combine(DirHelper.DataDir, @"Config\DeData_Jjcx.xml");
                var xmlHelper = new XmlHelper(configFile, false);

                // Each root element carries a comma-separated Markup, and its children are copied
                // to every Jjff entry named there.
                foreach (XElement xElement in xmlHelper.xDocRoot.Elements())
                {
                    //1、2、3、4
                    var DictJjffList = GlobalZaoJia.gSet.DeData.JjffList;
                    //若要取“1、2、3、4”中的1则需要分割，但目前False
                    var lst_itemmarkup = xElement.Attribute("Markup").Value.Split(',').ToList();

                    foreach (string itemmarkup in lst_itemmarkup)
                    {
                        // Empty codes from trailing or doubled commas are skipped.
                        if (string.IsNullOrEmpty(itemmarkup)) { continue; }

                        // The list for this markup is replaced, not extended. The Select runs
                        // again for each markup, so each markup gets its own new Jjcx objects. If
                        // the same code appears under two root elements, the later element wins.
                        // First throws when no JjffList entry has this eJjff, and the catch below
                        // then ends the program.
                        DictJjffList.First(o => (int)o.eJjff == System.Convert.ToInt32(itemmarkup)).JjcxList
                        = xElement.Elements()
                        .Select(objectgclx => new Jjcx
                        {
                            Gclx = objectgclx.Attribute("Gclx").Value,
                            Qfid = System.Convert.ToInt32(objectgclx.Attribute("Qfid").Value),
                            Zyid = System.Convert.ToInt32(objectgclx.Attribute("Zyid").Value),
                            DyDekId = objectgclx.Attribute("DyDekId").Value,
                            Zmfw = objectgclx.Attribute("Zmfw").Value,
                            LstJjcxMx = objectgclx.Elements()
                            .Select(xelementmx => new JjcxMx
                            {
                                Xh = xelementmx.Attribute("Xh").Value,
                                Fybh = xelementmx.Attribute("Fybh").Value,
                                Fymc = xelementmx.Attribute("Fymc").Value,
                                Jsyj = xelementmx.Attribute("Jsyj").Value,
                                Jsgs = xelementmx.Attribute("Jsgs").Value,
                                Sjgs = xelementmx.Attribute("Sjgs").Value,
                                Fl = System.Convert.ToDecimal(xelementmx.Attribute("Fl").Value),
                                Bz = xelementmx.Attribute("Bz").Value,
                                Jsxh = xelementmx.Attribute("Jsxh").Value.StringToInt()
                            }).ToList()
                        }).ToList();


                        //计算章目范围
                        foreach (Jjcx jjcxitem in DictJjffList.First(o => (int)o.eJjff == System.Convert.ToInt32(itemmarkup)).JjcxList)
                        {
                            // Zmfw is a comma list of "chapter-range" entries. For example,
                            // "01-3~5,02-7" gives {Zjbh "01", Fw1 3, Fw2 5} and {Zjbh "02", Fw1 7,
                            // Fw2 7}. An entry without a '-' adds nothing. Anything after a second
                            // '-' or a second '~' is ignored.
                            string strZmfw = jjcxitem.Zmfw;
                            List<string> zmfwlst = strZmfw.Split(',').ToList();
                            foreach (string zmli in zmfwlst)
                            {
                                List<string> lstmk = zmli.Split('-').ToList();
                                if (lstmk.Count > 1)
                                {
                                    var zjbh = lstmk[0];
                                    var zmmk = lstmk[1];
                                    int StartZj = 0;
                                    int EndZj = 0;
                                    // With '~', the two sides are the start and end chapters.
                                    // Without it, the single number is used for both ends.
                                    if (zmmk.IndexOf("~", StringComparison.Ordinal) >= 0)
                                    {
                                        List<string> lstxh = zmmk.Split('~').ToList();
                                        StartZj = lstxh[0].StringToInt();
                                        EndZj = lstxh[1].StringToInt();
                                    }
                                    else
                                    {
                                        StartZj = zmmk.StringToInt();
                                        EndZj = StartZj;
                                    }
                                    var zmobj = new JjcxZmfw
                                    {
                                        Zjbh = zjbh,
                                        Fw1 = StartZj,
                                        Fw2 = EndZj
                                    };

                                    jjcxitem.LstJjcxZmfw.Add(zmobj);
                                }

                            }
                        }
                    }
                }
            }
            catch (System.Exception xe)
            {
                GlobalZaoJia.WriteLog(xe.Message.ToString());
                MessageBox.Show("读取定额计价程序配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// 读取定额费率信息
        /// </summary>
        public void GetDEDataFLInfo()
        {
            try
            {
                // 解析xml
                string configFile = Path.Combine(DirHelper.DataDir, @"Config\DeData_Fl.xml");
                var xmlHelper = new XmlHelper(configFile, false);
                //1、2、3、4
                var DictJjffList = GlobalZaoJia.gSet.DeData.JjffList;
                // Each root element applies to every code in its comma-separated Markup, so one
                // block can fill several Jjff entries.
                foreach (var xElement in xmlHelper.xDocRoot.Elements())
                {
                    //若要取“1、2、3、4”中的1则需要分割，但目前False
                    var lst_itemmarkup = xElement.Attribute("Markup").Value.Split(',').ToList();
                    foreach (string itemmarkup in lst_itemmarkup)
                    {
                        // Trailing or doubled commas in Markup yield empty codes, which are
                        // skipped. Each remaining code needs a JSFF child on this element; without
                        // one, the loop over its children throws and the program ends.
                        if (string.IsNullOrEmpty(itemmarkup)) { continue; }

                        #region Jsff基础信息（1、2、3）

                        //遍历基础信息节点
                        XElement JsffEleNode = xElement.Element("JSFF");

                        //JjcxFl费率无论是什么专业费率都用，类似于定额费率经常修改。
                        //GfFl费率暂时没有默认值，取专业子节点“通用”的值
                        //CsFl费率计价技术参数归属专业中，类似于定额定性中的工料机注释。
                        foreach (XElement jsffNode in JsffEleNode.Elements())
                        {
                            //遍历获取计算方法、计算规则
                            int JsffMarkUp = int.Parse(jsffNode.Attribute("Markup").Value);

                            #region 基础费率

                            // JjcxFl, GfFl and CsFl are each optional per JSFF entry, and an
                            // absent one leaves that list unchanged. First throws when either the
                            // markup code or the JSFF Markup has no matching entry.
                            XElement JjcxFlItemEleNode = jsffNode.Element("JjcxFl");
                            if (JjcxFlItemEleNode != null)
                            {
                                //1、根据JsffMarkUp查找JsffList 当前JSFF的JsffMarkUp——findItem
                                var DictJsffList = DictJjffList.First(o => (int)o.eJjff == int.Parse(itemmarkup)).JsffList;

                                DictJsffList.First(h => (int)h.eJsff == JsffMarkUp).JjcxFlList = JjcxFlItemEleNode.Elements()
                                    .Select(jjcxitem => new JjcxFl
                                    {
                                        Qfid = Int32.Parse(jjcxitem.Attribute("Qfid").Value),
                                        Gclx = jjcxitem.Attribute("Gclx").Value,
                                        Mc = jjcxitem.Attribute("Mc").Value,
                                        Lb = jjcxitem.Attribute("Lb").Value,
                                        Fl = Decimal.Parse(jjcxitem.Attribute("Fl").Value),
                                        Qfsm = jjcxitem.Attribute("Qfsm").Value,
                                        IsDuoFl = Boolean.Parse(jjcxitem.Attribute("IsDuoFl").Value),
                                        CkFl = jjcxitem.Attribute("CkFl").Value
                                    }).ToList();

                            }

                            #endregion

                            #region 管理费率

                            XElement GfFlItemEleNode = jsffNode.Element("GfFl");
                            if (GfFlItemEleNode != null)
                            {
                                //1、根据JsffMarkUp查找JsffList 当前JSFF的JsffMarkUp——findItem
                                var DictJsffList = DictJjffList.First(o => (int)o.eJjff == int.Parse(itemmarkup)).JsffList;

                                // GfFl becomes a dictionary keyed by each child's Name attribute.
                                // Two children with the same Name make ToDictionary throw, which
                                // ends the program.
                                DictJsffList.First(h => (int)h.eJsff == JsffMarkUp).GfFlList = GfFlItemEleNode.Elements()
                                    .Select(xelementFL => new
                                    {
                                        Key = xelementFL.Attribute("Name").Value,
                                        Value = xelementFL.Elements()
                                            .Select((gffl) => new GfFl
                                            {
                                                Gclx = gffl.Attribute("Gclx").Value,
                                                Mc = gffl.Attribute("Mc").Value,
                                                Markup = gffl.Attribute("Markup").Value,
                                                Fl = Decimal.Parse(gffl.Attribute("Fl").Value),
                                                IsDuoFl = Boolean.Parse(gffl.Attribute("IsDuoFl").Value),
                                                CkFl = gffl.Attribute("CkFl").Value,
                                                Bz = gffl.Attribute("Bz").Value
                                            }).ToList()
                                    }).ToDictionary(k => k.Key, v => v.Value);
                            }
                            #endregion

                            #region 专业参数


                            XElement CsFlItemEleNode = jsffNode.Element("CsFl");
                            if (CsFlItemEleNode != null)
                            {
                                //1、根据JsffMarkUp查找JsffList 当前JSFF的JsffMarkUp——findItem
                                var DictJsffList = DictJjffList.First(o => (int)o.eJjff == int.Parse(itemmarkup))
                                    .JsffList;

                                DictJsffList.First(h => (int)h.eJsff == JsffMarkUp).CsFlList = CsFlItemEleNode.Elements()
                                    .Select(csfl => new CsFl
                                    {
                                        Gclx = csfl.Attribute("Gclx").Value,
                                        Mc = csfl.Attribute("Mc").Value,
                                        Jsjc = csfl.Attribute("Jsjc").Value,
                                        Fl = Decimal.Parse(csfl.Attribute("Fl").Value),
                                        IsDuoFl = Boolean.Parse(csfl.Attribute("IsDuoFl").Value),
                                        CkFl = csfl.Attribute("CkFl").Value,
                                        Dq = csfl.Attribute("Dq").Value,
                                        Bz = csfl.Attribute("Bz").Value
                                    }).ToList();

                            }

                            #endregion
                        }
                        #endregion


                        #region 定额工程类型对应专业费率 GclxDy（4）

                        // GclxDy is optional and is stored on the Jjff entry itself, not on a Jsff
                        // entry.
                        XElement GclxdyEleNode = xElement.Element("GclxDy");
                        if (GclxdyEleNode != null)
                        {
                            //根据JsffMarkUp查找JsffList ——findItem

                            var DictJsffList = GlobalZaoJia.gSet.DeData.JjffList;
                            DictJsffList.First(o => (int)o.eJjff == int.Parse(itemmarkup)).GclxdyList
                                = GclxdyEleNode.Elements()
                                .Select(xelementFl => new Gclxdy
                                {
                                    Gclx = xelementFl.Attribute("Gclx").Value,
                                    Qfid = Int32.Parse(xelementFl.Attribute("Qfid").Value),
                                    CsDy = xelementFl.Attribute("CsDy").Value,
                                    AqwmDy = xelementFl.Attribute("AqwmDy").Value,
                                    GfDy = xelementFl.Attribute("GfDy").Value,
                                    Zy = xelementFl.Attribute("Zy").Value
                                }).ToList();
                        }

                        #endregion

                        #region 定额对应地区参数信息 （CsDqList）

                        // This is the last step for the markup, so continuing here only skips the
                        // CsDq block. Any step added after this point would also be skipped for
                        // elements without CsDq.
                        if (xElement.Element("CsDq") == null) { continue; }

                        XElement CsDqEleNode = xElement.Element("CsDq");
                        if (CsDqEleNode != null)
                        {
                            //根据JsffMarkUp查找JsffList ——findItem

                            var DictJsffList = GlobalZaoJia.gSet.DeData.JjffList;

                            DictJsffList.First(o => (int)o.eJjff == int.Parse(itemmarkup)).CsDqList
                                = CsDqEleNode.Elements()
                                .Select(csDqitem => new CsDq
                                {
                                    Dq = csDqitem.Attribute("Dq").Value
                                }).ToList();
                        }
                    }
                    #endregion
                }


            }
            catch (System.Exception xe)
            {
                GlobalZaoJia.WriteLog(xe.Message.ToString());
                MessageBox.Show("读取定额费率配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// 获取软件信息XML，读取SoftInfo.xml
        /// </summary>
        private void GetSoftInfo()
        {
            try
            {
                string configFile = Path.Combine(DirHelper.DataDir, @"Config\SoftInfo.xml");
                var xmlHelperMPS = new XmlHelper(configFile, false);
                // Each child of BasicInfo and Precision supplies its value in a "value" attribute.
                GlobalZaoJia.gSet.SoftInfo.BasicInfo = xmlHelperMPS.ElementsToProp<SoftInfo_BasicInfo>(xmlHelperMPS.XElement("BasicInfo").Elements(), "value");
                GlobalZaoJia.gSet.SoftInfo.Precision = xmlHelperMPS.ElementsToProp<SoftInfo_Precision>(xmlHelperMPS.XElement("Precision").Elements(), "value");
                xmlHelperMPS = null;
            }
            catch (System.Exception xe)
            {
                GlobalZaoJia.WriteLog(xe.Message.ToString());
                MessageBox.Show("读取软件信息配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// 获取界面信息XML
        /// </summary>
        public void GetUIInfo()
        {
            try
            {
                string configFile = Path.Combine(DirHelper.DataDir, @"Config\UI.xml");
                var xmlHelper = new XmlHelper(configFile, false);

                // The Qtxm and RcjHz sections are read unconditionally. Only their tree child may
                // be missing, in which case the current list is kept.
                var qtxm = xmlHelper.XElement("Qtxm").Element("QtxmTree");
                if (qtxm != null)
                    GlobalZaoJia.gSet.UI.QtxmUI.QtxmList = qtxm.Elements()
                        .Select(qtxmitem => new QtxmList
                        {
                            Name = qtxmitem.Attribute("Name").Value,
                            Cch = Int32.Parse(qtxmitem.Attribute("Cch").Value),
                            Visible = Boolean.Parse(qtxmitem.Attribute("Visible").Value)
                        }).ToList();
                var rcjhz = xmlHelper.XElement("RcjHz").Element("RcjTree");
                if (rcjhz != null)
                    GlobalZaoJia.gSet.UI.RcjHzUI.ListRcjTree = rcjhz.Elements()
                        .Select(qtxmitem => new RcjHzTree_UI
                        {
                            Leibie = qtxmitem.Attribute("Leibie").Value,
                            Lever = Int32.Parse(qtxmitem.Attribute("Lever").Value),
                            RcjLb = Int32.Parse(qtxmitem.Attribute("RcjLb").Value),
                            Visible = Boolean.Parse(qtxmitem.Attribute("Visible").Value)
                        }).ToList();

                xmlHelper = null;
            }
            catch (System.Exception xe)
            {
                // Here the message box comes first, so the log entry is written only after the
                // user closes it.
                MessageBox.Show("读取界面配置配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                GlobalZaoJia.WriteLog(xe.Message.ToString());
                System.Environment.Exit(0);
            }
        }


        /// <summary>
        /// 获取版本号XML
        /// </summary>
        public void GetVersionInfo()
        {
            try
            {
                string configFile = Path.Combine(DirHelper.DataDir, @"Config\Version.xml");
                var xmlHelper = new XmlHelper(configFile, false);
                GlobalZaoJia.gSet.Version = xmlHelper.ElementsToProp<XtSet_Version>(xmlHelper.XElement("BasicInfo"));
                xmlHelper = null;
            }
            catch (System.Exception xe)
            {
                // As in GetUIInfo, the log entry is written only after the message box is closed.
                MessageBox.Show("读取软件版本配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                GlobalZaoJia.WriteLog(xe.Message.ToString());
                System.Environment.Exit(0);
            }
        }


        /// <summary>
        /// 节点信息转换成实体
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xNodes"></param>
        /// <param name="AttrName"></param>
        /// <returns></returns>
        private T ElementsToProp<T>(IEnumerable<XElement> xNodes, string AttrName = "value")
        {
            // T needs a public parameterless constructor, or Activator.CreateInstance throws.
            // Properties are matched to child elements by name, and the element name must equal
            // the property name exactly, with no namespace.
            T t = (T)Activator.CreateInstance(typeof(T));

            var pList = typeof(T).GetProperties();
            for (int i = 0; i < pList.Length; i++)
            {
                PropertyInfo propertyInfo = pList[i];
                //只读属性不用赋值
                if (!propertyInfo.CanWrite)
                {
                    continue;
                }
                // If several children share a name, the first one is used. An element without the
                // attribute is treated as absent.
                XElement xNode = xNodes.FirstOrDefault(o => o.Name == propertyInfo.Name);
                if (xNode != null && xNode.Attribute(AttrName) != null)
                {
                    // 反序列化颜色对象
                    if (propertyInfo.PropertyType.ToString() == "System.Drawing.Color")
                    {
                        // A Color is stored as "A,R,G,B". For example, "255,0,128,255" gives alpha
                        // 255, red 0, green 128 and blue 255. FromArgb throws for any part outside
                        // 0 to 255.
                        string[] ColorStr = xNode.Attribute(AttrName).Value.Split(',');
                        if (ColorStr.Count() != 4)
                        {
                            propertyInfo.SetValue(t, "", null);
                            continue;
                        }
                        propertyInfo.SetValue(t, Color.FromArgb(ColorStr[0].StringToInt(), ColorStr[1].StringToInt(), ColorStr[2].StringToInt(), ColorStr[3].StringToInt()), null);
                        continue;
                    }
                    //设置类型
                    EntityHelper.SetValue(t, propertyInfo, xNode.Attribute(AttrName).Value);
                }
                else
                {
                    // A property with a public getter and no matching element keeps the value the
                    // new instance already has. Only properties without a public getter are reset
                    // through SetValueDefault.
                    if (propertyInfo.GetGetMethod() == null)
                    {
                        EntityHelper.SetValueDefault(t, propertyInfo);
                    }
                }

            }
            return t;
        }

        /// <summary>
        /// 获取用户定义配置
        /// </summary>
        public void GetConfigUserDef(string FilePath = "")
        {
            try
            {
                bool IsSaveConfig = false;
                string configFile = string.Empty;
                //FilePath为空时选择目录配置文件
                if (FilePath == "")
                {
                    configFile = Path.Combine(DirHelper.DataDir, @"Config\UserDef.xml");
                }
                else
                {
                    configFile = FilePath;
                }

                var xmlHelper = new XmlHelper(configFile, false);

                GlobalZaoJia.gSet.UserDef.Basic = xmlHelper.ElementsToProp<UserDefBasic>(xmlHelper.XElement("Basic").Elements(), "value");
                // Colors is the only section read through this class's own ElementsToProp, so the
                // Color parsing there applies only to it.
                GlobalZaoJia.gSet.UserDef.Colors = ElementsToProp<UserDef_Colors>(xmlHelper.XElement("Colors").Elements(), "value");
                GlobalZaoJia.gSet.UserDef.Save = xmlHelper.ElementsToProp<UserDef_Save>(xmlHelper.XElement("Save"));
                // 字体
                foreach (XElement xElement in xmlHelper.XElement("Fonts").Elements())
                {
                    PropertyInfo[] XPropertyInfos = typeof(UserDef_Fonts).GetProperties();
                    PropertyInfo findItem = XPropertyInfos.FirstOrDefault(h => h.Name == xElement.Name);
                    // Fonts children are matched to UserDef_Fonts properties by element name, and
                    // children with no matching property are ignored. Values are set on the
                    // existing Fonts object.
                    if (findItem != null) findItem.SetValue(GlobalZaoJia.gSet.UserDef.Fonts, xmlHelper.ElementsToProp<UserDef_FontStyle>(xElement), null);
                }

                GlobalZaoJia.gSet.UserDef.lstCydw = xmlHelper.XElement("CyDwList").Elements()
                .Select(xel => new UserDef_CyDwList
                {
                    Name = xel.Attribute("Name").Value
                }).ToList();

                GlobalZaoJia.gSet.UserDef.lstDwWs = xmlHelper.XElement("DwWsList").Elements()
                    .Select(xel => new UserDef_DwWsList
                    {
                        Name = xel.Attribute("Name").Value,
                        ws = int.Parse(xel.Attribute("ws").Value)
                    }).ToList();

                var qdxmColSetXml = xmlHelper.XElement("Qdxm").Element("ColSet");
                // Only the ColSet child is optional; when it is absent, the current QdxmColSet is
                // kept. The same holds for ReportTip and the Csxm ColSet below.
                if (qdxmColSetXml != null)
                    GlobalZaoJia.gSet.UserDef.QdxmColSet = qdxmColSetXml.Elements()
                        .Select(xel => new ColSet
                        {
                            Name = xel.Attribute("Name").Value,
                            Key = xel.Attribute("Key").Value,
                            IsSet = Boolean.Parse(xel.Attribute("IsSet").Value),
                            Visible = Boolean.Parse(xel.Attribute("Visible").Value),
                            Default = Boolean.Parse(xel.Attribute("Default").Value),
                            ReportName = xel.Attribute("ReportName")?.Value ?? ""
                        }).ToList();
                var ReportTipXml = xmlHelper.XElement("ReportTips").Element("ReportTip");
                if (ReportTipXml != null)
                    GlobalZaoJia.gSet.UserDef.ReportSetTips = ReportTipXml.Elements()
                        .Select(xel => new ReportTip
                        {
                            Name = xel.Attribute("Name").Value,
                            IsSet = Boolean.Parse(xel.Attribute("IsSet").Value),
                            Default = Boolean.Parse(xel.Attribute("Default").Value),
                            Key = xel.Attribute("Key").Value
                        }).ToList();
                var csxmColSetXml = xmlHelper.XElement("Csxm").Element("ColSet");
                if (csxmColSetXml != null)
                    GlobalZaoJia.gSet.UserDef.CsxmColSet = csxmColSetXml.Elements()
                    .Select(xel => new ColSet
                    {
                        Name = xel.Attribute("Name").Value,
                        Key = xel.Attribute("Key").Value,
                        IsSet = Boolean.Parse(xel.Attribute("IsSet").Value),
                        Visible = Boolean.Parse(xel.Attribute("Visible").Value),
                        Default = Boolean.Parse(xel.Attribute("Default").Value),
                        ReportName = xel.Attribute("ReportName")?.Value ?? ""
                    }).ToList();

                GlobalZaoJia.gSet.UserDef.Dog = xmlHelper.ElementsToProp<UserDef_Dog>(xmlHelper.XElement("Dog"));

                #region 添加新配置项自动生成节点属性
                // For every Basic entry, a missing "default" attribute is filled with the entry's
                // current value, and a missing "Visibility" attribute with "Collapsed". Each entry
                // must have a "value" attribute, or this throws. This runs after the values were
                // read, so it changes nothing loaded above.
                foreach (XElement xElement in xmlHelper.XElement("Basic").Elements())
                {
                    if (xElement.Attribute("default") == null)
                    {
                        xElement.SetAttributeValue("default", xElement.Attribute("value").Value);
                        IsSaveConfig = true;
                    }
                    if (xElement.Attribute("Visibility") == null)
                    {
                        xElement.SetAttributeValue("Visibility", "Collapsed");
                        IsSaveConfig = true;
                    }
                }
                #endregion

                // The file is written back only when an attribute was added. When FilePath was
                // given, that file is the one written.
                if (IsSaveConfig) { xmlHelper.save(true); }

                xmlHelper = null;
            }
            catch (System.Exception xe)
            {
                GlobalZaoJia.WriteLog(xe.Message.ToString());
                MessageBox.Show("读取用户配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                System.Environment.Exit(0);
            }

        }

        #region 保存配置文件

        /// <summary>
        /// 保存定额信息配置
        /// </summary>
        /// <returns></returns>
        public bool SaveConfigDeData()
        {
            // Returns false only when an exception was caught, and the user has already seen the
            // error message by then.
            bool result = true;
            try
            {
                string configFile = Path.Combine(DirHelper.DataDir, @"Config\DeData.xml");
                var xmlHelperMPS = new XmlHelper(configFile, false);

                //保存DeList
                var deListElements = xmlHelperMPS.GetNode("DeList").ChildNodes.OfType<XmlElement>().ToList();
                for (var i = 0; i < GlobalZaoJia.gSet.DeData.DeList.Count; i++)
                {
                    // Item i is written to the i-th child element of DeList, so the in-memory list
                    // must keep the file's order. It also must not hold more items than there are
                    // child elements. Child nodes that are not elements, such as comments, are
                    // passed over and do not shift the indices.
                    XmlAttributeCollection xnl = deListElements[i].Attributes;
                    if (xnl != null)
                    {
                        xnl["DekId"].Value = GlobalZaoJia.gSet.DeData.DeList[i].DekId;
                        xnl["DekMc"].Value = GlobalZaoJia.gSet.DeData.DeList[i].DekMc;
                        xnl["Tzz"].Value = GlobalZaoJia.gSet.DeData.DeList[i].Tzz;
                        xnl["Zybj"].Value = GlobalZaoJia.gSet.DeData.DeList[i].Zybj;
                        xnl["Alias"].Value = GlobalZaoJia.gSet.DeData.DeList[i].Alias;
                        xnl["IsRemove"].Value = GlobalZaoJia.gSet.DeData.DeList[i].IsRemove.ToString();
                        xnl["DeFilePath"].Value = GlobalZaoJia.gSet.DeData.DeList[i].DeFilePath;
                        xnl["Isxz"].Value = GlobalZaoJia.gSet.DeData.DeList[i].Isxz.ToString();
                    }
                }
                xmlHelperMPS.save(false);
                xmlHelperMPS = null;
                result = true;
            }
            catch (System.Exception xe)
            {
                GlobalZaoJia.WriteLog(xe.Message.ToString());
                MessageBox.Show("保存定额信息配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                result = false;
            }
            return result;
        }


        /// <summary>
        /// 保存XML信息UserDef.xml节点为Basic
        /// </summary>
        /// <returns></returns>
        public bool SaveConfigUserDef()
        {
            bool result = true;
            try
            {
                string configFile = Path.Combine(DirHelper.DataDir, @"Config\UserDef.xml");
                var xmlHelperMPS = new XmlHelper(configFile, false);

                xmlHelperMPS.PropSavetoElements<UserDefBasic>(xmlHelperMPS.GetNode("Basic"), GlobalZaoJia.gSet.UserDef.Basic, "value");
                xmlHelperMPS.ListSavetoElements<UserDef_CyDwList>(xmlHelperMPS.GetNode("CyDwList"), GlobalZaoJia.gSet.UserDef.lstCydw, "Dw");
                xmlHelperMPS.ListSavetoElements<UserDef_DwWsList>(xmlHelperMPS.GetNode("DwWsList"), GlobalZaoJia.gSet.UserDef.lstDwWs, "Dw");
                xmlHelperMPS.PropSavetoElementAttrs<UserDef_Save>(xmlHelperMPS.GetNode("Save"), GlobalZaoJia.gSet.UserDef.Save);
                xmlHelperMPS.PropSavetoElementAttrs<UserDef_FontStyle>(xmlHelperMPS.GetNode("Fonts/YssFont"), GlobalZaoJia.gSet.UserDef.Fonts.YssFont);
                xmlHelperMPS.PropSavetoElementAttrs<UserDef_FontStyle>(xmlHelperMPS.GetNode("Fonts/JssFont"), GlobalZaoJia.gSet.UserDef.Fonts.JssFont);
                xmlHelperMPS.PropSavetoElementAttrs<UserDef_Dog>(xmlHelperMPS.GetNode("Dog"), GlobalZaoJia.gSet.UserDef.Dog);
                xmlHelperMPS.ListSavetoElements<ColSet>(xmlHelperMPS.GetNode("Qdxm").SelectSingleNode("ColSet"),
                    GlobalZaoJia.gSet.UserDef.QdxmColSet, "ColSetItem");
                xmlHelperMPS.ListSavetoElements<ColSet>(xmlHelperMPS.GetNode("Csxm").SelectSingleNode("ColSet"),
                    GlobalZaoJia.gSet.UserDef.CsxmColSet, "ColSetItem");

                xmlHelperMPS.save(false);
                xmlHelperMPS = null;
                result = true;
            }
            catch (System.Exception xe)
            {
                GlobalZaoJia.WriteLog(xe.Message.ToString());
                MessageBox.Show("保存用户配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 保存XML信息UserDef.xml节点为Basic（单个）用于首个全局界面参数更新
        /// </summary>
        /// <returns></returns>
        public bool SaveConfigUserDefBasicSingle(string Name)
        {
            // Name must match a UserDefBasic property exactly. An unknown name is logged, and the
            // method returns false.
            var findItem = typeof(UserDefBasic).GetProperties().FirstOrDefault(o => o.Name == Name);
            if (findItem == null)
            {
                GlobalZaoJia.WriteLog("保存单个配置文件出错（SaveConfigUserDefBasicSingle）：" + Name);
                return false;
            }
            // The value saved is the one already in memory, so callers must set the property
            // before calling.
            string Value = findItem.GetValue(GlobalZaoJia.gSet.UserDef.Basic, null).ToString();

            findItem = null;
            string configFile = Path.Combine(DirHelper.DataDir, @"Config\UserDef.xml");
            var xmlHelperMPS = new XmlHelper(configFile, false);

            XmlElement xe = xmlHelperMPS.GetNode("Basic").SelectSingleNode(Name) as XmlElement;
            // A property that exists in the class but is missing under Basic in the file is only
            // logged, and the method still returns true.
            if (xe == null)
            {
                GlobalZaoJia.WriteLog("配置文件缺少字段（SaveConfigUserDefBasicSingle）：" + Name);
            }
            else
            {
                xe.SetAttribute("value", Value);
                xmlHelperMPS.save(false);
            }
            xmlHelperMPS = null;

            return true;
        }


        /// <summary>
        /// 保存XML信息UserDef.xml节点冻结列数
        /// </summary>
        /// <returns></returns>
        public void SaveConfigUserDefFrozenColNumSingle(int Qdlb, string FrozenNum)
        {
            try
            {
                // Qdlb 0 selects the Qd column count, and every other value selects Cs. The
                // in-memory value is set first because the save reads it from UserDef.Basic.
                // Errors are only logged.
                if (Qdlb != 0)
                {
                    GlobalZaoJia.gSet.UserDef.Basic.CsFrozenCol = FrozenNum;
                    SaveConfigUserDefBasicSingle("CsFrozenCol");

                }
                else
                {
                    GlobalZaoJia.gSet.UserDef.Basic.QdFrozenCol = FrozenNum;
                    SaveConfigUserDefBasicSingle("QdFrozenCol");
                }
            }
            catch (System.Exception xe)
            {
                GlobalZaoJia.WriteLog("SaveConfigUserDefFrozenColNumSingle:" + xe.Message.ToString());
            }
        }


        /// <summary>
        /// 保存XML信息UserDef.xml节点常用单位列表 
        /// </summary>
        /// <returns></returns>
        public bool SaveConfigUserDefLstCydw()
        {
            string configFile = Path.Combine(DirHelper.DataDir, @"Config\UserDef.xml");
            var xmlHelperMPS = new XmlHelper(configFile, false);

            xmlHelperMPS.ListSavetoElements<UserDef_CyDwList>(xmlHelperMPS.GetNode("CyDwList"), GlobalZaoJia.gSet.UserDef.lstCydw, "Dw");
            xmlHelperMPS.save(false);
            xmlHelperMPS = null;

            return true;
        }

        /// <summary>
        /// 保存XML信息UserDef.xml节点字体枚举
        /// </summary>
        /// <returns></returns>
        public bool SaveConfigUserDefFont()
        {
            string configFile = Path.Combine(DirHelper.DataDir, @"Config\UserDef.xml");
            var xmlHelperMPS = new XmlHelper(configFile, false);

            xmlHelperMPS.PropSavetoElementAttrs<UserDef_FontStyle>(xmlHelperMPS.GetNode("Fonts/YssFont"), GlobalZaoJia.gSet.UserDef.Fonts.YssFont);
            xmlHelperMPS.PropSavetoElementAttrs<UserDef_FontStyle>(xmlHelperMPS.GetNode("Fonts/JssFont"), GlobalZaoJia.gSet.UserDef.Fonts.JssFont);
            xmlHelperMPS.save(false);
            xmlHelperMPS = null;

            return true;
        }

        /// <summary>
        /// 保存XML信息UserDef.xml节点报表提示
        /// </summary>
        /// <returns></returns>
        public bool SaveConfigUserDefRepotTip()
        {
            string configFile = Path.Combine(DirHelper.DataDir, @"Config\UserDef.xml");
            var xmlHelperMPS = new XmlHelper(configFile, false);

            xmlHelperMPS.ListSavetoElements<ReportTip>(xmlHelperMPS.GetNode("ReportTips").SelectSingleNode("ReportTip"), GlobalZaoJia.gSet.UserDef.ReportSetTips, "ReportTipItem");
            xmlHelperMPS.save(false);
            xmlHelperMPS = null;

            return true;
        }

        /// <summary>
        /// 保存XML信息UI.xml
        /// </summary>
        /// <returns></returns>
        public bool SaveConfigUserUI()
        {
            bool result = true;
            try
            {
                string configFile = Path.Combine(DirHelper.DataDir, @"Config\UI.xml");
                var xmlHelperMPS = new XmlHelper(configFile, false);
                xmlHelperMPS.save(false);
                result = true;
            }
            catch (System.Exception xe)
            {
                GlobalZaoJia.WriteLog(xe.Message.ToString());
                MessageBox.Show("保存界面配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                result = false;
            }
            return result;
        }

        /// <summary>
        /// 保存软件信息XML
        /// </summary>
        /// <returns></returns>
        public bool SaveSoftInfo()
        {
            string configFile = Path.Combine(DirHelper.DataDir, @"Config\SoftInfo.xml");
            var xmlHelperMPS = new XmlHelper(configFile, false);
            xmlHelperMPS.PropSavetoElements<SoftInfo_BasicInfo>(xmlHelperMPS.GetNode("BasicInfo"), GlobalZaoJia.gSet.SoftInfo.BasicInfo, "value");
            xmlHelperMPS.save(false);
            xmlHelperMPS = null;
            return true;
        }

        /// <summary>
        /// 保存软件信息Version.xml
        /// </summary>
        /// <returns></returns>
        public bool SaveVersionInfo()
        {
            string configFile = Path.Combine(DirHelper.DataDir, @"Config\Version.xml");
            var xmlHelperMPS = new XmlHelper(configFile, false);
            xmlHelperMPS.PropSavetoElementAttrs<XtSet_Version>(xmlHelperMPS.GetNode("BasicInfo"), GlobalZaoJia.gSet.Version);
            xmlHelperMPS.save(false);
            xmlHelperMPS = null;
            return true;
        }

        #endregion

    }
}
