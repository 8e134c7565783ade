/*
 * Loads the program's XML configuration files into the shared GlobalZaoJia.gSet object and writes
 * selected parts of that object back to the same files. Settings is a lazily created single
 * instance that keeps no data of its own. Every loader and saver works on GlobalZaoJia.gSet
 * directly, so data flows from file to gSet on load and from gSet to file on save. ReadAllSettings
 * fixes the load order: the DeData lists come first, then the pricing-procedure and rate loaders
 * attach data to entries already in DeData.JjffList, and the save path is resolved last because it
 * needs both UserDef.Save and Version. A failing loader logs, shows a message box and ends the
 * process, while a saver either catches, logs and returns false, or has no catch and lets the
 * exception reach its caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using Xml=BeldeDor.Win.ZaoJia.Common.Helpers.XmlHelper;
using System.Drawing;
using System.Data;
using System.IO;
using System.Xml.Linq;
using System.Xml;

namespace BeldeDor.Win.ZaoJiaSJ.Models
{
    /// <summary>
    /// 配置类
    /// </summary>
    public class Settings
    {
        /// <summary>
        /// The one shared instance handed out by getInstance. It stays null until the first call,
        /// and after that every call returns this same object.
        /// </summary>
        private static Settings Softsettings;

        /// <summary>
        /// Private, so the only way to obtain a Settings object is through getInstance.
        /// </summary>
        private Settings()
        {
        }

        public static Settings getInstance()
        {
            // Creation is lazy. The first call builds the instance, and later calls skip this
            // branch and return the stored object unchanged.
            if (Settings.Softsettings == null)
            {
                Settings.Softsettings = new Settings();
            }
            return Settings.Softsettings;
        }
        /// <summary>
        /// 读取配置文件
        /// </summary>
        public void ReadAllSettings()
        {
            // The order of these calls matters. GetJJCXDataInfo and GetDEDataFLInfo look up
            // entries in DeData.JjffList and JsffList by numeric code and call First on them.
            // Those lists are not filled anywhere in this class, so they must already hold
            // matching entries before this method runs, or First throws and the loader exits the
            // process.
            GetDEKDataInfo();
            GetJJCXDataInfo();
            GetDEDataFLInfo();

            // GetConfigUserDef fills UserDef.Save, which GetSavePathInfo checks at the end. Moving
            // GetSavePathInfo above this call would make it test a save path that has not been
            // loaded yet.
            GetConfigUserDef();
            GetUIInfo();
            GetSoftInfo();

            // GetVersionInfo sets gSet.Version before GetSavePathInfo, which reads Version.IntSoft
            // to choose the name of the default project folder.
            GetGCInfo();
            GetVersionInfo();
            // Runs last so that both the user's stored save path and the version flag are already
            // in place when a missing folder is replaced.
            GetSavePathInfo();
        }


        #region

        /// <summary>
        /// 工程项目信息配置
        /// </summary>
        private void GetGCInfo()
        {
            // Reads each child of the GcxxType element into one XtSet_Gcxx entry. This file is
            // resolved under DirHelper.RootDir, unlike the others, which sit under DataDir\Config.
            // A child without Bh, Mc or Description makes .Value throw on a null attribute, and
            // the catch below handles it.
            try
            {
                string path = Path.Combine(DirHelper.RootDir, "Data\\公用\\Gcxx.xml");
                Xml xhelper = new Xml(path, false);
                GlobalZaoJia.gSet.GcxxBm = xhelper.XElement("GcxxType").Elements().Select(
               xelement => new XtSet_Gcxx()
               {
                   Bh = xelement.Attribute("Bh").Value,
                   Mc = xelement.Attribute("Mc").Value,
                   Description = xelement.Attribute("Description").Value
               }
               ).ToList();

                path = null;
                xhelper = null;
            }
            catch (Exception ex)
            {
                // Every loader in this class follows the same failure pattern: log, show a dialog,
                // then call Environment.Exit(0). The exit code is 0 even though loading failed,
                // and nothing after the failed call in ReadAllSettings runs.
                GlobalZaoJia.WriteLog("加载文件错误(工程信息编码)，原因：" + ex.Message);
                MessageBox.Show("加载文件错误(工程信息编码)，原因：" + ex.Message, "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                  Environment.Exit(0);
            }
        }

        #endregion

        #region
  
        //预算书存盘路径
        private void GetSavePathInfo()
        {
            // Acts only when a save path is set but the folder no longer exists. An empty path
            // stays empty, and an existing folder is kept as the user chose it.
            if (!string.IsNullOrEmpty(GlobalZaoJia.gSet.UserDef.Save.SavePath))
            {
                if (Directory.Exists(GlobalZaoJia.gSet.UserDef.Save.SavePath) == false)
                {
                    string path = string.Empty;
                    string dir = DirHelper.RootDir;
                    // Steps past a trailing backslash before taking the parent. For RootDir
                    // "D:\App\", GetParent gives "D:\App", and the next step gives "D:\". Without
                    // this step, the default folder would land inside the program's own directory
                    // instead of next to it.
                    if (dir.Right(1) == "\\")
                    {
                        dir =(Directory.GetParent(DirHelper.RootDir)).FullName;
                    }
                    // Takes the parent of the program directory, for example "D:\App" becomes
                    // "D:\". If the directory is already a drive root, GetParent returns null, and
                    // the folder is placed in dir itself.
                    DirectoryInfo p = Directory.GetParent(dir);
                    path= p != null ? p.FullName : dir;
                     
                    string DefSavePath = string.Empty;
                    // A null Version or any IntSoft other than 1 selects the fixed folder name.
                    // Only IntSoft == 1 builds a name that includes DirHelper.Area.
                    if (GlobalZaoJia.gSet.Version != null && GlobalZaoJia.gSet.Version.IntSoft == 1)
                    {
                        DefSavePath = Path.Combine(path, "清单大师" + DirHelper.Area + "工程文件");
                    }
                    else
                    {
                        DefSavePath = Path.Combine(path, "Contoso软件4.0工程文件");
                    }
                    // Ensures the default folder exists before it is stored as the save path, so
                    // later saves can write into it directly.
                    if (Directory.Exists(DefSavePath) == false)
                        Directory.CreateDirectory(DefSavePath);
                    //用户修改路径不对时用默认路径
                    GlobalZaoJia.gSet.UserDef.Save.SavePath = DefSavePath;
                    path = null;
                    dir = null;
                    DefSavePath = null;
                }
            }
        }

        //定额数据信息
        private void GetDEKDataInfo()
        {
            try
            {
                // DeData.xml holds several sections: DeList, JjcxBl, JjcxFydm, ZyList, MbList,
                // RcjLbMx, Gzlx and CsJsjc. Each section replaces one DeData list completely, and
                // any earlier contents are dropped.
                string path = Path.Combine(DirHelper.DataDir, "Config\\DeData.xml");
                Xml xhelper = new Xml(path, false);
                // One DeList entry is built per child element. IsRemove and Isxz go through
                // bool.Parse, so each must read "true" or "false" in any letter case. Any other
                // text throws FormatException, which ends the process through the catch.
                GlobalZaoJia.gSet.DeData.DeList =
                    xhelper.XElement("DeList").Elements()
                           .Select(
                               xelementMX =>
                               new DeList()
                               {
                                   DekId = xelementMX.Attribute("DekId").Value,
                                   DekMc = xelementMX.Attribute("DekMc").Value,
                                   Tzz = xelementMX.Attribute("Tzz").Value,
                                   Zybj = xelementMX.Attribute("Zybj").Value,
                                   Alias = xelementMX.Attribute("Alias").Value,
                                   IsRemove = bool.Parse(xelementMX.Attribute("IsRemove").Value),
                                   DeFilePath = xelementMX.Attribute("DeFilePath").Value,
                                   Isxz = bool.Parse(xelementMX.Attribute("Isxz").Value)
                               }) .ToList();
                // The Isxz value just read from the file is overwritten by whether the data file
                // named by DeFilePath exists under DataDir\Dek. The flag therefore reflects the
                // disk at startup, and SaveConfigDeData later writes this checked value back.
                foreach (DeList xelement in GlobalZaoJia.gSet.DeData.DeList)
                {
                    string PathFile = Path.Combine(DirHelper.DataDir, "Dek\\" + xelement.DeFilePath);
                    xelement.Isxz = File.Exists(PathFile);
                }

                //计价处理
                GlobalZaoJia.gSet.DeData.JjcxBlList =
                      xhelper.XElement("JjcxBl").Elements().Select(
                          xelementMX =>
                          new JjcxBl()
                          {
                              Bh = xelementMX.Attribute("Bh").Value,
                              Mc = xelementMX.Attribute("Mc").Value,
                              IsShow = bool.Parse(xelementMX.Attribute("IsShow").Value),
                              Bz = xelementMX.Attribute("Bz").Value
                          }
                      ).ToList();
                // Simple code/name pairs. Each child must carry both Bh and Mc.
                GlobalZaoJia.gSet.DeData.JjcxFydmList =
                      xhelper.XElement("JjcxFydm").Elements().Select(
                          xelementMX =>
                          new JjcxFydm()
                          {
                              Bh = xelementMX.Attribute("Bh").Value,
                              Mc = xelementMX.Attribute("Mc").Value
                          }
                      ).ToList();
                // The GB08 and GB13 attributes are stored as CodeGb08 and CodeGb13. All four
                // attributes are required on every child.
                GlobalZaoJia.gSet.DeData.ZyList =
                      xhelper.XElement("ZyList").Elements().Select(
                          xelementMX =>
                          new ZyList()
                          {
                              Name = xelementMX.Attribute("Name").Value,
                              Markup = xelementMX.Attribute("Markup").Value,
                              CodeGb08 = xelementMX.Attribute("GB08").Value,
                              CodeGb13 = xelementMX.Attribute("GB13").Value

                          }
                      ).ToList();
                //匹配模板文件
                GlobalZaoJia.gSet.DeData.MbList =
                     xhelper.XElement("MbList")
                            .Elements()
                            .Elements()
                            .Select(
                                xelementMX =>
                                new MubanList()
                                {
                                    Jjff = xelementMX.Parent.Attribute("Markup").Value,
                                    Mc = xelementMX.Attribute("Mc").Value,
                                    File = xelementMX.Attribute("File").Value,
                                    DekId = xelementMX.Attribute("DekId").Value,
                                    DiquMark = xelementMX.Attribute("DiquMark").Value,
                                    ZyMark = xelementMX.Attribute("ZyMark").Value
                                })
                            .ToList();
                // RcjLbMx and RcjLb are parsed with int.Parse, so an empty or non-numeric value
                // throws and ends the process.
                GlobalZaoJia.gSet.DeData.RcjMxList = xhelper.XElement("RcjLbMx").Elements().Select(
                    xelementMX =>
                    new DicRcjLbMx()
                        {
                            RcjLbMx = int.Parse(xelementMX.Attribute("RcjLbMx").Value),
                            RcjLbMxMc = xelementMX.Attribute("RcjLbMxMc").Value,
                            RcjLb = int.Parse(xelementMX.Attribute("RcjLb").Value)
                        }
                    ).ToList();
                // Reads two levels deep, like MbList above and CsJsjc below. The direct children
                // of Gzlx are groups carrying a Markup attribute, and each grandchild becomes one
                // entry whose Jjff is copied from its group. For example, a group with Markup "2"
                // and three children gives three Gzlx entries with Jjff "2".
                GlobalZaoJia.gSet.DeData.LstGzlx = xhelper.XElement("Gzlx")
                    .Elements()
                    .Elements()
                    .Select(
                        xelementMX =>
                        new Gzlx()
                        {
                            Jjff = xelementMX.Parent.Attribute("Markup").Value,
                            Mc = xelementMX.Attribute("Mc").Value
                        })
                    .ToList();
                // Same two-level shape as Gzlx: each grandchild under CsJsjc takes its Jjff from
                // the Markup of its parent element.
                GlobalZaoJia.gSet.DeData.listCsJsjc = xhelper.XElement("CsJsjc")
                                                            .Elements()
                                                            .Elements()
                                                            .Select(
                                                                xelementMX =>
                                                                new CsJsjc()
                                                                {
                                                                    Jjff = xelementMX.Parent.Attribute("Markup").Value,
                                                                    Mc = xelementMX.Attribute("Mc").Value
                                                                })
                                                                .ToList();

                xhelper = null;
            }
            catch (Exception ex)
            {
                // Only the exception message goes to the log. The dialog shows a fixed text, so
                // the cause is found only in the log.
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                MessageBox.Show("读取定额数据信息配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                  Environment.Exit(0);
            }
        }

        //定额计价程序配置 
        public void GetJJCXDataInfo()
        {
            try
            {
                // Each root child of DeData_Jjcx.xml describes one set of pricing procedures. Its
                // Markup lists the numeric Jjff codes that share that set.
                string path = Path.Combine(DirHelper.DataDir, "Config\\DeData_Jjcx.xml");
                Xml xHelper = new Xml(path, false);
                foreach (XElement xelement in xHelper.xDocRoot.Elements())
                {
                    Func<Jjff, bool> subif = null;
                    var listjjff = GlobalZaoJia.gSet.DeData.JjffList;
                    // Markup is comma separated. "1,3," yields "1", "3" and an empty string, and
                    // the empty one is skipped below.
                    List<string> itemarry = xelement.Attribute("Markup").Value.Split(',').ToList();

                    foreach (string itemmarkup in itemarry)
                    {
                        if (string.IsNullOrEmpty(itemmarkup))
                            continue;

                        // The predicate compares each Jjff's eJjff enum as an int with the parsed
                        // markup. A non-numeric markup throws FormatException as soon as the
                        // predicate runs.
                        subif = (Jjff o) =>(int)o.eJjff == int.Parse(itemmarkup);

                        // First throws if no JjffList entry has this code. The Select is evaluated
                        // again for each code, so every Jjff gets its own Jjcx and JjcxMx objects,
                        // not shared ones. Assignment replaces the previous list, so if two root
                        // elements name the same code, the later element's list wins.
                        listjjff.First(subif).JjcxList =
                              xelement.Elements().Select(
                                  objectgclx =>
                                  new Jjcx
                                  {
                                      Gclx = objectgclx.Attribute("Gclx").Value,
                                      Qfid =Convert.ToInt32(objectgclx.Attribute("Qfid").Value),
                                      Zyid=Convert.ToInt32(objectgclx.Attribute("Zyid").Value),
                                      DyDekId = objectgclx.Attribute("DyDekId").Value,
                                      Zmfw = objectgclx.Attribute("Zmfw").Value,
                                      LstJjcxMx = objectgclx.Elements().Select(xelementmx =>
                                                                               new JjcxMx()
                                                                               {
                                                                                   Xh =xelementmx.Attribute("Xh").Value,
                                                                                   Fybh =
                                                                                       xelementmx.Attribute("Fybh").Value,
                                                                                   Fymc =
                                                                                      xelementmx.Attribute("Fymc").Value,
                                                                                   Jsyj =
                                                                                       xelementmx.Attribute("Jsyj").Value,
                                                                                   Jsgs =
                                                                                       xelementmx.Attribute("Jsgs").Value,
                                                                                   Sjgs =
                                                                                       xelementmx.Attribute("Sjgs").Value,
                                                                                   Fl =
                                                                                       Convert.ToDecimal(
                                                                                           xelementmx.Attribute("Fl").Value
                                                                                           ),
                                                                                   Bz =
                                                                                       xelementmx.Attribute("Bz").Value,
                                                                                   Jsxh = MathExtension.StringToInt(xelementmx.Attribute("Jsxh").Value)
                                                                               }
                                                                               ).ToList()
                                  }
                                  ).ToList();

                        //费率改造
                        foreach (var itemjjcx in listjjff.First(subif).JjcxList)
                        {
                            // Zmfw holds comma-separated entries of the form "key-range". For
                            // example, "A-1~5,B-7" adds two ranges: A from 1 to 5, and B from 7 to
                            // 7.
                            string zmfwAll = itemjjcx.Zmfw;
                            List<string> lstArr = zmfwAll.Split(',').ToList();

                            foreach (string itemLstArr in lstArr)
                            {
                                // Splits one entry at '-'. Only the first two parts are used.
                                List<string> itemArr = itemLstArr.Split('-').ToList();
                                // An entry without '-' gives a single part and is skipped without
                                // adding any range.
                                if (itemArr.Count > 1)
                                {
                                    string zjbh = itemArr[0];
                                    string zmfw = itemArr[1];
                                    int Fw1 = 0;
                                    int Fw2 = 0;
                                    // A '~' marks a span whose two ends become Fw1 and Fw2.
                                    // Without it, the single number is used for both ends, so "7"
                                    // covers only 7.
                                    if (zmfw.IndexOf("~", StringComparison.Ordinal) >= 0)
                                    {
                                        List<string> rtlist = zmfw.Split('~').ToList();
                                        Fw1 = rtlist[0].StringToInt();
                                        Fw2 = rtlist[1].StringToInt();
                                    }
                                    else
                                    {
                                        Fw1 = zmfw.StringToInt();
                                        Fw2 = Fw1;
                                    }
                                    JjcxZmfw FLttest = new JjcxZmfw
                                    {
                                        Zjbh = zjbh,
                                        Fw1 = Fw1,
                                        Fw2 = Fw2
                                    };
                                    // Ranges are appended in the order they appear in Zmfw. Each
                                    // Jjcx here was freshly built by the Select above.
                                    itemjjcx.LstJjcxZmfw.Add(FLttest);
                                }
                            }
                        }


                    }


                }


            }
            catch (Exception exception)
            {
                GlobalZaoJia.WriteLog(exception.Message.ToString());
                MessageBox.Show("读取定额计价程序配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                      Environment.Exit(0);
            }
        }

        //定额费率
        public void GetDEDataFLInfo()
        {
            #region

            try
            {
                // DeData_Fl.xml is grouped like the procedure file: each root child carries a
                // comma-separated Markup of Jjff codes. The rates under it are attached to every
                // listed Jjff.
                var path = Path.Combine(DirHelper.DataDir, "Config\\DeData_Fl.xml");
                var xhelper = new Xml(path, false);
                foreach (XElement xelementp in xhelper.xDocRoot.Elements())
                {
                    var listjjff = GlobalZaoJia.gSet.DeData.JjffList;
                    var itemarry = xelementp.Attribute("Markup").Value.Split(',').ToList();

                    foreach (var itemmarkup in itemarry)
                    {
                        // Empty pieces, such as the one after a trailing comma, are ignored.
                        if (string.IsNullOrEmpty(itemmarkup))
                            continue;

                        // The JSFF element is required under every root child. If it is absent,
                        // Elements() is called on null, which throws and ends the process.
                        var xelement = xelementp.Element("JSFF");
                        foreach (XElement xjsff in xelement.Elements())
                        {
                            // Each JSFF child names one Jsff by its numeric Markup. The matching
                            // Jsff must already exist in that Jjff's JsffList, or First throws.
                            var JsffMarkUp = int.Parse(xjsff.Attribute("Markup").Value);
                            //加载实体
                            var xJjcxFl = xjsff.Element("JjcxFl");
                            // JjcxFl, GfFl and CsFl are each optional. When one is absent, the
                            // existing list on that Jsff is left exactly as it was, not cleared.
                            if (xJjcxFl != null)
                                listjjff.First(o => (int)o.eJjff == int.Parse(itemmarkup)).JsffList.First(h => (int)h.eJsff == JsffMarkUp).JjcxFlList =
                                  xJjcxFl.Elements().Select(
                                      jjcxitem =>
                                      new JjcxFl
                                      {
                                          Qfid = int.Parse(jjcxitem.Attribute("Qfid").Value),
                                          Gclx =
                                              jjcxitem.Attribute("Gclx").Value,
                                          Mc = jjcxitem.Attribute("Mc").Value,
                                          Lb =
                                              jjcxitem.Attribute("Lb").Value,
                                          Fl =
                                              decimal.Parse(
                                                  jjcxitem.Attribute("Fl").Value),
                                          Qfsm =
                                              jjcxitem.Attribute(
                                                  "Qfsm").Value,
                                          IsDuoFl =
                                              bool.Parse(jjcxitem.Attribute("IsDuoFl").Value),
                                              CkFl = jjcxitem.Attribute("CkFl").Value
                                      }).ToList();
                            //加载实体
                            var xGfFl = xjsff.Element("GfFl");
                            // GfFl becomes a dictionary keyed by each child's Name, holding the
                            // GfFl entries read from that child's own children. Two children with
                            // the same Name make ToDictionary throw ArgumentException, which ends
                            // the process.
                            if (xGfFl != null)
                                listjjff.First(o => (int)o.eJjff == int.Parse(itemmarkup)).JsffList.First(h => (int)h.eJsff == JsffMarkUp).GfFlList =
                                        xGfFl.Elements().Select(xelementFL =>
                                           new KeyValueItem<string, List<GfFl>>
                                          (
                                          xelementFL.Attribute("Name").Value,
                                          xelementFL.Elements().Select(gffl =>
                                          new GfFl
                                          {
                                              Gclx = gffl.Attribute("Gclx").Value,
                                              Mc = gffl.Attribute("Mc").Value,
                                              Markup = gffl.Attribute("Markup").Value,
                                              Fl = decimal.Parse(gffl.Attribute("Fl").Value),
                                              IsDuoFl = bool.Parse(gffl.Attribute("IsDuoFl").Value),
                                              CkFl = gffl.Attribute("CkFl").Value,
                                              Bz = gffl.Attribute("Bz").Value
                                          }
                                          ).ToList()
                                          )
                                         ).ToDictionary(k => k.Key, v => v.Value);
                            //加载实体
                            var xCsFl = xjsff.Element("CsFl");
                            // CsFl entries also carry Dq and Jsjc. Every listed attribute must be
                            // present, and Fl must parse as a decimal.
                            if (xCsFl != null)
                                listjjff.First(o => (int)o.eJjff == int.Parse(itemmarkup)).JsffList.First(h => (int)h.eJsff == JsffMarkUp).CsFlList =
                                  xCsFl.Elements().Select(
                                      csfl =>
                                      new CsFl
                                      {
                                          Gclx = csfl.Attribute("Gclx").Value,
                                          Mc = csfl.Attribute("Mc").Value,
                                          Jsjc =
                                              csfl.Attribute("Jsjc").Value,
                                          Fl =
                                              decimal.Parse(
                                                  csfl.Attribute("Fl").Value),
                                          IsDuoFl =
                                              bool.Parse(csfl.Attribute("IsDuoFl").Value),
                                          CkFl = csfl.Attribute("CkFl").Value,
                                          Dq = csfl.Attribute("Dq").Value,
                                          Bz =
                                              csfl.Attribute("Bz").Value
                                      }).ToList();
                        }
                        // GclxDy and CsDq sit directly under the root child, outside JSFF. They
                        // are assigned per Jjff, not per Jsff, and are skipped when missing.
                        var xGclxdy = xelementp.Element("GclxDy");
                        if (xGclxdy != null)
                            listjjff.First(o => (int)o.eJjff == int.Parse(itemmarkup)).GclxdyList = xGclxdy.Elements().Select(xelementFl => new Gclxdy
                            {
                                Gclx = xelementFl.Attribute("Gclx").Value,
                                Qfid = int.Parse(xelementFl.Attribute("Qfid").Value),

                                CsDy = xelementFl.Attribute("CsDy").Value,
                                AqwmDy = xelementFl.Attribute("AqwmDy").Value,
                                GfDy = xelementFl.Attribute("GfDy").Value,
                                Zy =xelementFl.Attribute("Zy").Value
                            }).ToList();
                        //CsDq
                        var xCsDq = xelementp.Element("CsDq");
                        // Only the Dq attribute of each CsDq child is kept.
                        if (xCsDq != null)
                            listjjff.First(o => (int)o.eJjff == int.Parse(itemmarkup)).CsDqList = xCsDq.Elements().Select(csDqitem =>
                                                                                                                          new CsDq
                                                                                                                          {
                                                                                                                              Dq =
                                                                                                                                  csDqitem
                                                                                                                                      .Attribute
                                                                                                                                      ("Dq")
                                                                                                                                      .Value
                                                                                                                          }
                                ).ToList();
                    
                
                    
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // As in the other loaders, a missing attribute, a bad number or an unmatched code
                // all end up here, and the process exits.
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                MessageBox.Show("读取定额费率配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                  Environment.Exit(0);
            }
        }

        //软件信息
        private void GetSoftInfo()
        {
            try
            {
                // SoftInfo.xml is mapped onto two property objects by XmlHelper's ElementsToProp,
                // which pairs child elements of BasicInfo and Precision with properties of the
                // same name.
                var path = Path.Combine(DirHelper.DataDir, "Config\\SoftInfo.xml");
                var xhelper = new Xml(path, false);
                GlobalZaoJia.gSet.SoftInfo.BasicInfo = xhelper.ElementsToProp<SoftInfo_BasicInfo>(xhelper.XElement("BasicInfo").Elements());
                GlobalZaoJia.gSet.SoftInfo.Precision = xhelper.ElementsToProp<SoftInfo_Precision>(xhelper.XElement("Precision").Elements());
                xhelper = null;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                MessageBox.Show("读取软件信息配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                  Environment.Exit(0);
            }
        }

        /// <summary>
        /// 读取界面的配置文件
        /// </summary>
        private void GetUIInfo()
        {
            try
            {
                string path = Path.Combine(DirHelper.DataDir, "Config\\UI.xml");
                Xml xhelper = new Xml(path, false);
                // The Qtxm element is read through XmlHelper. Its QtxmTree child is optional: when
                // it is absent, QtxmList keeps whatever it held before.
                XElement qtxmxml = xhelper.XElement("Qtxm").Element("QtxmTree");
                if (qtxmxml != null)
                    GlobalZaoJia.gSet.UI.QtxmUI.QtxmList = qtxmxml.Elements()
                                                                .Select(
                                                                    qtxmitem =>
                                                                    new QtxmList()
                                                                    {
                                                                        Name = qtxmitem.Attribute("Name").Value,
                                                                        Cch =
                                                                            int.Parse(
                                                                                qtxmitem.Attribute("Cch")
                                                                                        .Value),
                                                                        Visible =
                                                                            bool.Parse(
                                                                                qtxmitem.Attribute("Visible").Value)
                                                                    }

                                    ).ToList();
                // Each RcjTree child becomes one tree row. Lever and RcjLb must be integers, and
                // Visible must be a boolean.
                var rcjhzxml = xhelper.XElement("RcjHz").Element("RcjTree");
                if (rcjhzxml != null)
                    GlobalZaoJia.gSet.UI.RcjHzUI.ListRcjTree = rcjhzxml.Elements()
                                                                   .Select(
                                                                       qtxmitem =>
                                                                       new RcjHzTree_UI()
                                                                       {
                                                                           Leibie =
                                                                               qtxmitem.Attribute("Leibie").Value,
                                                                           Lever =
                                                                               int.Parse(
                                                                                   qtxmitem.Attribute("Lever").Value),
                                                                           RcjLb = int.Parse(
                                                                                   qtxmitem.Attribute("RcjLb").Value),
                                                                           Visible =
                                                                               bool.Parse(
                                                                                   qtxmitem.Attribute("Visible").Value)
                                                                       }

                                       ).ToList();
                xhelper = null;
            }
            catch (Exception ex)
            {
                // The message box is shown before logging here. The process still exits in the
                // same way.
                MessageBox.Show("读取界面配置配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                  Environment.Exit(0);
            }
        }

        /// <summary>
        /// 读取版本文件配置
        /// </summary>
        private void GetVersionInfo()
        {
            try
            {
                var path = Path.Combine(DirHelper.DataDir, "Config\\Version.xml");
                var xhelper = new Xml(path, false);
                // Version is read through the overload that takes the single BasicInfo element,
                // not a set of child elements. SaveVersionInfo writes the same element back.
                GlobalZaoJia.gSet.Version = xhelper.ElementsToProp<XtSet_Version>(xhelper.XElement("BasicInfo"));
                xhelper = null;

            }
            catch (Exception ex)
            {
                MessageBox.Show("读取软件版本配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                  Environment.Exit(0);
            }

        }


        /// <summary>
        /// xml节点转化为实体 没有节点的项使用默认值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="xNodes">Xml节点</param>
        /// <param name="AttrName">属性名</param>
        /// <returns></returns>
        private T ElementsToProp<T>(IEnumerable<XElement> xNodes, string AttrName = "value")
        {
            // Requires T to have a public parameterless constructor, or Activator throws. This
            // private overload is used only for UserDef.Colors, while every other mapping in the
            // class uses XmlHelper's ElementsToProp.
            var stEntity = (T)Activator.CreateInstance(typeof(T));
            PropertyInfo[] property = typeof(T).GetProperties();

            foreach (PropertyInfo pp in property)
            {
                // Read-only properties are skipped entirely, so they keep whatever the constructor
                // gave them.
                if (pp.CanWrite)
                {
                    // Matches a child element whose name equals the property name, with the string
                    // converted to an XName without a namespace. If several children share that
                    // name, only the first is used.
                    XElement xNode = xNodes.FirstOrDefault(o => o.Name == pp.Name);
                    //绑定属性
                    if (xNode != null && xNode.Attribute(AttrName) != null)
                    {
                        // Color properties are recognised by their full type name and get their
                        // own parsing. Every other type is handed to EntityHelper.
                        if (pp.PropertyType.ToString() == "System.Drawing.Color")
                        {
                            string[] strArr = xNode.Attribute(AttrName).Value.Split(',');
                            // Expects four comma-separated parts in alpha, red, green, blue order.
                            // For example, "255,10,20,30" gives alpha 255, red 10, green 20 and
                            // blue 30. Any other number of parts stores Color.Empty, and
                            // Color.FromArgb throws if a part falls outside 0 to 255.
                            if (strArr.Count() != 4)
                            {
                                pp.SetValue(stEntity, Color.Empty, null);
                                continue;
                            }
                            pp.SetValue(stEntity, Color.FromArgb(MathExtension.StringToInt(strArr[0]), MathExtension.StringToInt(strArr[1]), MathExtension.StringToInt(strArr[2]), MathExtension.StringToInt(strArr[3])), null);
                        }
                        else
                        {
                            // Converts the attribute text to the property's type and assigns it.
                            EntityHelper.SetValue<T>(stEntity, pp, xNode.Attribute(AttrName).Value);
                        }
                    }
                    else if (pp.GetGetMethod() == null) //绑定默认值
                    {
                        // Reached only when the element or attribute is missing and the property
                        // has no public getter. A missing value for a property with a public
                        // getter keeps the constructor's value instead.
                        EntityHelper.SetValueDefault<T>(stEntity, pp);
                    }
                }
            }
            // The new object is returned even if no element matched, so callers always get a
            // non-null instance.
            return stEntity;
        }
        
        /// <summary>
        /// 用户自定义的信息
        /// </summary>
        /// <param name="FilePath"></param>
        public void GetConfigUserDef(string FilePath = "")
        {
            try
            {
                // Set when older-format Basic elements are upgraded below, so the file is
                // rewritten at most once per call.
                bool issave = false;
                string path = string.Empty;
                // An empty FilePath means the standard UserDef.xml under DataDir\Config. Any other
                // value reads that file instead, and the upgrade save below goes through the same
                // helper.
                path = FilePath == "" ? Path.Combine(DirHelper.DataDir, "Config", "UserDef.xml") : FilePath;
                var xhelper = new Xml(path, false);

                // Basic uses XmlHelper's mapping. Colors, on the next statement, uses this class's
                // ElementsToProp so that "A,R,G,B" text becomes a Color.
                GlobalZaoJia.gSet.UserDef.Basic = xhelper.ElementsToProp<UserDefBasic>(xhelper.XElement("Basic").Elements());
                //颜色
                GlobalZaoJia.gSet.UserDef.Colors = ElementsToProp<UserDef_Colors>(xhelper.XElement("Colors").Elements());
                //存盘数组
                GlobalZaoJia.gSet.UserDef.Save = xhelper.ElementsToProp<UserDef_Save>(xhelper.XElement("Save"));
                //字体
                foreach (XElement xElement in xhelper.XElement("Fonts").Elements())
                {
                    //获取字体属性所有属性
                    PropertyInfo[] FontsProp = typeof(UserDef_Fonts).GetProperties();
                    // Pairs each child of Fonts with the UserDef_Fonts property of the same name.
                    // Children without a matching property are ignored.
                    PropertyInfo nvalue = FontsProp.FirstOrDefault(h => h.Name == xElement.Name);
                    // Writes into the existing Fonts object, which is assumed to be non-null, so
                    // any font style the file does not mention keeps its current value.
                    if (nvalue != default(PropertyInfo))
                        nvalue.SetValue(GlobalZaoJia.gSet.UserDef.Fonts, xhelper.ElementsToProp<UserDef_FontStyle>(xElement), null);
                }
                //常用单位
                GlobalZaoJia.gSet.UserDef.lstCydw =
                       xhelper.XElement("CyDwList").Elements().Select(xel => new UserDef_CyDwList
                       {
                           Name = xel.Attribute("Name").Value
                       }).ToList();
                //常用工程分类
                GlobalZaoJia.gSet.UserDef.lstDwWs =
                      xhelper.XElement("DwWsList").Elements().Select(xel => new UserDef_DwWsList
                      {
                          Name = xel.Attribute("Name").Value,
                          ws = int.Parse(xel.Attribute("ws").Value)
                      }).ToList();
                //清单列设置
                var xQdxm = xhelper.XElement("Qdxm").Element("ColSet");
                // The ColSet element under Qdxm is optional. When it is missing, QdxmColSet keeps
                // its previous contents.
                if (xQdxm != null)
                    GlobalZaoJia.gSet.UserDef.QdxmColSet = xQdxm.Elements().Select(
                    xel => new ColSet
                    {
                        Name = xel.Attribute("Name").Value,
                        Key = xel.Attribute("Key").Value,
                        IsSet = bool.Parse(xel.Attribute("IsSet").Value),
                        Visible = bool.Parse(xel.Attribute("Visible").Value),
                        Default = bool.Parse(xel.Attribute("Default").Value)
                    }).ToList();
                //报表单位工程列设置
                var xReport = xhelper.XElement("ReportTips").Element("ReportTip");
                // Report tips are read from ReportTips/ReportTip and written back by
                // SaveConfigUserDefRepotTip.
                if (xReport != null)
                    GlobalZaoJia.gSet.UserDef.ReportSetTips = xReport.Elements().Select(
                xel => new ReportTip
                {
                    Name = xel.Attribute("Name").Value,
                    IsSet = bool.Parse(xel.Attribute("IsSet").Value),
                    Default = bool.Parse(xel.Attribute("Default").Value),
                    Key = xel.Attribute("Key").Value
                }).ToList();
                //措施清单列设置
                var xCsxm = xhelper.XElement("Csxm").Element("ColSet");
                // Same layout and rules as the Qdxm column set, stored in CsxmColSet.
                if (xCsxm != null)
                    GlobalZaoJia.gSet.UserDef.CsxmColSet = xCsxm.Elements().Select(
                    xel => new ColSet
                    {
                        Name = xel.Attribute("Name").Value,
                        Key = xel.Attribute("Key").Value,
                        IsSet = bool.Parse(xel.Attribute("IsSet").Value),
                        Visible = bool.Parse(xel.Attribute("Visible").Value),
                        Default = bool.Parse(xel.Attribute("Default").Value)
                    }).ToList();
                // Dog is read from a single element, like Version, through XmlHelper's element
                // overload.
                GlobalZaoJia.gSet.UserDef.Dog = xhelper.ElementsToProp<UserDef_Dog>(xhelper.XElement("Dog"));

                #region 加载时判断是否是旧文件版本
                //加载时判断是否是旧文件版本
                foreach (XElement xElement in xhelper.XElement("Basic").Elements())
                {
                    // Runs after all values are mapped, so this load is not affected by the
                    // upgrade. A Basic element without "default" gets a copy of its own "value".
                    // If "value" is also missing, .Value throws and the process exits.
                    if (xElement.Attribute("default") == null)
                    {
                        xElement.SetAttributeValue("default", xElement.Attribute("value").Value);
                        issave = true;
                    }

                    if (xElement.Attribute("Visibility") == null)
                    {
                        // Elements without Visibility are given "Collapsed".
                        xElement.SetAttributeValue("Visibility", "Collapsed");
                        issave = true;
                    }

                }
                //如果是旧的文件 就保存一次     
                if (issave)
                {
                    // Writes the upgraded file only when at least one attribute was added, so
                    // files already in the new format are not rewritten.
                    xhelper.save(true);
                }
                #endregion

                xhelper = null;
            }
            catch (Exception ex)
            {
                // Any failure, including a failed upgrade save, ends the process, just as a read
                // error would.
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                MessageBox.Show("读取用户配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                  Environment.Exit(0);
            }

        }

        /// <summary>
        /// 保存定额配置文件
        /// </summary>
        /// <returns></returns>		
        public bool SaveConfigDeData()
        {
            // Stays true unless the catch runs. Exceptions are turned into a false return, not an
            // exit, because a failed save need not stop the program.
            bool rt = true;
            try
            {
                string path = Path.Combine(DirHelper.DataDir, "Config\\DeData.xml");
                Xml xhelper = new Xml(path, false);
                // This method works with System.Xml nodes instead of LINQ to XML. OfType keeps
                // only element children, so comments and whitespace nodes do not shift the
                // positions used below.
                var deListElements = xhelper.GetNode("DeList").ChildNodes.OfType<XmlElement>().ToList();
                for (int i = 0; i < GlobalZaoJia.gSet.DeData.DeList.Count; i++)
                {
                    // Entries are matched by position. The i-th child element of DeList is assumed
                    // to be the i-th loaded entry. Extra child nodes stay unchanged, and fewer nodes
                    // than entries makes the indexer throw, which is reported as a failed save.
                    XmlAttributeCollection Attr = deListElements[i].Attributes;
                    if (Attr != null)
                    {
                        // Assigning through the attribute indexer needs each named attribute to
                        // already exist. A missing one returns null, which makes this line throw
                        // and the save return false.
                        Attr["DekId"].Value = GlobalZaoJia.gSet.DeData.DeList[i].DekId;
                        Attr["DekMc"].Value = GlobalZaoJia.gSet.DeData.DeList[i].DekMc;
                        Attr["Tzz"].Value = GlobalZaoJia.gSet.DeData.DeList[i].Tzz;
                        Attr["Zybj"].Value = GlobalZaoJia.gSet.DeData.DeList[i].Zybj;
                        Attr["Alias"].Value = GlobalZaoJia.gSet.DeData.DeList[i].Alias;
                        // bool.ToString gives "True" or "False", which bool.Parse in
                        // GetDEKDataInfo reads back.
                        Attr["IsRemove"].Value = GlobalZaoJia.gSet.DeData.DeList[i].IsRemove.ToString();
                        Attr["DeFilePath"].Value = GlobalZaoJia.gSet.DeData.DeList[i].DeFilePath;
                        Attr["Isxz"].Value = GlobalZaoJia.gSet.DeData.DeList[i].Isxz.ToString();
                    }
                }
                // Nothing is written unless every entry was updated. An exception in the loop
                // skips this save, and the file keeps its old contents.
                xhelper.save(false);
                xhelper = null;
                rt = true;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                MessageBox.Show("保存定额信息配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                rt = false;
            }
            return rt;
        }
        /// <summary>
        /// 保存用户自定义的配置文件
        /// </summary>
        /// <returns></returns> 
        public bool SaveConfigUserDef()
        {
            bool rt = true;
            try
            {
                // Copies the in-memory user settings into UserDef.xml section by section, then
                // saves once at the end. A missing section makes a helper call throw, and the
                // method returns false.
                string path = Path.Combine(DirHelper.DataDir, "Config\\UserDef.xml");
                var xhelper = new Xml(path, false);
                //基本配置
                xhelper.PropSavetoElements<UserDefBasic>(xhelper.GetNode("Basic"), GlobalZaoJia.gSet.UserDef.Basic);
                // Both unit lists are rewritten as child elements named "Dw" from the current gSet
                // lists.
                xhelper.ListSavetoElements<UserDef_CyDwList>(xhelper.GetNode("CyDwList"), GlobalZaoJia.gSet.UserDef.lstCydw, "Dw");
                xhelper.ListSavetoElements<UserDef_DwWsList>(xhelper.GetNode("DwWsList"), GlobalZaoJia.gSet.UserDef.lstDwWs, "Dw");
                // Save, the two font styles and Dog are written as attributes on their elements.
                // Basic, on the line above, goes through PropSavetoElements.
                xhelper.PropSavetoElementAttrs<UserDef_Save>(xhelper.GetNode("Save"), GlobalZaoJia.gSet.UserDef.Save);

                // Only YssFont and JssFont are written. Other Fonts properties that
                // GetConfigUserDef may have loaded are left as they are in the file.
                xhelper.PropSavetoElementAttrs<UserDef_FontStyle>(xhelper.GetNode("Fonts/YssFont"), GlobalZaoJia.gSet.UserDef.Fonts.YssFont);
                xhelper.PropSavetoElementAttrs<UserDef_FontStyle>(xhelper.GetNode("Fonts/JssFont"), GlobalZaoJia.gSet.UserDef.Fonts.JssFont);
                xhelper.PropSavetoElementAttrs<UserDef_Dog>(xhelper.GetNode("Dog"), GlobalZaoJia.gSet.UserDef.Dog);
                //清单列设置
                xhelper.ListSavetoElements<ColSet>(xhelper.GetNode("Qdxm").SelectSingleNode("ColSet"), GlobalZaoJia.gSet.UserDef.QdxmColSet,"ColSetItem");
                xhelper.ListSavetoElements<ColSet>(xhelper.GetNode("Csxm").SelectSingleNode("ColSet"), GlobalZaoJia.gSet.UserDef.CsxmColSet,"ColSetItem");
               
                xhelper.save(false);
                xhelper = null;
                rt = true;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                MessageBox.Show("保存用户配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                rt = false;
            }
            return rt;
        }

        public bool SaveConfigUserDefBasicSingle(string Name)
        {
            // Name must match a UserDefBasic property exactly, or nothing is saved and the method
            // returns false.
            var itemfont = typeof(UserDefBasic).GetProperties().FirstOrDefault(o => o.Name == Name);
            if (itemfont == null)
            {
                GlobalZaoJia.WriteLog("保存单个配置文件出错（SaveConfigUserDefBasicSingle）：" + Name);
                return false;
            }
            // Reads the current in-memory value. A null value makes ToString throw, and this
            // method has no catch, so the exception reaches the caller.
            string Innervalue = itemfont.GetValue(GlobalZaoJia.gSet.UserDef.Basic, null).ToString();
            itemfont = null;
            string path = Path.Combine(DirHelper.DataDir, "Config\\UserDef.xml");
            var xhelper = new Xml(path, false);
            // Looks up a child element of Basic with the same name as the property, through an
            // XPath relative to Basic.
            var FontsNode = xhelper.GetNode("Basic").SelectSingleNode(Name) as XmlElement;
            // A missing element is only logged, and the method still returns true. False comes
            // only from an unknown property name.
            if (FontsNode == null)
            {
                GlobalZaoJia.WriteLog("配置文件缺少字段（SaveConfigUserDefBasicSingle）：" + Name);
            }
            else
            {
                // Only the "value" attribute is updated. The "default" and "Visibility" attributes
                // added by GetConfigUserDef are left unchanged.
                FontsNode.SetAttribute("value", Innervalue);
                xhelper.save(false);
            }
            xhelper = null;
            return true;
        }
        public void SaveConfigUserDefFrozenColNumSingle(int Qdlb, string FrozenNum)
        {
            try
            {
                // Qdlb 0 selects the Qd column count. Any other value selects Cs, so Qdlb 1 with
                // "3" sets CsFrozenCol to "3" and writes that one element.
                if (Qdlb == 0)
                {
                    GlobalZaoJia.gSet.UserDef.Basic.QdFrozenCol = FrozenNum;
                    // The boolean result is not checked. Any exception from the single-value save
                    // is caught below and only logged.
                    SaveConfigUserDefBasicSingle("QdFrozenCol");
                }
                else
                {
                    GlobalZaoJia.gSet.UserDef.Basic.CsFrozenCol = FrozenNum;
                    SaveConfigUserDefBasicSingle("CsFrozenCol");
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog("SaveConfigUserDefFrozenColNumSingle:" + ex.Message.ToString());
            }
        }
        public bool SaveConfigUserDefLstCydw()
        {
            // No catch here, so a load or save failure reaches the caller. When the method does
            // return, it always returns true.
            string path = Path.Combine(DirHelper.DataDir, "Config\\UserDef.xml");
            var xhelper = new Xml(path, false);
            xhelper.ListSavetoElements<UserDef_CyDwList>(xhelper.GetNode("CyDwList"), GlobalZaoJia.gSet.UserDef.lstCydw, "Dw");
            xhelper.save(false);
            xhelper = null;
            return true;
        }

        public bool SaveConfigUserDefFont()
        {
            // Saves only the YssFont and JssFont styles, in the same way as SaveConfigUserDef,
            // without touching the rest of the file. Exceptions are not caught.
            string path = Path.Combine(DirHelper.DataDir, "Config\\UserDef.xml");
            var xhelper = new Xml(path, false);
            xhelper.PropSavetoElementAttrs<UserDef_FontStyle>(xhelper.GetNode("Fonts/YssFont"), GlobalZaoJia.gSet.UserDef.Fonts.YssFont);
            xhelper.PropSavetoElementAttrs<UserDef_FontStyle>(xhelper.GetNode("Fonts/JssFont"), GlobalZaoJia.gSet.UserDef.Fonts.JssFont);
            xhelper.save(false);
            xhelper = null;
            return true;
        }
        public bool SaveConfigUserDefRepotTip()
        {
            // Rewrites the report tip list as "ReportTipItem" children. Like the other
            // single-section savers, it returns true whenever it returns.
            string path = Path.Combine(DirHelper.DataDir, "Config\\UserDef.xml");
            var xhelper = new Xml(path, false);
            xhelper.ListSavetoElements<ReportTip>(xhelper.GetNode("ReportTips").SelectSingleNode("ReportTip"), GlobalZaoJia.gSet.UserDef.ReportSetTips, "ReportTipItem");
            xhelper.save(false);
            xhelper = null;
            return true;
        }

        /// <summary>
        /// 保存用户自定义的主界面配置文件
        /// </summary>
        /// <returns></returns>		
        public bool SaveConfigUserUI()
        {
            bool rt = true;
            try
            {
                // The document is built with the integer constructor argument 1 rather than false.
                // No gSet.UI values are copied into it before it is saved, so the file is written
                // back with the content just loaded.
                string path = Path.Combine(DirHelper.DataDir, "Config\\UI.xml");
                Xml xhelper = new Xml(path, 1);
                xhelper.save(false);
                rt = true;
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                MessageBox.Show("保存界面配置文件错误", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                rt = false;
            }
            return rt;
        }

        /// <summary>
        /// 保存软件的配置文件
        /// </summary>
        /// <returns></returns>
        public bool SaveSoftInfo()
        {
            // Only BasicInfo is written, using each element's "value" attribute. Precision is read
            // by GetSoftInfo but not saved here, and exceptions are not caught.
            string path = Path.Combine(DirHelper.DataDir, "Config\\SoftInfo.xml");
            var xhelper = new Xml(path, 1);
            xhelper.PropSavetoElements<SoftInfo_BasicInfo>(xhelper.GetNode("BasicInfo"), GlobalZaoJia.gSet.SoftInfo.BasicInfo, "value");
            xhelper.save(false);
            xhelper = null;
            return true;
        }

        /// <summary>
        /// 保存软件版本配置文件
        /// </summary>
        /// <returns></returns>
        public bool SaveVersionInfo()
        {
            // Writes Version's properties as attributes of the BasicInfo element, the same element
            // GetVersionInfo reads. A null Version or a missing element makes the helper call
            // throw to the caller.
            string path = Path.Combine(DirHelper.DataDir, "Config\\Version.xml");
            var xhelper = new Xml(path, false);
            xhelper.PropSavetoElementAttrs<XtSet_Version>(xhelper.GetNode("BasicInfo"), GlobalZaoJia.gSet.Version);
            xhelper.save(false);
            xhelper = null;
            return true;
        }
        #endregion
    }
}
