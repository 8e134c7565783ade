/*
 * Loads the program's XML configuration files into the shared GlobalZaoJia.gSet object and writes
 * selected parts back to disk. Callers get one lazily created instance through getInstance.
 * ReadAllSettings then runs the loaders in a fixed order, and each loader opens one file through
 * XmlHelper and replaces lists or objects on gSet. The fee-program and fee-rate loaders attach
 * their results to entries that must already exist in DeData.JjffList, matched by numeric Markup
 * codes. Each XML loader logs a failure, shows a message box and ends the process. The save
 * methods either log and return false, or have no try block and let the exception reach the
 * caller.
 */
using System;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.IO;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using System.Xml;
using System.Xml.Linq;

namespace BeldeDor.WPF.ZaoJia.Models
{
    /// <summary>
    /// 读取配置文件时用到的类 Settings
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// The one shared instance handed out by getInstance. It stays null until the first call
        /// creates it, and later calls return that same object, so all loaded state lives on gSet
        /// rather than here.
        /// </summary>
        static Settings Softsettings;

        /// <summary>
        /// 构造函数私有化
        /// </summary>
        private Settings()
        {

        }
        /// <summary>
        /// 获取实例对象
        /// </summary>
        /// <returns></returns>
        public static Settings getInstance()
        {
            // The object is created on the first call only. The private constructor leaves
            // getInstance as the only way to obtain a Settings object.
            if (Softsettings == null)
            {
                Softsettings = new Settings();
            }
            return Softsettings;
        }
        /// <summary>
        /// 加载文件
        /// </summary>
        public void ReadAllSettings()
        {
            //定额数据
            GetDEKDataInfo();
            //计价程序
            GetJJCXDataInfo();
            //定额计价
            GetDEDataFLInfo();
            //其他定额配置
            GetGdzyZhlcInfo();
            //用户信息
            GetConfigUserDef("");
            //获取界面配置信息
            GetUIInfo();
            //获取软件基础配置信息
            GetSoftInfo();
            //获取工程信息编码
            GetGCInfo();
            //获取软件版本信息
            GetVersionInfo();
            // 获取保存路径
            GetSavePathInfo();
        }
        /// <summary>
        /// 获取工程信息编码
        /// </summary>
        private void GetGCInfo()
        {
            // The engineering-information codes come from RootDir's Data folder, not from
            // DataDir\Config like the other loaders. Each child of GcxxType becomes one XtSet_Gcxx
            // entry, in document order.
            try
            {
                // This path is built from DirHelper.RootDir, so moving DataDir does not move this
                // file.
                string file = Path.Combine(DirHelper.RootDir, "Data\\公用\\Gcxx.xml");
                var namespaceDefaultXmlHelper = new XmlHelper(file, false);
                // The whole GcxxBm list is replaced. A child missing Bh, Mc or Description makes
                // Attribute return null, and reading Value then throws NullReferenceException,
                // which lands in the catch below.
                GlobalZaoJia.gSet.GcxxBm = namespaceDefaultXmlHelper.XElement("GcxxType").Elements()
                .Select(xelement => new XtSet_Gcxx
                {
                    Bh = xelement.Attribute("Bh").Value,
                    Mc = xelement.Attribute("Mc").Value,
                    Description = xelement.Attribute("Description").Value
                }).ToList();
                file = null;
                namespaceDefaultXmlHelper = null;
            }
            catch (Exception ex)
            {
                // Unlike most other loaders, the dialog here includes the exception text, so the
                // user sees the cause directly.
                GlobalZaoJia.WriteLog("加载文件错误(工程信息编码)，原因：" + ex.Message);
                System.Windows.MessageBox.Show("加载文件错误(工程信息编码)，原因：" + ex.Message, "提示",
                             System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                // Environment.Exit(0) ends the whole process with exit code 0 even though loading
                // failed, so nothing after this line in ReadAllSettings runs.
                Environment.Exit(0);
            }
        }
        /// <summary>
        /// 保存路径配置写入
        /// </summary>
        private void GetSavePathInfo()
        {
            // The default location is built only when the configured SavePath does not exist; an
            // existing path is kept as is. This reads UserDef.Save, which GetConfigUserDef fills
            // earlier in ReadAllSettings. A null path also fails Directory.Exists, so it gets the
            // default too.
            if (!Directory.Exists(GlobalZaoJia.gSet.UserDef.Save.SavePath))
            {
                string SavePathInfo;

                // The default folder goes into the parent of the program root. For a root of
                // D:\Soft\Bin the result is D:\Soft plus the chosen folder name.
                string templatepath = DirHelper.RootDir;
                // Directory.GetParent on a path that ends in a backslash returns the folder
                // itself. So when the Right(1) test matches a backslash, the trailing separator is
                // first removed this way, and the GetParent below then reaches the real parent.
                // Example: D:\Soft\Bin\ becomes D:\Soft\Bin here and D:\Soft below.
                if (DirHelper.RootDir.Right(1) == "\\")
                {
                    templatepath = System.IO.Directory.GetParent(DirHelper.RootDir).FullName;
                }
                // GetParent returns null when templatepath is already a root directory.
                DirectoryInfo parentDic = Directory.GetParent(templatepath);
                // When there is no parent, the folder is created directly under templatepath.
                SavePathInfo = parentDic == null ? templatepath : parentDic.FullName;

                string FilePath = string.Empty;
                // Version is filled by GetVersionInfo, which ReadAllSettings runs before this
                // method. When Version is null or IntSoft is anything but 1, the second folder
                // name is used.
                if (GlobalZaoJia.gSet.Version != null && GlobalZaoJia.gSet.Version.IntSoft == 1)
                {
                    // With IntSoft equal to 1, the folder name includes DirHelper.Area, so each
                    // area gets its own project folder.
                    FilePath = Path.Combine(SavePathInfo, "清单大师" + DirHelper.Area + "工程文件");
                }
                else
                {
                    FilePath = Path.Combine(SavePathInfo, "cytara4.0工程文件");
                }
                if (!Directory.Exists(FilePath))
                {
                    // CreateDirectory also creates any missing intermediate folders, and does
                    // nothing if the folder already exists.
                    Directory.CreateDirectory(FilePath);
                }
                // The new path is stored in memory only. It reaches UserDef.xml only when
                // SaveConfigUserDef writes the Save node.
                GlobalZaoJia.gSet.UserDef.Save.SavePath = FilePath;
            }
        }
        /// <summary>
        /// 获取其他定额配置信息
        /// </summary>
        public void GetGdzyZhlcInfo()
        {
            // Reads DeData_Qt.xml in one pass and replaces each list on DeData with a fresh one
            // built from one named section. Every attribute read with .Value is required on each
            // child element; a missing one throws and ends the process through the catch.
            try
            {
                // The file lives under DataDir\Config, next to the other definition files.
                var file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\DeData_Qt.xml");
                var xml = new XmlHelper(file, false);

                // Each child of CcsList becomes one Chechuanshui, in document order, with Mc and
                // Markup kept as strings.
                GlobalZaoJia.gSet.DeData.CcsList = xml.XElement("CcsList").Elements().
                    Select(xelementMX => new Chechuanshui
                    {
                        Mc = xelementMX.Attribute("Mc").Value,
                        Markup = xelementMX.Attribute("Markup").Value
                    }).ToList();

                // The CcsInfo children keep every field as a string, including the tax values, so
                // no numeric check happens at load time.
                GlobalZaoJia.gSet.DeData.CcsinfoList = xml.XElement("CcsInfo").Elements().
                   Select(xelementMX => new Ccsinfo
                   {
                       jxbh = xelementMX.Attribute("jxbh").Value,
                       QuotaTax = xelementMX.Attribute("QuotaTax").Value,
                       QuotaRoadTax = xelementMX.Attribute("QuotaRoadTax").Value,
                       Markup = xelementMX.Attribute("Markup").Value
                   }).ToList();

                // The Mc and Dq attributes go to Name and Region. The four rate attributes go
                // through the StringToDecimal extension rather than decimal.Parse, which is what
                // the fee-line tables below use.
                GlobalZaoJia.gSet.DeData.RgjjList = xml.XElement("RggzInfo").Elements().
                   Select(xelementMX => new LaborPriceInfo
                   {
                       Name = xelementMX.Attribute("Mc").Value,
                       Region = xelementMX.Attribute("Dq").Value,
                       LaborRate1 = xelementMX.Attribute("Rg1").Value.StringToDecimal(),
                       LaborRate2 = xelementMX.Attribute("Rg2").Value.StringToDecimal(),
                       LaborRate3 = xelementMX.Attribute("Rg3").Value.StringToDecimal(),
                       MechanicalLaborRate = xelementMX.Attribute("Jxrg").Value.StringToDecimal()

                   }).ToList();


                // The extended labour-price rows map Sydq to ApplicableRegion and Lb to Category.
                // Only Rgf is turned into a number.
                GlobalZaoJia.gSet.DeData.RgjjKzList = xml.XElement("RggzInfoExtend").Elements().
                   Select(xelementMX => new LaborPriceAdjustmentInfo
                   {
                       Name = xelementMX.Attribute("Mc").Value,
                       ApplicableRegion = xelementMX.Attribute("Sydq").Value,
                       Category = xelementMX.Attribute("Lb").Value,
                       LaborFee = xelementMX.Attribute("Rgf").Value.StringToDecimal()
                   }).ToList();

                // The DyjBzInfo children keep Mc, Bz and Area as plain strings.
                GlobalZaoJia.gSet.DeData.DjYjdqList = xml.XElement("DyjBzInfo").Elements().
                  Select(xelementMX => new DjYjdq
                  {
                      Mc = xelementMX.Attribute("Mc").Value,
                      Bz = xelementMX.Attribute("Bz").Value,
                      Area = xelementMX.Attribute("Area").Value
                  }).ToList();


                // This and the next four tables share the ProjectFeeLine shape: Js, Fl and Je
                // become BaseAmount, FeeRate and FeeAmount. decimal.Parse uses the current culture
                // and throws on empty or non-numeric text, which ends the process.
                GlobalZaoJia.gSet.DeData.SgcdjsfList = xml.XElement("SgcdjsfJS").Elements().
                    Select(xelementMX => new ProjectFeeLine
                    {
                        BaseAmount = decimal.Parse(xelementMX.Attribute("Js").Value),
                        FeeRate = decimal.Parse( xelementMX.Attribute("Fl").Value),
                        FeeAmount = decimal.Parse( xelementMX.Attribute("Je").Value)
                    }).ToList();


                // Same three-column layout as the table above, read from the JsdwyzglfJS section.
                GlobalZaoJia.gSet.DeData.JsdwyzglfList = xml.XElement("JsdwyzglfJS").Elements().
                    Select(xelementMX => new ProjectFeeLine
                    {
                        BaseAmount = decimal.Parse(xelementMX.Attribute("Js").Value),
                        FeeRate =decimal.Parse( xelementMX.Attribute("Fl").Value),
                        FeeAmount = decimal.Parse( xelementMX.Attribute("Je").Value)
                    }).ToList();


                // Same Js/Fl/Je layout, read from the JsxmxxhfJS section.
                GlobalZaoJia.gSet.DeData.JsxmxxhfList = xml.XElement("JsxmxxhfJS").Elements().
                    Select(xelementMX => new ProjectFeeLine
                    {
                        BaseAmount = decimal.Parse(xelementMX.Attribute("Js").Value),
                        FeeRate =decimal.Parse( xelementMX.Attribute("Fl").Value),
                        FeeAmount =decimal.Parse( xelementMX.Attribute("Je").Value)
                    }).ToList();


                // Same Js/Fl/Je layout, read from the GcjlfJS section.
                GlobalZaoJia.gSet.DeData.GcjlfList = xml.XElement("GcjlfJS").Elements().
                    Select(xelementMX => new ProjectFeeLine
                    {
                        BaseAmount = decimal.Parse(xelementMX.Attribute("Js").Value),
                        FeeRate = decimal.Parse(xelementMX.Attribute("Fl").Value),
                        FeeAmount =decimal.Parse( xelementMX.Attribute("Je").Value)
                    }).ToList();


                // Same Js/Fl/Je layout, read from the SjwjscfJS section.
                GlobalZaoJia.gSet.DeData.SjwjscfList  = xml.XElement("SjwjscfJS").Elements().
                    Select(xelementMX => new ProjectFeeLine
                    {
                        BaseAmount = decimal.Parse(xelementMX.Attribute("Js").Value),
                        FeeRate =decimal.Parse( xelementMX.Attribute("Fl").Value),
                        FeeAmount =decimal.Parse( xelementMX.Attribute("Je").Value)
                    }).ToList();






                // Mc is taken from the attribute named pro, not Mc, and Qfid is parsed with
                // int.Parse. Flid and Dw stay strings.
                GlobalZaoJia.gSet.DeData.ListGdzhDy = xml.XElement("GdzyZhlcDy").Elements().
                    Select(xelementMX => new JjcxFl
                    {
                        Qfid = int.Parse(xelementMX.Attribute("Qfid").Value),
                        Mc = xelementMX.Attribute("pro").Value,
                        Flid = xelementMX.Attribute("Flid").Value,
                        Dw = xelementMX.Attribute("Dw").Value,
                    }).ToList();

                // Qfid is parsed as an integer and the other 25 attributes are read as plain strings;
                // each must exist on every child element.
                GlobalZaoJia.gSet.DeData.ListGdzhFl = xml.XElement("GdzyZhlcInfo").Elements().
                    Select(xelementMX => new FeeTemplate
                    {
                        Qfid = int.Parse(xelementMX.Attribute("Qfid").Value),
                        CategoryCode = xelementMX.Attribute("fldm").Value,
                        City = xelementMX.Attribute("cs").Value,
                        Name = xelementMX.Attribute("mc").Value,
                        LaborTransportFee = xelementMX.Attribute("rgtf").Value,
                        MachineryTransportFee = xelementMX.Attribute("jxtf").Value,
                        VehicleUsageFee = xelementMX.Attribute("qcyt").Value,
                        LaborSalvageFee = xelementMX.Attribute("rgsf").Value,
                        MachinerySalvageFee = xelementMX.Attribute("jxsf").Value,
                        SteelMaterialFee = xelementMX.Attribute("gjlm").Value,
                        OtherMaterialFee = xelementMX.Attribute("qtlm").Value,
                        WorkItem1 = xelementMX.Attribute("gzw1").Value,
                        WorkItem2 = xelementMX.Attribute("gzw2").Value,
                        WorkItem31 = xelementMX.Attribute("gzw31").Value,
                        WorkItem32 = xelementMX.Attribute("gzw32").Value,
                        WorkItem33 = xelementMX.Attribute("gzw33").Value,
                        TaxCalcRegion = xelementMX.Attribute("jsfzdq").Value,
                        Depth = xelementMX.Attribute("sd").Value,
                        EquipmentFee = xelementMX.Attribute("gqsb").Value,
                        EngineeringStructureFee = xelementMX.Attribute("gcjgjg").Value,
                        EngineeringStructureFeeLevel1 = xelementMX.Attribute("gcjgjg1").Value,
                        ProtectionFee = xelementMX.Attribute("bqf").Value,
                        ProtectionFeeLevel1 = xelementMX.Attribute("bqf1").Value,
                        WorkItem11 = xelementMX.Attribute("gzw11").Value,
                        ClassificationNote = xelementMX.Attribute("Flbz").Value,
                        OperationStatus = xelementMX.Attribute("Czzt").Value
                    }).ToList();

            }
            catch (Exception ex)
            {
                // The dialog text here is the same one GetJJCXDataInfo shows, so only the logged
                // exception message tells the two failures apart.
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                System.Windows.MessageBox.Show(
                    "读取定额计价程序配置文件错误", "提示",
                             System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                Environment.Exit(0);
            }
        }
        /// <summary>
        /// 加载定额数据信息文件
        /// </summary>
        private void GetDEKDataInfo()
        {
            // Reads DeData.xml, the same file SaveConfigDeData later writes DeList back to. The
            // order of children in DeList therefore matters for that save.
            try
            {
                var file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\DeData.xml");
                var xml = new XmlHelper(file, false);
                // bool.Parse accepts only true or false, ignoring case and surrounding spaces, for
                // IsRemove and Isxz. Any other text throws and ends the process.
                GlobalZaoJia.gSet.DeData.DeList = xml.XElement("DeList").Elements().
                    Select(xelementMX => new DeList
                    {
                        DekId = xelementMX.Attribute("DekId").Value,
                        DekMc = xelementMX.Attribute("DekMc").Value,
                        Tzz =xelementMX.Attribute("Tzz").Value,
                        Zybj =xelementMX.Attribute("Zybj").Value,
                        Alias = xelementMX.Attribute("Alias").Value,
                        IsRemove = bool.Parse(xelementMX.Attribute("IsRemove").Value),
                        DeFilePath = xelementMX.Attribute("DeFilePath").Value,
                        Isxz = bool.Parse(xelementMX.Attribute("Isxz").Value)
                    }).ToList();
                //判断下载是否已经安装了定额库
                foreach (var item in GlobalZaoJia.gSet.DeData.DeList)
                {
                    // The Isxz value read from the file is always replaced by whether the library
                    // file exists under DataDir\Dek. For DeFilePath a.dat that is the file
                    // DataDir\Dek\a.dat. The attribute must still parse, but it never decides the
                    // result.
                    var strFile = System.IO.Path.Combine(DirHelper.DataDir, "Dek\\" + item.DeFilePath);
                    item.Isxz = File.Exists(strFile);
                }

                // Each JjcxBl child keeps Bh, Mc and Bz as strings. IsShow is parsed with
                // bool.Parse.
                GlobalZaoJia.gSet.DeData.JjcxBlList = xml.XElement("JjcxBl").Elements().
                    Select(xelementMX => new JjcxBl
                    {
                        Bh = xelementMX.Attribute("Bh").Value,
                        Mc = xelementMX.Attribute("Mc").Value,
                        IsShow = bool.Parse(xelementMX.Attribute("IsShow").Value),
                        Bz = xelementMX.Attribute("Bz").Value
                    }).ToList();


                // The DiquList section fills JjcxDqList, mapping Mc to Name.
                GlobalZaoJia.gSet.DeData.JjcxDqList = xml.XElement("DiquList").Elements().
                    Select(xelementMX => new DqList
                    {
                        Name = xelementMX.Attribute("Mc").Value,
                        Markup = xelementMX.Attribute("Markup").Value,
                        Qdgf = xelementMX.Attribute("Qdgf").Value
                    }).ToList();

                // IsFltz is kept as a string in IsFeeRateAdjustable, not parsed as a boolean.
                GlobalZaoJia.gSet.DeData.JjcxFyallList = xml.XElement("JjcxColumns").Elements().
                        Select(xelementMX => new Fyall
                        {
                            FeeName = xelementMX.Attribute("Mc").Value,
                            FeeCode = xelementMX.Attribute("Bm").Value,
                            IsFeeRateAdjustable = xelementMX.Attribute("IsFltz").Value
                        }).ToList();


                // The attribute read for Czzt is the lower-case czzt. XML attribute names are
                // case-sensitive, so Czzt in the file would not be found.
                GlobalZaoJia.gSet.DeData.jjyjLists = xml.XElement("JjyjList").Elements().
                    Select(xelementMX => new PricingBasisList
                    {
                        Mc = xelementMX.Attribute("Mc").Value,
                        Dq = xelementMX.Attribute("Dq").Value,
                        Czzt = xelementMX.Attribute("czzt").Value,
                        Jjyj = xelementMX.Attribute("Jjyj").Value,
                    }).ToList();

                // Mc takes the Mc of every child element, in document order; a
                // child without Mc throws.
                GlobalZaoJia.gSet.DeData.JjcxFlbzList = xml.XElement("FlbzList").Elements().
                        Select(xelementMX => new FlbzList
                        {
                            Jjyj = xelementMX.Attribute("Jjyj").Value,
                            Fy = xelementMX.Attribute("Markup").Value,
                            Mc = (from c1 in xelementMX.Elements() select c1).Select(h => h.Attribute("Mc").Value).ToList()
                        }).ToList();


                //计价程序
                GlobalZaoJia.gSet.DeData.JjcxFydmList = xml.XElement("JjcxFydm").Elements().
                        Select(xelementMX => new JjcxFydm()
                        {
                            Bh = xelementMX.Attribute("Bh").Value,
                            Mc = xelementMX.Attribute("Mc").Value
                        }).ToList();


                // Each QdList child gives one bill library name with its QdGf value.
                GlobalZaoJia.gSet.DeData.QdList = xml.XElement("QdList").Elements().
                    Select(xelementMX => new QdList
                    {
                        QdkMc = xelementMX.Attribute("QdkMc").Value,
                        QdGf = xelementMX.Attribute("QdGf").Value,
                    }).ToList();

                // The GB08 and GB13 attributes go to the two code fields, and Mc goes to Name.
                GlobalZaoJia.gSet.DeData.ZyList = xml.XElement("ZyList").Elements().
                    Select(xelementMX => new ZyList
                    {
                        Name = xelementMX.Attribute("Mc").Value,
                        Markup = xelementMX.Attribute("Markup").Value,
                        CodeGb08 = xelementMX.Attribute("GB08").Value,
                        CodeGb13 = xelementMX.Attribute("GB13").Value
                    }).ToList();

                // Each template entry refers to a library by DekId and to an area and a discipline
                // by DiquMark and ZyMark.
                GlobalZaoJia.gSet.DeData.MbList = xml.XElement("MbList").Elements().
                        Select(xelementMX => new MubanList
                        {
                            Mc = xelementMX.Attribute("Mc").Value,
                            File = xelementMX.Attribute("File").Value,
                            DekId = xelementMX.Attribute("DekId").Value,
                            DiquMark = xelementMX.Attribute("DiquMark").Value,
                            ZyMark = xelementMX.Attribute("ZyMark").Value,
                            Jjyj = xelementMX.Attribute("Jjyj").Value
                        }).ToList();

                // RcjLbMx and RcjLb are parsed as integers, so an empty value throws.
                GlobalZaoJia.gSet.DeData.RcjMxList = xml.XElement("RcjLbMx").Elements().
                     Select(xelementMX => new DicRcjLbMx
                     {
                         RcjLbMx = int.Parse(xelementMX.Attribute("RcjLbMx").Value),
                         RcjLbMxMc = xelementMX.Attribute("RcjLbMxMc").Value,
                         RcjLb = int.Parse(xelementMX.Attribute("RcjLb").Value),
                     }).ToList();

                // Elements().Elements() flattens the grandchildren of Gzlx, and each one takes
                // Jjff from its parent's Markup. Example: a group with Markup 1 holding two items
                // Mc a and Mc b gives two Gzlx entries, both with Jjff 1. A group without Markup
                // throws only if it has children.
                GlobalZaoJia.gSet.DeData.LstGzlx =
                    xml.XElement("Gzlx").Elements().Elements().Select(xelementMX => new Gzlx
                    {
                        Jjff = xelementMX.Parent.Attribute("Markup").Value,
                        Mc = xelementMX.Attribute("Mc").Value,
                    }
                        ).ToList();

                // Same two-level flattening as Gzlx, applied to CsJsjc.
                GlobalZaoJia.gSet.DeData.listCsJsjc =
                    xml.XElement("CsJsjc").Elements().Elements().Select(xelementMX => new CsJsjc
                    {
                        Jjff = xelementMX.Parent.Attribute("Markup").Value,
                        Mc = xelementMX.Attribute("Mc").Value,
                    }
                        ).ToList();

                xml = null;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                System.Windows.MessageBox.Show(
                    "读取定额数据信息配置文件错误", "提示",
                             System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                // Exits the process, so ReadAllSettings never reaches the later loaders after this
                // failure.
                Environment.Exit(0);
            }
        }


        /// <summary>
        /// 获取计价程序信息文件
        /// </summary>
        public void GetJJCXDataInfo()
        {
            // Fills JjcxList on existing Jjff entries from DeData_Jjcx.xml. Each child of the root
            // carries a comma-separated Markup list of method codes, and its sub-elements describe
            // the fee programs shared by those codes.
            try
            {

                var file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\DeData_Jjcx.xml");
                var xml = new XmlHelper(file, false);
                // xDocRoot is the root element. Only its direct children are read as method
                // groups.
                foreach (var xElement in xml.xDocRoot.Elements())
                {
                    // JjffList is not created here; it must already hold one entry for each code
                    // used in the file.
                    var lstJjff = GlobalZaoJia.gSet.DeData.JjffList;
                    // Split keeps empty pieces, so the Markup 1,2, gives 1, 2 and an empty string.
                    // The empty string is skipped below.
                    var lstMakrup = xElement.Attribute("Markup").Value.Split(',').ToList();
                    foreach (var itemmarkup in lstMakrup)
                    {
                        if (string.IsNullOrEmpty(itemmarkup))
                            continue;
                        // int.Parse throws on a code that is not a number. First throws
                        // InvalidOperationException when no Jjff has that code. Either case ends
                        // the process through the catch.
                        Func<Jjff, bool> fuc = (o) => (int)o.eJjff == int.Parse(itemmarkup);
                        // ToList runs inside the markup loop, so each code gets its own separate
                        // list of Jjcx objects, even when several codes share one element. If two
                        // groups name the same code, the later group replaces the earlier list.
                        // Qfid and Zyid use Convert.ToInt32, Fl uses Convert.ToDecimal, and Jsxh
                        // goes through StringToInt.
                        lstJjff.First(fuc).JjcxList = xElement.Elements().Select
                            (objectgclx => new Jjcx
                            {
                                Gclx = objectgclx.Attribute("Gclx").Value,
                                Qfid = Convert.ToInt32(objectgclx.Attribute("Qfid").Value),
                                Zyid = Convert.ToInt32(objectgclx.Attribute("Zyid").Value),
                                Jjyj = objectgclx.Attribute("Jjyj").Value,
                                LstJjcxMx = objectgclx.Elements().Select(xelementmx => new JjcxMx
                                {

                                    Xh = xelementmx.Attribute("Xh").Value,
                                    Fybh = xelementmx.Attribute("Fybh").Value,
                                    Fymc = xelementmx.Attribute("Fymc").Value,
                                    Jsyj = xelementmx.Attribute("Jsyj").Value,
                                    Jsgs = xelementmx.Attribute("Jsgs").Value,
                                    Sjgs = xelementmx.Attribute("Sjgs").Value,
                                    Fl = Convert.ToDecimal(xelementmx.Attribute("Fl").Value),
                                    Bz = xelementmx.Attribute("Bz").Value,
                                    Jsxh = xelementmx.Attribute("Jsxh").Value.StringToInt(),

                                }).ToList()
                            }).ToList();
                    }
                }

            }
            catch (Exception ex)
            {
                // Only the exception message is logged. The dialog text is fixed, so the log is
                // the only record of the cause.
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                System.Windows.MessageBox.Show(
                    "读取定额计价程序配置文件错误", "提示",
                             System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// 获取DE数据FL值信息
        /// </summary>
        public void GetDEDataFLInfo()
        {
            // Fills fee-rate data from DeData_Fl.xml onto existing Jjff entries and their JsffList
            // entries. Codes are taken from two levels of comma-separated Markup lists: one on
            // each root child and one on each JSFF child.
            try
            {
                // The fee-rate file sits next to the other definition files in DataDir\Config.
                var file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\DeData_Fl.xml");
                var xml = new XmlHelper(file, false);

                // Each root child is one group of method codes. JSFF is required inside it, while
                // FlbzInfo, GclxDy and CsDq are optional.
                foreach (var xElement in xml.xDocRoot.Elements())
                {
                    // JjffList, and the JsffList inside each entry, must already be populated;
                    // lookups use First and throw when a code has no entry.
                    var lstJjff = GlobalZaoJia.gSet.DeData.JjffList;
                    // Empty pieces from a trailing comma are skipped below.
                    var lstMakrup = xElement.Attribute("Markup").Value.Split(',').ToList();
                    foreach (var itemmarkup in lstMakrup)
                    {
                        if (string.IsNullOrEmpty(itemmarkup))
                            continue;
                        // The JSFF element must exist. If it is null, calling Elements on it
                        // throws NullReferenceException and ends the process.
                        XElement xelementJSFFList = xElement.Element("JSFF");
                        // Each JSFF child targets the calculation methods listed in its own
                        // Markup, within the current method code.
                        foreach (var xelementJSFF in xelementJSFFList.Elements())
                        {
                            //对应计算方法Markup
                            var lstJsffmarkup = xelementJSFF.Attribute("Markup").Value.Split(',').ToList();
                            // The sections are parsed again for every pair of method code and
                            // calculation code. Example: an outer Markup of 1,2 and an inner
                            // Markup of 1,2 give four targets, each assigned its own new list.
                            foreach (var JsffMarkUp in lstJsffmarkup)
                            {
                                if (string.IsNullOrEmpty(JsffMarkUp))
                                    continue;
                                // JjcxFl is optional. When it is absent, the target's existing
                                // JjcxFlList is left as it was.
                                XElement xelementJjcxFlList = xelementJSFF.Element("JjcxFl");
                                if (xelementJjcxFlList != null)
                                    lstJjff.First(o => (int)o.eJjff == int.Parse(itemmarkup))
                                        .JsffList.First(h => (int)h.eJsff == int.Parse(JsffMarkUp)).JjcxFlList =
                                        xelementJjcxFlList.Elements().Select(jjcxitem =>
                                        {
                                            // Builds each JjcxFl step by step, so that one
                                            // attribute can fall back instead of throwing.
                                            JjcxFl item = new JjcxFl();
                                            // Qfid must be an integer; Gclx and Mc are kept as
                                            // read.
                                            item.Qfid = int.Parse(jjcxitem.Attribute("Qfid").Value);
                                            item.Gclx = jjcxitem.Attribute("Gclx").Value;

                                            item.Mc = jjcxitem.Attribute("Mc").Value;
                                            // Fybh is the only optional attribute in this block.
                                            // When it is missing, the entry gets the literal text
                                            // error instead of failing the load.
                                            item.Fybh = jjcxitem.Attribute("Fybh") == null
                                                ? "error"
                                                : jjcxitem.Attribute("Fybh").Value;
                                            item.Lb = jjcxitem.Attribute("Lb").Value;
                                            //分类
                                            item.FlList = jjcxitem.Attribute("Fl").Value.ToString().Split(',').ToList();
                                            item.Fl = 0;
                                            // Fdz is split on commas in the same way, so its
                                            // entries line up by position with FlList.
                                            item.Fdz = jjcxitem.Attribute("Fdz").Value.ToString().Split(',').ToList();
                                            item.Qfsm = jjcxitem.Attribute("Qfsm").Value;
                                            // IsDuoFl must be true or false for bool.Parse; CkFl
                                            // and Flbz stay strings.
                                            item.IsDuoFl = bool.Parse(jjcxitem.Attribute("IsDuoFl").Value);
                                            item.CkFl = jjcxitem.Attribute("CkFl").Value;
                                            item.Flbz = jjcxitem.Attribute("Flbz").Value;

                                            return item;
                                        }
                                        ).ToList();
                                // GfFl is optional. Each child of GfFl becomes a dictionary entry
                                // keyed by its Mc and holds the list of its own children.
                                // ToDictionary throws ArgumentException when two children share an
                                // Mc, which ends the process.
                                XElement xelementGfFList = xelementJSFF.Element("GfFl");
                                if (xelementGfFList != null)
                                    lstJjff.First(o => (int)o.eJjff == int.Parse(itemmarkup))
                                        .JsffList.First(h => (int)h.eJsff == int.Parse(JsffMarkUp)).GfFlList =
                                        xelementGfFList.Elements().Select(xelementFL => new
                                        {
                                            Key = xelementFL.Attribute("Mc").Value,
                                            Value = xelementFL.Elements().Select(gffl => new GfFl()
                                            {
                                                Gclx = gffl.Attribute("Gclx").Value,
                                                Mc = gffl.Attribute("Mc").Value,
                                                Markup = gffl.Attribute("Markup").Value,
                                                Fl = decimal.Parse(gffl.Attribute("Fl").Value),
                                                IsDuoFl =
                                                    bool.Parse(gffl.Attribute("IsDuoFl").Value),
                                                CkFl = gffl.Attribute("CkFl").Value,
                                                Bz = gffl.Attribute("Bz").Value,
                                            }).ToList()
                                        }
                                        ).ToDictionary(k => k.Key, v => v.Value);

                                // CsFl is optional. Its rows keep Jsjc, CkFl, Dq and Bz as strings
                                // and parse Fl as a decimal.
                                XElement xelementCsFList = xelementJSFF.Element("CsFl");
                                if (xelementCsFList != null)
                                    lstJjff.First(o => (int)o.eJjff == int.Parse(itemmarkup))
                                        .JsffList.First(h => (int)h.eJsff == int.Parse(JsffMarkUp)).CsFlList =
                                        xelementCsFList.Elements().Select(csfl => new CsFl()
                                        {
                                            Gclx = csfl.Attribute("Gclx").Value,
                                            Mc = csfl.Attribute("Mc").Value,
                                            Jsjc = csfl.Attribute("Jsjc").Value,
                                            Fl = decimal.Parse(csfl.Attribute("Fl").Value),
                                            IsDuoFl =
                                                bool.Parse(csfl.Attribute("IsDuoFl").Value),
                                            CkFl = csfl.Attribute("CkFl").Value,
                                            Dq = csfl.Attribute("Dq").Value,
                                            Bz = csfl.Attribute("Bz").Value,
                                        }).ToList();
                            }

                        }
                        //费率表
                        XElement xelementFLbzInfo = xElement.Element("FlbzInfo");
                        // FlbzInfo is read once for each method code, outside the JSFF loop, and
                        // goes only to the Jsff entry whose eJsff is 增值税一般计税. An Fl of 无 is read
                        // as 0 before decimal.Parse; any other non-numeric Fl throws.
                        if (xelementFLbzInfo != null)
                            lstJjff.First(o => (int)o.eJjff == int.Parse(itemmarkup))
                                   .JsffList.First(h => h.eJsff == EnumJSFF.增值税一般计税).jjcxFlBcs =
                                           xelementFLbzInfo.Elements().Select(xelementFL => new PricingFeeCategory()
                                           {
                                               Mc = xelementFL.Attribute("Mc").Value,
                                               Base = xelementFL.Attribute("Base").Value,
                                               jjcxFlBcItems = xelementFL.Elements().Select(gffl => new PricingFeeCategoryItem()
                                               {
                                                   Mc = gffl.Attribute("Mc").Value,
                                                   Fl =
                                                       decimal.Parse(gffl.Attribute("Fl").Value == "无"
                                                           ? "0"
                                                           : gffl.Attribute("Fl").Value),
                                                   Fdz = gffl.Attribute("Fdz").Value,
                                                   Flxx = gffl.Attribute("Flxx").Value,
                                               }).ToList()
                                           }
                                           ).ToList();
                        // 工程类型对应列表
                        XElement xelementGcLxDy = xElement.Element("GclxDy");
                        // GclxDy sets the Jjff-level GclxdyList for each code, with Qfid parsed as
                        // an integer and the other fields kept as strings.
                        if (xelementGcLxDy != null)
                            lstJjff.First(o => (int)o.eJjff == int.Parse(itemmarkup))
                                                .GclxdyList = xelementGcLxDy.Elements().Select(xelementFl => new Gclxdy
                                                {
                                                    Gclx = xelementFl.Attribute("Gclx").Value,
                                                    Qfid = int.Parse(xelementFl.Attribute("Qfid").Value),
                                                    CsDy = xelementFl.Attribute("CsDy").Value,
                                                    AqwmDy = xelementFl.Attribute("AqwmDy").Value,
                                                    GfDy = xelementFl.Attribute("GfDy").Value,
                                                    Zy = xelementFl.Attribute("Zy").Value
                                                }).ToList();
                        // Without CsDq the loop moves on to the next code and leaves that code's
                        // CsDqList as it was.
                        if (xElement.Element("CsDq") == null)
                        {
                            continue;
                        }
                        // Each CsDq child contributes only its Dq attribute.
                        XElement xelementCsDqList = xElement.Element("CsDq");
                        if (xelementCsDqList != null)
                            lstJjff.First(o => (int)o.eJjff == int.Parse(itemmarkup))
                                .CsDqList = xelementCsDqList.Elements().Select(csDqitem => new CsDq
                                {
                                    Dq = csDqitem.Attribute("Dq").Value
                                }).ToList();
                    }
                }


            }
            catch (Exception ex)
            {
                // The dialog names the fee-rate file, so this failure can be told apart from the
                // fee-program loader's message.
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                System.Windows.MessageBox.Show(
                    "读取定额费率配置文件错误", "提示",
                             System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                Environment.Exit(0);
            }
        }
        /// <summary>
        /// 获取软件信息配置文件
        /// </summary>
        private void GetSoftInfo()
        {
            // Loads SoftInfo.xml into BasicInfo and Precision; nothing here checks the values.
            try
            {
                var file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\SoftInfo.xml");
                var xml = new XmlHelper(file, false);
                // ElementsToProp turns the BasicInfo children into a SoftInfo_BasicInfo, given the
                // attribute name value. SaveSoftInfo writes it back with PropSavetoElements and
                // the same attribute name.
                GlobalZaoJia.gSet.SoftInfo.BasicInfo = xml.ElementsToProp<SoftInfo_BasicInfo>(xml.XElement("BasicInfo").Elements(), "value");
                // Precision is filled the same way from its own section. No save method in this
                // class writes it back.
                GlobalZaoJia.gSet.SoftInfo.Precision = xml.ElementsToProp<SoftInfo_Precision>(xml.XElement("Precision").Elements(), "value");
                xml = null;
            }

            catch (Exception ex)
            {
                // Logged before the dialog, so the log entry exists even while the dialog is still
                // open.
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                System.Windows.MessageBox.Show(
                    "读取软件信息配置文件错误", "提示",
                             System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                Environment.Exit(0);
            }

        }

        /// <summary>
        /// Loads the other-items tree and the labour, material and machinery tree layouts from
        /// UI.xml into gSet.UI. Either tree section may be absent, and then the current list is
        /// kept.
        /// </summary>
        private void GetUIInfo()
        {
            try
            {
                // UI.xml is the same file SaveConfigUserUI opens and saves.
                var file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\UI.xml");
                var xml = new XmlHelper(file, false);
                // Element returns null when QtxmTree is missing under Qtxm, and the null check
                // below then skips the assignment.
                XElement xelementQtx = xml.XElement("Qtxm").Element("QtxmTree");
                if (xelementQtx != null)
                    GlobalZaoJia.gSet.UI.QtxmUI.QtxmList = xelementQtx.Elements().
                        Select(qtxmitem => new QtxmList
                        {
                            Name = qtxmitem.Attribute("Mc").Value,
                            Cch = int.Parse(qtxmitem.Attribute("Cch").Value),
                            Visible = bool.Parse(qtxmitem.Attribute("Visible").Value)
                        }).ToList();

                //人材机弹出窗口树
                XElement xelementHz = xml.XElement("RcjHz").Element("RcjTree");
                // Lever, RcjLb and Visible must parse, or the whole load ends. Leibie is kept as a
                // string.
                if (xelementHz != null)
                    GlobalZaoJia.gSet.UI.RcjHzUI.ListRcjTree = xelementHz.Elements().
                        Select(qtxmitem => new RcjHzTree_UI
                        {
                            Leibie = qtxmitem.Attribute("Leibie").Value,
                            Lever = int.Parse(qtxmitem.Attribute("Lever").Value),
                            RcjLb = int.Parse(qtxmitem.Attribute("RcjLb").Value),
                            Visible = bool.Parse(qtxmitem.Attribute("Visible").Value)
                        }).ToList();

                xml = null;
            }
            catch (Exception ex)
            {
                // Here the dialog comes before the log call, so nothing is written to the log
                // until the user dismisses it.
                System.Windows.MessageBox.Show(
                "读取界面配置配置文件错误", "提示",
                         System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                Environment.Exit(0);
            }
        }
        /// <summary>
        /// Loads the BasicInfo element of Version.xml into XtSet_Version. GetSavePathInfo later
        /// reads IntSoft from it.
        /// </summary>
        private void GetVersionInfo()
        {
            try
            {
                string file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\Version.xml");
                var xml = new XmlHelper(file, false);
                // This is the single-element form of ElementsToProp, as used for Save and Dog.
                // SaveVersionInfo writes the object back with PropSavetoElementAttrs.
                GlobalZaoJia.gSet.Version = xml.ElementsToProp<XtSet_Version>(xml.XElement("BasicInfo"));
                xml = null;
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(
                    "读取软件版本配置文件错误", "提示",
                             System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                // Ending the process here means gSet.Version is never left half-loaded for
                // GetSavePathInfo.
                Environment.Exit(0);
            }
        }
        /// <summary>
        /// 获取用户配置信息文件
        /// </summary>
        ///
        public void GetConfigUserDef(string FilePath = "")
        {
            // Loads user settings from the default UserDef.xml or from a given file. It then fills
            // in missing default and Visibility attributes under Basic and saves the file when
            // anything was added.
            try
            {
                //检查后台独立配置文件是否完整设置文件是否完整，不完整则需补齐后保存
                var bol_resave_usersetting = false;
                string file = String.Empty;
                // ReadAllSettings passes an empty string, which selects
                // DataDir\Config\UserDef.xml. Any other string is used as the file path itself.
                if (FilePath == "")
                {
                    file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\UserDef.xml");
                }
                else
                {
                    file = FilePath;
                }
                // All later reads and the possible save at the end use this same file, so a custom
                // FilePath is also the file that gets repaired.
                var xml = new XmlHelper(file, false);
                // Basic, Colors and Save are each replaced with new objects built from their
                // sections.
                GlobalZaoJia.gSet.UserDef.Basic = xml.ElementsToProp<UserDefBasic>(xml.XElement("Basic").Elements(), "value");
                GlobalZaoJia.gSet.UserDef.Colors = xml.ElementsToProp<UserDef_Colors>(xml.XElement("Colors").Elements(), "value");
                GlobalZaoJia.gSet.UserDef.Save = xml.ElementsToProp<UserDef_Save>(xml.XElement("Save"));

                // Each child of Fonts is matched by element name to a UserDef_Fonts property.
                // Children whose names match no property are skipped without error.
                foreach (var xElement in xml.XElement("Fonts").Elements())
                {
                    var tpeuserdeffont = typeof(UserDef_Fonts);
                    var arrpropertyinfo = tpeuserdeffont.GetProperties();
                    var voj = arrpropertyinfo.FirstOrDefault(h => h.Name == xElement.Name);
                    // SetValue writes into the existing Fonts object, so UserDef.Fonts must
                    // already be non-null. Properties with no matching element keep their values.
                    if (voj != null)
                        voj.SetValue(GlobalZaoJia.gSet.UserDef.Fonts
                            , xml.ElementsToProp<UserDef_FontStyle>(xElement), null);
                }

                //常用单位
                GlobalZaoJia.gSet.UserDef.lstCydw = xml.XElement("CyDwList").Elements().Select(
                    xel => new UserDef_CyDwList
                    {
                        Name = xel.Attribute("Mc").Value,
                    }).ToList();

                //单位位数
                GlobalZaoJia.gSet.UserDef.lstDwWs = xml.XElement("DwWsList").Elements().Select(
                   xel => new UserDef_DwWsList
                   {
                       Name = xel.Attribute("Mc").Value,
                       ws = int.Parse(xel.Attribute("ws").Value),
                   }).ToList();


                //清单界面列设置
                var xelement = xml.XElement("Qdxm").Element("ColSet");
                // The Qdxm column set is optional. When it is present, each row needs Mc, Key and
                // three boolean attributes.
                if (xelement != null)
                    GlobalZaoJia.gSet.UserDef.QdxmColSet = xelement.Elements().Select(
                        xel => new ColSet
                        {
                            Name = xel.Attribute("Mc").Value,
                            Key = xel.Attribute("Key").Value,
                            IsSet = bool.Parse(xel.Attribute("IsSet").Value),
                            Visible = bool.Parse(xel.Attribute("Visible").Value),
                            Default = bool.Parse(xel.Attribute("Default").Value),

                        }).ToList();
                //报表提示信息
                XElement reportEle = xml.XElement("ReportTips").Element("ReportTip");
                // ReportTip is optional. Its rows are written back only by
                // SaveConfigUserDefRepotTip.
                if (reportEle != null)
                    GlobalZaoJia.gSet.UserDef.ReportSetTips = reportEle.Elements().Select(
                    xel => new ReportTip
                    {
                        Name = xel.Attribute("Mc").Value,
                        IsSet = bool.Parse(xel.Attribute("IsSet").Value),
                        Default = bool.Parse(xel.Attribute("Default").Value),
                        Key = xel.Attribute("Key").Value,

                    }).ToList();
                //措施界面列设置
                var xelementMX = xml.XElement("Csxm").Element("ColSet");
                // The Csxm column settings use the same ColSet shape as Qdxm, read from their own
                // section.
                if (xelementMX != null)
                    GlobalZaoJia.gSet.UserDef.CsxmColSet = xelementMX.Elements().Select(
                        xel => new ColSet
                        {
                            Name = xel.Attribute("Mc").Value,
                            Key = xel.Attribute("Key").Value,
                            IsSet = bool.Parse(xel.Attribute("IsSet").Value),
                            Visible = bool.Parse(xel.Attribute("Visible").Value),
                            Default = bool.Parse(xel.Attribute("Default").Value)
                        }).ToList();

                //狗信息
                GlobalZaoJia.gSet.UserDef.Dog = xml.ElementsToProp<UserDef_Dog>(xml.XElement("Dog"));
                // This runs after Basic has already been parsed, so the attributes added here
                // change only the file and the next load. Each child must still have a value
                // attribute, because its text is copied as the initial default.
                foreach (var item in xml.XElement("Basic").Elements())
                {
                    if (item.Attribute("default") == null)
                    {
                        item.SetAttributeValue("default", item.Attribute("value").Value);
                        // A missing Visibility attribute is added as Collapsed. Any addition sets
                        // the flag so the file is saved only when it actually changed.
                        bol_resave_usersetting = true;
                    }

                    if (item.Attribute("Visibility") == null)
                    {
                        item.SetAttributeValue("Visibility", "Collapsed");
                        bol_resave_usersetting = true;
                    }
                }
                if (bol_resave_usersetting)
                {
                    // Saves through save(true), unlike the other save calls in this class, which
                    // pass false.
                    xml.save(true);
                }
                xml = null;
            }

            catch (Exception ex)
            {
                // Any failure in the user settings also ends the process, so a broken UserDef.xml
                // stops startup.
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                System.Windows.MessageBox.Show("读取用户配置文件错误", "提示",
                             System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Asterisk);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// 保存定额设置信息
        /// </summary>
        public bool SaveConfigDeData()
        {
            // Writes DeList back by position: the i-th in-memory entry goes to the i-th child element
            // of DeList. The file must keep the order it was loaded in, and every attribute named
            // below must exist on each node, or the indexer returns null and the write throws.
            var returnSaveAll = true;
            // Every failure, including an index past the end of the file's elements, is caught and
            // turned into a false result after a dialog.
            try
            {
                // This is the same DeData.xml that GetDEKDataInfo reads.
                string file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\DeData.xml");
                var xml = new XmlHelper(file, false);
                // The save side uses the XmlDocument API through GetNode, while the load side uses
                // XElement.
                var deListElements = xml.GetNode("DeList").ChildNodes.OfType<XmlElement>().ToList();
                // The loop runs over the in-memory count. If the file has fewer DeList elements,
                // deListElements[i] throws ArgumentOutOfRangeException. If it has more, the extra
                // elements stay untouched.
                for (int i = 0; i < GlobalZaoJia.gSet.DeData.DeList.Count; i++)
                {
                    XmlAttributeCollection xmlAttributesCollDeList =
                        deListElements[i].Attributes;
                    // Only element children are counted, so comments and other non-element nodes
                    // do not shift the index.
                    if (xmlAttributesCollDeList == null)
                        continue;
                    // Alias is read at load time but is not among the attributes written here, so
                    // its value in the file stays as it is.
                    xmlAttributesCollDeList["DekId"].Value = GlobalZaoJia.gSet.DeData.DeList[i].DekId;
                    xmlAttributesCollDeList["DekMc"].Value = GlobalZaoJia.gSet.DeData.DeList[i].DekMc;
                    xmlAttributesCollDeList["Tzz"].Value = GlobalZaoJia.gSet.DeData.DeList[i].Tzz;
                    xmlAttributesCollDeList["Zybj"].Value = GlobalZaoJia.gSet.DeData.DeList[i].Zybj;
                    // bool.ToString writes True or False, which bool.Parse reads back on the next
                    // load.
                    xmlAttributesCollDeList["IsRemove"].Value = GlobalZaoJia.gSet.DeData.DeList[i].IsRemove.ToString();
                    xmlAttributesCollDeList["DeFilePath"].Value =
                        GlobalZaoJia.gSet.DeData.DeList[i].DeFilePath;
                    // Isxz holds the file-existence result computed at load time, so the file
                    // records whether the library file was found.
                    xmlAttributesCollDeList["Isxz"].Value = GlobalZaoJia.gSet.DeData.DeList[i].Isxz.ToString();
                }
                // All changes are kept in memory until this single save, so a failure part-way
                // through the loop writes nothing.
                xml.save(false);
                xml = null;
                // The flag was already true; only the catch sets it to false.
                returnSaveAll = true;
            }

            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                System.Windows.MessageBox.Show("保存定额信息配置文件错误", "提示",
                               System.Windows.MessageBoxButton.OK,
                         System.Windows.MessageBoxImage.Asterisk);
                returnSaveAll = false;
            }
            return returnSaveAll;
        }

        /// <summary>
        /// 保存用户信息
        /// </summary>
        public bool SaveConfigUserDef()
        {
            // Writes most user sections back to UserDef.xml in one save. Colors and ReportTips are
            // not written here.
            var returnSaveAll = true;
            try
            {
                string file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\UserDef.xml");
                var xml = new XmlHelper(file, false);
                //常用基本配置信息
                xml.PropSavetoElements<UserDefBasic>(xml.GetNode("Basic"), GlobalZaoJia.gSet.UserDef.Basic, "value");
                // Both unit lists are written with Dw as the item argument to ListSavetoElements.
                xml.ListSavetoElements<UserDef_CyDwList>(xml.GetNode("CyDwList"), GlobalZaoJia.gSet.UserDef.lstCydw, "Dw");
                xml.ListSavetoElements<UserDef_DwWsList>(xml.GetNode("DwWsList"), GlobalZaoJia.gSet.UserDef.lstDwWs, "Dw");
                // This includes SavePath, so a default folder chosen by GetSavePathInfo reaches
                // the file only through this call.
                xml.PropSavetoElementAttrs<UserDef_Save>(xml.GetNode("Save"), GlobalZaoJia.gSet.UserDef.Save);
                //保存字体
                xml.PropSavetoElementAttrs<UserDef_FontStyle>(xml.GetNode("Fonts/YssFont"), GlobalZaoJia.gSet.UserDef.Fonts.YssFont);
                // Only YssFont and JssFont are written, even though loading accepts any Fonts
                // child that matches a property.
                xml.PropSavetoElementAttrs<UserDef_FontStyle>(xml.GetNode("Fonts/JssFont"), GlobalZaoJia.gSet.UserDef.Fonts.JssFont);

                //保存狗数据
                xml.PropSavetoElementAttrs<UserDef_Dog>(xml.GetNode("Dog"), GlobalZaoJia.gSet.UserDef.Dog);

                //清单保存界面列设置
                xml.ListSavetoElements<ColSet>(xml.GetNode("Qdxm").
                    SelectSingleNode("ColSet"), GlobalZaoJia.gSet.UserDef.QdxmColSet,
                    "ColSetItem");

                //措施界面列设置
                xml.ListSavetoElements<ColSet>(xml.GetNode("Csxm").
                    SelectSingleNode("ColSet"), GlobalZaoJia.gSet.UserDef.CsxmColSet,
                    "ColSetItem");

                // Nothing reaches the file until this save. A failure at any earlier step leaves
                // UserDef.xml unchanged and returns false.
                xml.save(false);
                xml = null;
                returnSaveAll = true;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                System.Windows.MessageBox.Show("保存用户配置文件错误", "提示",
                             System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Asterisk);
                returnSaveAll = false;
            }
            return returnSaveAll;
        }

        /// <summary>
        /// 保存用户信息
        /// </summary>
        public bool SaveConfigUserDefBasicSingle(string Name)
        {
            // Writes one Basic property, found by name through reflection, into the value
            // attribute of the matching element in UserDef.xml.
            var tpeuserdefbasic = typeof(UserDefBasic);
            var arrpropertyinfo = tpeuserdefbasic.GetProperties();
            var voj = arrpropertyinfo.FirstOrDefault(o => o.Name == Name);
            // An unknown property name is logged and returns false without touching the file.
            if (voj == null)
            {
                GlobalZaoJia.WriteLog("保存单个配置文件出错（SaveConfigUserDefBasicSingle）：" + Name);
                return false;
            }

            // ToString on a null property value throws. There is no try block here, so that
            // exception reaches the caller.
            var value = voj.GetValue(GlobalZaoJia.gSet.UserDef.Basic, null).ToString();
            voj = null;

            string file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\UserDef.xml");
            var xml = new XmlHelper(file, false);
            //常用基本配置信息
            var Node = xml.GetNode("Basic").SelectSingleNode(Name) as XmlElement;
            // A missing element is only logged, and the method still returns true.
            if (Node == null)
            {
                GlobalZaoJia.WriteLog("配置文件缺少字段（SaveConfigUserDefBasicSingle）：" + Name);
            }
            else
            {
                // Only the value attribute changes; the default and Visibility attributes added
                // during loading are left as they are.
                Node.SetAttribute("value", value);
                xml.save(false);
            }
            xml = null;

            return true;
        }

        /// <summary>
        /// Qdlb 0 sets the frozen-column count for the bill list; any other value sets it for the
        /// measures list. Example: Qdlb 1 with 3 stores 3 in CsFrozenCol and saves that one field.
        /// </summary>
        public void SaveConfigUserDefFrozenColNumSingle(int Qdlb, string FrozenNum)
        {
            try
            {
                if (Qdlb != 0)
                {
                    // The in-memory value is set before the save, so it stays changed even if the
                    // save fails.
                    GlobalZaoJia.gSet.UserDef.Basic.CsFrozenCol = FrozenNum;
                    SaveConfigUserDefBasicSingle("CsFrozenCol");
                }
                else
                {
                    GlobalZaoJia.gSet.UserDef.Basic.QdFrozenCol = FrozenNum;
                    SaveConfigUserDefBasicSingle("QdFrozenCol");
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged here: no dialog is shown and the process keeps running.
                GlobalZaoJia.WriteLog("SaveConfigUserDefFrozenColNumSingle:" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// 保存常用单位
        /// </summary>
        public bool SaveConfigUserDefLstCydw()
        {
            // Writes only CyDwList back. There is no try block, so the method returns true
            // whenever it does not throw.
            string file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\UserDef.xml");
            var xml = new XmlHelper(file, false);
            xml.ListSavetoElements<UserDef_CyDwList>(xml.GetNode("CyDwList"), GlobalZaoJia.gSet.UserDef.lstCydw, "Dw");
            xml.save(false);
            xml = null;

            return true;
        }
        /// <summary>
        /// 保存字体配置文件
        /// </summary>
        public bool SaveConfigUserDefFont()
        {
            // Writes only the two font entries; other Fonts children in the file keep their
            // current attributes.
            string file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\UserDef.xml");
            var xml = new XmlHelper(file, false);
            //保存字体
            xml.PropSavetoElementAttrs<UserDef_FontStyle>(xml.GetNode("Fonts/YssFont"), GlobalZaoJia.gSet.UserDef.Fonts.YssFont);
            xml.PropSavetoElementAttrs<UserDef_FontStyle>(xml.GetNode("Fonts/JssFont"), GlobalZaoJia.gSet.UserDef.Fonts.JssFont);
            xml.save(false);
            xml = null;

            return true;
        }
        /// <summary>
        /// 保存报表提示设置
        /// </summary>
        public bool SaveConfigUserDefRepotTip()
        {
            // The ReportTip rows are written as ReportTipItem elements under ReportTips.
            string file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\UserDef.xml");
            var xml = new XmlHelper(file, false);
            xml.ListSavetoElements<ReportTip>(xml.GetNode("ReportTips").SelectSingleNode("ReportTip"),
                GlobalZaoJia.gSet.UserDef.ReportSetTips, "ReportTipItem");
            xml.save(false);
            xml = null;
            return true;
        }
        /// <summary>
        /// 保存界面UI设置
        /// </summary>
        public bool SaveConfigUserUI()
        {
            // Opens UI.xml through the integer-argument XmlHelper constructor and saves it without
            // writing any gSet.UI values. It returns false only when that throws.
            bool returnSaveAll = true;
            try
            {
                string file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\UI.xml");
                var xml = new XmlHelper(file, 1);
                xml.save(false);
                returnSaveAll = true;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                System.Windows.MessageBox.Show("保存界面配置文件错误", "提示",
                                System.Windows.MessageBoxButton.OK,
                            System.Windows.MessageBoxImage.Asterisk);
                returnSaveAll = false;
            }
            return returnSaveAll;
        }

        /// <summary>
        /// Writes only BasicInfo back to SoftInfo.xml. The Precision values loaded by GetSoftInfo
        /// are not saved by this method.
        /// </summary>
        public bool SaveSoftInfo()
        {
            string file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\SoftInfo.xml");
            var xml = new XmlHelper(file, 1);
            xml.PropSavetoElements<SoftInfo_BasicInfo>(xml.GetNode("BasicInfo"), GlobalZaoJia.gSet.SoftInfo.BasicInfo, "value");
            xml.save(false);
            xml = null;
            return true;
        }

        /// <summary>
        /// 编写软件版本信息
        /// </summary>
        public bool SaveVersionInfo()
        {
            // Writes gSet.Version to the BasicInfo element of Version.xml. There is no try block,
            // so errors reach the caller instead of returning false.
            string file = System.IO.Path.Combine(DirHelper.DataDir, "Config\\Version.xml");
            var xml = new XmlHelper(file, false);
            xml.PropSavetoElementAttrs<XtSet_Version>(xml.GetNode("BasicInfo"), GlobalZaoJia.gSet.Version);
            xml.save(false);
            xml = null;
            return true;
        }
    }
}
