/*
 * Converts the data file at StrFile, read over OLE DB, into the in-memory XmProject_Data model,
 * taking settings from the ChangeItemID/SetValue rows of the tdgc table. The constructor fills two
 * static caches, the template list and the version settings, once per process, and ends the
 * application if either load fails. Each entry point opens the connection with StrFile and the
 * static PubStrShuJuKuMiMa value. Some entry points only copy project-level and author fields into
 * the first two gGcList items. The full conversions pick a template by discipline and method,
 * deserialize it, and fill the third data item through a fixed chain of loaders, where each loader
 * returns an empty string on success or a message that stops the chain.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Xml.Linq;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ConvertData.GcDatas;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

namespace BeldeDor.Interface.GcDatas
{
    public partial class Convert13GC_MDB
    {
        /// <summary>
        /// Static, so one value serves every instance; each entry point passes it to OpenConnection
        /// together with StrFile.
        /// </summary>
        public static string PubStrShuJuKuMiMa;

        /// <summary>
        /// The current connection is passed back into OpenConnection and replaced by its result on
        /// every entry point; only the two Convert13 methods close it, and only after every loader
        /// succeeded.
        /// </summary>
        private OleDbConnection dbConnection = null;

        public string StrFile;

        private OledbHelper dbHelper = new OledbHelper();

        /// <summary>
        /// Entry points address gGcList by position: item 0 receives project-level fields, item 1
        /// the author fields, and the full conversions work on a third item.
        /// </summary>
        public XmProject_Data projectData = null;

        /// <summary>
        /// Fallback used for the project name and the author when the database gives none; it stays
        /// empty unless a caller sets it.
        /// </summary>
        public string m_strXmmc = string.Empty;

        /// <summary>
        /// Static caches filled lazily by LoadTemplateList and LoadHistory, so the files are read
        /// only once and every instance sees the same data.
        /// </summary>
        public static List<MubanList> MbList;
        public static XtSet_Version Version;

        private int currentStep;

        private string leadingText;

        private string statusText;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public Convert13GC_MDB(string _StrFile13, XmProject_Data _projectData)
        {
            dbConnection = null;
            StrFile = string.Empty;
            dbHelper = new OledbHelper();
            projectData = null;
            m_strXmmc = string.Empty;
            currentStep = 0;
            leadingText = string.Empty;
            statusText = string.Empty;
            StrFile = _StrFile13;
            projectData = _projectData;
            // Ensures m_fileinfo is non-null before any entry point touches the project.
            if (projectData.m_fileinfo == null)
            {
                projectData.m_fileinfo = new BeldeDor.WPF.ZaoJia.Models.FileInfo();
            }
            // Both loaders read their file only while the static cache is empty, and both call
            // Environment.Exit on failure, so constructing an instance can end the process.
            LoadTemplateList();
            LoadHistory();
        }

        /// <summary>
        ///     从已经打开的数据文件转化为概预算数据。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void JieShouXMXXFromXM()
        {
            // IsXm is set even when StrFile is empty and nothing is read.
            projectData.IsXm = true;
            // With an empty path, no connection is opened and item 0 is left unchanged; otherwise
            // gGcList must already hold at least one item.
            if (StrFile != "")
            {
                dbConnection = dbHelper.OpenConnection(StrFile, PubStrShuJuKuMiMa, dbConnection);
                InitProjectFromDb(projectData.gGcList[0]);
            }
        }

        /// <summary>
        ///     从已经打开的数据文件转化为概预算数据。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void JieShouDXXXFromXM(bool bolFirst = true)
        {
            // Unlike JieShouXMXXFromXM, this method opens the connection without checking for an
            // empty path.
            dbConnection = dbHelper.OpenConnection(StrFile, PubStrShuJuKuMiMa, dbConnection);
            // When bolFirst is true, existing item 1 is filled; when it is false, a copy of item 1
            // made with Clone(false) is appended and filled, so each such call grows the list by
            // one item.
            if (bolFirst)
            {
                LoadPropertiesFromDb(projectData.gGcList[1]);
            }
            else
            {
                var zaoJia13 = projectData.gGcList[1].Clone(false);

                projectData.gGcList.Add(zaoJia13);
                LoadPropertiesFromDb(zaoJia13);
            }
        }


        /// <summary>
        ///     从已经打开的数据文件转化为概预算数据。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Convert13GCFroXM()
        {
            // Every exception, whether from the database, a missing row or an out-of-range list
            // index, is returned as its message, so callers see a non-empty string for every
            // failure.
            try
            {
                string strReturn = string.Empty;
                dbConnection = dbHelper.OpenConnection(StrFile, PubStrShuJuKuMiMa, dbConnection);
                var dbt = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select * from tdgc", null);
                // The file is accepted only if a Version row exists with SetValue exactly
                // "1.33AJ&G". If the value differs and a Discipline row is present with value "Y",
                // the method returns "该数据是Y版！"; otherwise it returns the generic format error.
                var drs = dbt.Select("ChangeItemID='Version'");
                if (drs.Any())
                {
                    var strTemp = drs[0]["SetValue"].ToString();
                    if (strTemp != "1.33AJ&G")
                    {
                        drs = dbt.Select("ChangeItemID='Discipline'");
                        if (drs.Any())
                        {
                            var strCodeType = drs[0]["SetValue"].ToString();
                            return string.Format("该数据是{0}版！", strCodeType);
                        }

                        return "该数据文件格式有问题，不能导入！";
                    }
                }
                else
                {
                    return "该数据文件格式有问题，不能导入！";
                }

                var strZY = string.Empty;
                var strJJFF = string.Empty;
                drs = dbt.Select("ChangeItemID='Discipline'");
                if (drs.Any())
                {
                    strZY = drs[0]["SetValue"].ToString();
                }

                // A JJFF value of "JJ" selects 建筑工程 and any other value selects 安装工程; a missing
                // row leaves strJJFF empty for template matching.
                drs = dbt.Select("ChangeItemID='JJFF'");
                if (drs.Any())
                {
                    var strTemp = drs[0]["SetValue"].ToString();
                    if (strTemp == "JJ")
                        strJJFF = "建筑工程";
                    else
                        strJJFF = "安装工程";
                }
                ZaoJia_Property zaoJia13 = null;
                // The first template accepted by MatchMuban for this strZY/strJJFF pair is used;
                // no match is reported as a format error.
                var muMbList =
                    MbList.FirstOrDefault(new GcConvertContext { Owner = this, strZY = strZY, strJJFF = strJJFF }.MatchMuban);
                if (muMbList == null) return "该数据文件格式有问题，不能导入！";
                // DataDir and the template's File are joined by plain concatenation, so the
                // separator must come from one of the two values.
                var strFile = DirHelper.DataDir + muMbList.File;

                XmProject_Data xmProject = null;
                // The template is deserialized into a local project, not projectData; only its
                // third item is deserialized further and then kept.
                if (!GcOpenSaveInterface.DeserializeXmProject_Inter(strFile, ref xmProject, true, true)) return (@"该数据文件格式有问题，不能导入！");

                if (!GcOpenSaveInterface.DeserializeDWGC_Inter(xmProject.gGcList[2], false, false, true))
                    return @"该数据文件格式有问题，不能导入！";

                // CreateTime is written with invariant-culture formatting on the local template
                // project.
                xmProject.m_fileinfo.CreateTime = DateTime.Now.ToString(CultureInfo.InvariantCulture);

                zaoJia13 = xmProject.gGcList[2];
                // Add appends the item, so it ends up at the end of projectData.gGcList, which is
                // index 2 only if the list held exactly two items.
                projectData.gGcList.Add(zaoJia13);

                // Runs after the Add so the appended item is included.
                GcDataArrange.ResetChildAndParent(projectData.gGcList);

                // Loaders run in this fixed order, with AdvanceIndex called between them at 20,
                // 20, 50, 70, 80, 90 and 98; the first loader that returns a non-empty string ends
                // the conversion with that message.
                LoadPropertyFields(zaoJia13);
                AdvanceIndex(20);
                ChangeItemIndexFro13(zaoJia13);
                AdvanceIndex(20);
                strReturn = LoadFbfxRecords(zaoJia13);
                if (strReturn != "") return strReturn;

                AdvanceIndex(50);
                strReturn = LoadCsxmRecords(zaoJia13);
                if (strReturn != "") return strReturn;
                AdvanceIndex(70);
                strReturn = LoadGcData(zaoJia13);
                if (strReturn != "") return strReturn;
                AdvanceIndex(80);
                strReturn = LoadSummaries(zaoJia13);
                if (strReturn != "") return strReturn;
                AdvanceIndex(90);
                strReturn = LoadRcjRecords(zaoJia13);
                if (strReturn != "") return strReturn;

                AdvanceIndex(98);
                // Reached only when every loader returned an empty string.
                dbConnection.Close();

                return strReturn;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Convert13GC()
        {
            try
            {
                projectData.IsXm = false;
                string strReturn = string.Empty;
                dbConnection = dbHelper.OpenConnection(StrFile, PubStrShuJuKuMiMa, dbConnection);
                var dbt = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select * from tdgc", null);
                var drs = dbt.Select("ChangeItemID='Version'");
                if (drs.Any())
                {
                    var strTemp = drs[0]["SetValue"].ToString();
                    // The number is taken from the text between the first and second 'V'. For
                    // example, "V2.3" gives 2.3, which is accepted, while "V2.0" is rejected as
                    // below 2.1. A value without 'V' makes [1] throw, and the outer catch returns
                    // the exception message. A file with no Version row skips this check.
                    string strVersion = strTemp.Split('V')[1];
                    if (strVersion.StringToDecimal() < new decimal(2.1))
                    {
                        return "该数据文件格式有问题，不能导入！";
                    }
                }

                // Only 普通园林工程 is accepted; a file without a Discipline row also passes.
                drs = dbt.Select("ChangeItemID='Discipline'");
                if (drs.Any())
                {
                    var strCodeType = drs[0]["SetValue"].ToString();
                    if (strCodeType != "普通园林工程")
                        return string.Format("该数据是{0}版！", strCodeType);
                }

                var strZY = string.Empty;
                var strJJFF = string.Empty;
                // Template lookup here always uses this fixed discipline and method, whatever the
                // file says.
                strZY = "普通园林工程";
                strJJFF = "建筑工程";
                ZaoJia_Property zaoJia13 = null;
                var muMbList =
                    MbList.FirstOrDefault(new GcConvertContext { Owner = this, strZY = strZY, strJJFF = strJJFF }.MatchMuban);
                if (muMbList == null) return "该数据文件格式有问题，不能导入！";
                var strFile = DirHelper.DataDir + muMbList.File;
                // projectData is passed by ref, so afterwards it may refer to the template's
                // project; the gGcList[0], [1] and [2] used below are then the template's items.
                if (!GcOpenSaveInterface.DeserializeXmProject_Inter(strFile, ref projectData, true, true)) return (@"该数据文件格式有问题，不能导入！");

                if (!GcOpenSaveInterface.DeserializeDWGC_Inter(projectData.gGcList[2], false, false, true))
                    return @"该数据文件格式有问题，不能导入！";

                // Project and author fields are filled first on the same open connection;
                // LoadPropertiesFromDb's author fallback reads the name set here.
                InitProjectFromDb(projectData.gGcList[0]);
                // WaitingDlg progress (15 to 98) is reported alongside AdvanceIndex after each
                // step.
                WaitingDlg.SetProgress(15);

                LoadPropertiesFromDb(projectData.gGcList[1]);
                WaitingDlg.SetProgress(20);


                zaoJia13 = projectData.gGcList[2];

                LoadPropertyFields(zaoJia13);
                WaitingDlg.SetProgress(28);
                AdvanceIndex(20);
                ChangeItemIndexFro13(zaoJia13);
                WaitingDlg.SetProgress(35);
                AdvanceIndex(20);
                strReturn = LoadFbfxRecords(zaoJia13);
                WaitingDlg.SetProgress(66);
                if (strReturn != "") return strReturn;

                AdvanceIndex(50);
                strReturn = LoadCsxmRecords(zaoJia13);
                WaitingDlg.SetProgress(70);
                if (strReturn != "") return strReturn;
                AdvanceIndex(70);
                strReturn = LoadGcData(zaoJia13);
                WaitingDlg.SetProgress(76);
                if (strReturn != "") return strReturn;
                AdvanceIndex(80);
                strReturn = LoadSummaries(zaoJia13);
                WaitingDlg.SetProgress(88);
                if (strReturn != "") return strReturn;
                AdvanceIndex(90);
                strReturn = LoadRcjRecords(zaoJia13);
                WaitingDlg.SetProgress(98);
                if (strReturn != "") return strReturn;

                AdvanceIndex(98);
                dbConnection.Close();

                return strReturn;
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        ///     加载预算编制所用的模板。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadTemplateList()
        {
            try
            {
                // The list is loaded when the cache is null or empty. Its items are the
                // grandchildren of Root in the template catalogue XML, each parsed by
                // ParseMubanList.
                if (MbList == null || MbList.Count == 0)
                {
                    var xmlFile = Path.Combine(DirHelper.DataDir, @"导入导出\模板目录.xml");
                    var xml = new XmlHelper(xmlFile, false);
                    MbList = xml.XElement("Root").Elements().Elements().Select(GroupingCache.Instance.ParseMubanList).ToList();
                    xml = null;
                }
            }
            catch (Exception ex)
            {
                GlobalZaoJia.WriteLog(ex.Message.ToString());
                MessageBox.Show(@"模板文件加载出错，请先修正！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                // Ends the whole process after logging and showing the message.
                Environment.Exit(0);
            }
        }


        /// <summary>
        ///     加载版本设置。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadHistory()
        {
            try
            {
                // Loaded once, only while the static Version is null; on failure the process exits
                // just as with the template list.
                if (Version == null)
                {
                    var xmlFile = Path.Combine(DirHelper.DataDir, @"XtSet.Data\XtSet_Version.Xml");
                    var xml = new XmlHelper(xmlFile, false);
                    Version = xml.ElementsToProp<XtSet_Version>(xml.XElement("Root"));
                    xml = null;
                }
            }
            catch (Exception exp)
            {
                MessageBox.Show(@"生成概预算文件出错，请先修正！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                GlobalZaoJia.WriteLog(exp.Message.ToString());

                Environment.Exit(0);
            }
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private string ParseCategoryText(string strHuiBiao)
        {
            // Returned when ParseCategory throws, for example when the text names no EnumZYLB
            // member. Otherwise the member's underlying integer is returned as text.
            string strReturn = "非统一范本";
            try
            {
                strReturn = ParseCategory(strHuiBiao).ToString();
            }
            catch
            {
            }

            return strReturn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private int ParseCategory(string strHuiBiao)
        {
            int intReturn = 0;
            // Enum.Parse is case-sensitive and throws on unknown names or null; it also accepts
            // numeric strings, even ones that match no defined member.
            intReturn = (int)Enum.Parse(typeof(EnumZYLB), strHuiBiao);

            return intReturn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitProjectFromDb(ZaoJia_Property zaoJia13)
        {
            // Each call gives the item a fresh GcGuid.
            zaoJia13.GcGuid = Guid.NewGuid().ToString();
            projectData.m_name = "";
            var dbt = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select * from tdgc", null); // tdgc表
            var drs = dbt.Select("ChangeItemID='JobName'"); // 读取：项目名称
            if (drs.Any())
            {
                // m_name receives the JobName value passed through GetInvalidPath, while the item
                // keeps the raw text.
                projectData.m_name = drs[0]["SetValue"].ToString().GetInvalidPath();
                zaoJia13.SetValue("ProjectItem", "Name", drs[0]["SetValue"].ToString());// 项目名称
            }

            
            // Covers both a missing JobName row and an empty value by falling back to m_strXmmc.
            if (String.IsNullOrEmpty(zaoJia13.GetValue("ProjectItem", "Name")))
            {
                projectData.m_name = m_strXmmc;
                zaoJia13.SetValue("ProjectItem", "Name", m_strXmmc);// 项目名称

            }

            drs = dbt.Select("ChangeItemID='Place'"); // 读取：地区
            if (drs.Any())
            {
                zaoJia13.SetValue("ProjectItem", "Address", drs[0]["SetValue"].ToString());
            }


            // Defaults to "2000"; a GFJS row whose value is exactly "2000" keeps it, and any other
            // value yields "1995".
            zaoJia13.SetValue("ProjectItem", "GFJS", "2000");
            drs = dbt.Select("ChangeItemID='GFJS'");
            if (drs.Any())
            {
                if (drs[0]["SetValue"].ToString() == "2000")
                {
                    zaoJia13.SetValue("ProjectItem", "GFJS", "2000");

                }
                else
                {
                    zaoJia13.SetValue("ProjectItem", "GFJS", "1995");

                }


            }



        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        private int MapStatusToCode(string strGaikuang)
        {
            // Five fixed labels map to 1–5; any other text, including null, maps to 0.
            int intReturn = 0;
            switch (strGaikuang)
            {
                case "建造师":
                    intReturn = 1;
                    break;
                case "专业":
                    intReturn = 2;
                    break;
                case "简易":
                    intReturn = 3;
                    break;
                case "环保":
                    intReturn = 4;
                    break;
                case "其他":
                    intReturn = 5;
                    break;
                default:
                    intReturn = 0;
                    break;
            }

            return intReturn;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadPropertiesFromDb(ZaoJia_Property zaoJia13)
        {
            // Each call gives the item a fresh GcGuid.
            zaoJia13.GcGuid = Guid.NewGuid().ToString();
            var dbt = dbHelper.GetDataTable(dbConnection, CommandType.Text, "select * from tdgc", null);
            if (dbt.Rows.Count > 0)
            {
                // Every row is scanned, so when an ID appears more than once, the last matching
                // row wins.
                foreach (DataRow dr in dbt.Rows)
                {
                    if (dr["ChangeItemID"].ToString() == "Author") // 概预算编制人
                    {
                        zaoJia13.SetValue("JSBZInfo", "Author", dr["SetValue"].ToString());
                    }

                    if (dr["ChangeItemID"].ToString() == "Auditor")
                    {
                        zaoJia13.SetValue("JSBZInfo", "Auditor", dr["SetValue"].ToString());
                    }

                    if (dr["ChangeItemID"].ToString() == "Checker")
                    {
                        zaoJia13.SetValue("JSBZInfo", "Checker", dr["SetValue"].ToString());
                    }
                }
            }

            // When no author was read, m_strXmmc is used if non-empty, otherwise item 0's project
            // name; for that fallback, InitProjectFromDb should already have run.
            if (String.IsNullOrEmpty(zaoJia13.GetValue("JSBZInfo", "Author")))
            {

                zaoJia13.SetValue("JSBZInfo", "Author", m_strXmmc == "" ? projectData.gGcList[0].GetValue("ProjectItem", "Name") : m_strXmmc);
            }
        }
    }
}
