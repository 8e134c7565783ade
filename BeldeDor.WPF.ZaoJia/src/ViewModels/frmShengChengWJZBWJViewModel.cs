/*
 * Backs a WPF window that exports a cost project's unit projects into one region-specific XML bid
 * file. The constructor wires the view's buttons and menus and picks the output extension from the
 * region filter list. It then fills the project code and name boxes and loads the project's rows
 * into DwgcList. Row order in DwgcList carries structure: each row owns the following rows with a
 * larger Lb, and moves carry an Lb 2 row together with those rows. Users can add Lb 3 units from
 * other project files, delete rows and reorder them. Export runs CheckCanSave, then SaveXmxx, then
 * a save dialog, builds the XML into a temp file, validates it against a schema and only then
 * copies it to the chosen path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Data;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using C1.WPF.FlexGrid;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Windows;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 生成已经做过的招投标文件 ViewModel
    /// </summary>
    public class frmShengChengWJZBWJViewModel : ModelBase
    {
        #region 字段与属性
        /// <summary>
        /// Rows shown in dgZb, in display order. A row is treated as owning the rows after it that
        /// have a larger ZaoJiaProperty.Lb, and GetListMoveGc, CountChildren and GetUpGc all depend
        /// on that order.
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> m_DwgcList;
        private frmShengChengWJZBWJ View;
        /// <summary>
        /// Set by SelFile to the directory of the last chosen file.
        /// </summary>
        private string srcFilePathName = string.Empty;
        /// <summary>
        /// Output file extension for the region, copied from the matching filter in InitDefaultPro;
        /// it stays empty when no filter matches m_strDiQu.
        /// </summary>
        private string fileExt = string.Empty;
        private string m_strDiQu = string.Empty;
        /// <summary>
        /// Region filters loaded in the constructor; InitDefaultPro searches this list, so the load
        /// must come first.
        /// </summary>
        List<ZtbFilter> lstDq = null;
        private bool m_IsReplaceRcjjhz = true;
        private string GcBh;
        #endregion

        #region 构造函数
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_frmsczbwj"></param>
        /// <param name="_strDiQu"></param>
        public frmShengChengWJZBWJViewModel(frmShengChengWJZBWJ _frmsczbwj, string _strDiQu)
        {
            // Every handler below reads or writes controls on this view, so it is stored before
            // anything else runs.
            View = _frmsczbwj;
            m_strDiQu = _strDiQu;
            View.Loaded += new RoutedEventHandler(View_Loaded);
            View.dgZb.BeginningEdit += dgZb_BeginningEdit;
            View.SelectGcButton.Click += (s, e) => SelFile();
            View.menuselfile.Click += (s, e) => SelFile();
            View.menudelete.Click += (s, e) => DelDwgc();
            View.btnMoveUp.Click += (s, e) => MoveUp();
            View.menumoveup.Click += (s, e) => MoveUp();
            View.btnMoveDown.Click += (s, e) => MoveDown();
            View.menumovedown.Click += (s, e) => MoveDown();
            View.btnCreat.Click += (s, e) => BtnCreatZb();
            View.dgZb.SetFgDefault(SelectionMode.RowRange);
            View.dgZb.CellFactory = new ZtbToolTipCellFactory();
            // Shows the region passed in so the user can see which region's format the export will
            // use.
            View.ApplicationName = "目前导入“" + m_strDiQu + "”地区GXZ造价数据";
            // The collection must exist before GetCLPricelist, which clears it and then adds rows.
            DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            lstDq = GcFuctionHelper.GetZtbFilters();
            // Needs lstDq from the line above; it sets fileExt, which later feeds the save dialog
            // filter and the space check in CheckCanSave.
            InitDefaultPro();
            // Reads from gGcList[0], so the project is expected to hold at least one entry.
            SetXmbhXmmc();
            GetCLPricelist();
        }

        /// <summary>
        /// Takes the filter whose Keyword equals the region name and copies its ZbFilter into
        /// fileExt; without a match fileExt keeps its empty value.
        /// </summary>
        private void InitDefaultPro()
        {
            ZtbFilter mOde = lstDq.FirstOrDefault(h => h.Keyword == m_strDiQu);
            if (mOde != null)
            {
                fileExt = mOde.ZbFilter;
            }
        }

        private void dgZb_BeginningEdit(object sender, CellEditEventArgs e)
        {
            //单位工程及副本和补充工程列是能编辑的，其余是禁止编辑的
            var flex = sender as C1FlexGrid;
            // Indexes outside the grid are excluded, so only data rows reach the type check.
            if (e.Row < flex.Rows.Count && e.Row >= 0)
            {
                // With both indexes inside the grid, the row's bound item decides whether editing
                // may go ahead.
                if (e.Column < flex.Columns.Count && e.Column >= 0)
                {
                    // Rows with no ZaoJia_Property_Xz behind them, such as header or group rows,
                    // are cancelled at the next check.
                    var model = flex.Rows[e.Row].DataItem as ZaoJia_Property_Xz;
                    if (model == null)
                    {
                        e.Cancel = true;
                        return;
                    }
                    // Rows built by Produice_DwGc carry FileType "x5w", so those rows stay
                    // read-only while all other rows can be edited.
                    if (model.FileType.ToLower() == "x5w") e.Cancel = true;//只有单位工程可以编辑
                }
            }
        }
        #endregion
        /// <summary>
        /// 页面Loaded
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void View_Loaded(object sender, RoutedEventArgs e)
        {
            // Sizes rows once the grid exists; SelFile, DelDwgc and the move methods repeat this
            // after each change to the list.
            View.dgZb.AutoSizeRows(View.dgZb.Rows, 5);
            // Runs the required-field check when the window opens and may show a modal dialog on
            // top of it; the bool it returns is not used here.
            AllFormatting();
        }
        #region 数据绑定

        /// <summary>
        /// The setter raises the change notification only when a different instance is assigned,
        /// which is what DelDwgc, MoveUp and MoveDown rely on to rebind the grid.
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get
            {
                return m_DwgcList;
            }
            set
            {
                if (m_DwgcList != value)
                {
                    m_DwgcList = value;
                    OnPropertyChanged("DwgcList");
                }
            }
        }
        #endregion

        #region 私有方法

        private void  SetXmbhXmmc()
        {
            // Project-level code and name come from the first entry of gGcList under the "甲"
            // group; SaveXmxx writes the edited text back to the same place.
            View.txtxmbh.Text = View.XmProject.gGcList[0].GetValue("甲",ZJ_PROPERTY_FIELD_NAME.gcbh);
            View.txtxmmc.Text = View.XmProject.gGcList[0].GetValue("甲", ZJ_PROPERTY_FIELD_NAME.gcmc);
        }
        private void GetCLPricelist()
        {
            //加载到内存数据
            DwgcList.Clear();
            // Entries with Lb 1 are never listed; every other entry goes through InitDwlb in
            // gGcList order, so that order sets the initial grouping.
            foreach (var dw in View.XmProject.gGcList.Where(h=>h.Lb!=1))
            {
                InitDwlb(dw,View.XmProject);
            }
            // Numbers the rows once all of them are loaded.
            XmSortIndex();

        }

        #region 执行报表
        /// <summary>
        /// Wraps one project entry in a grid row with a fresh StrGcGuid, which the duplicate checks
        /// in CheckCanSave use to tell rows apart.
        /// </summary>
        private void InitDwlb(ZaoJia_Property sxdw, XmProject_Data xmProjectData)
        {
            // Lb 2 rows take their code and name from the "副本" group and are not checked for
            // duplicates. Their FilePath comes from View.XmProject rather than from the
            // xmProjectData argument.
            if (sxdw.Lb == 2)
            {
                ZaoJia_Property_Xz xz = new ZaoJia_Property_Xz();
                xz.StrGcGuid = Guid.NewGuid().ToString();
                xz.UnitProjectCode = sxdw.GetValue("副本", ZJ_PROPERTY_FIELD_NAME.gcbh);
                xz.UnitProjectName = sxdw.GetValue("副本", ZJ_PROPERTY_FIELD_NAME.gcmc);
                xz.ProjectName = sxdw.GetValue("副本", ZJ_PROPERTY_FIELD_NAME.gcmc);
                xz.FilePath = View.XmProject.m_path;
                xz.ZaoJiaProperty = sxdw;
                DwgcList.Add(xz);
            }
            else
            {
                // A unit counts as already present when both its file path and its GcGuid match an
                // existing row; such a unit is reported and not added, which stops the same file
                // from being imported twice through SelFile.
                if (DwgcList.Any(h => h.FilePath == xmProjectData.m_path && h.ZaoJiaProperty.GcGuid == sxdw.GcGuid))//查找是否已经存在了工程项目
                {
                    MessageBox.Show("造价项目已有导入的单位工程-" + sxdw.Mc, "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
                ZaoJia_Property_Xz xz = new ZaoJia_Property_Xz();
                xz.StrGcGuid = Guid.NewGuid().ToString();
                xz.UnitProjectCode = sxdw.GetValue("建", ZJ_PROPERTY_FIELD_NAME.gcbh);
                if (string.IsNullOrEmpty(xz.UnitProjectCode))
                {
                    // With no stored code, the new code is the count of existing Lb 3 rows plus
                    // one, padded to three digits. With two Lb 3 rows already listed, the
                    // candidate is "003". It is assigned only if no row already uses it; otherwise
                    // the code stays empty and CheckCanSave will ask for one.
                    if (DwgcList.All(h => h.UnitProjectCode != FormatSerialCode((DwgcList.Where(o => o.ZaoJiaProperty.Lb == 3).ToList().Count + 1).ToString())))
                    {
                        xz.UnitProjectCode = FormatSerialCode((DwgcList.Where(o => o.ZaoJiaProperty.Lb == 3).ToList().Count + 1).ToString());
                    }
                }
                xz.UnitProjectName = sxdw.GetValue("建", ZJ_PROPERTY_FIELD_NAME.gcmc);
                xz.ProjectName = sxdw.GetValue("建", ZJ_PROPERTY_FIELD_NAME.gcmc);
                xz.FilePath = xmProjectData.m_path;
                xz.ZaoJiaProperty = sxdw;
                DwgcList.Add(xz);
            }
        }

        /// <summary>
        /// Left-pads a number string to three digits: "7" becomes "007" and "12" becomes "012".
        /// Strings of three or more characters, and the empty string, are returned unchanged.
        /// </summary>
        private string FormatSerialCode(string xh)
        {
            string val = string.Empty;
            val = xh;
            if (xh.Length==1)
            {
               val = "00" + xh;
            }
            if (xh.Length == 2)
            {
                val = "0" + xh;
            }
            if (xh.Length == 3)
            {
                val = xh;
            }
            return val;
        }

        /// <summary>
        /// 导出招标文件
        /// </summary>
        public void BtnCreatZb()
        {
            // The finally block re-enables the button and clears the wait cursor on every exit,
            // including a cancelled save dialog and each early return below.
            try

            {
            // Export needs at least one Lb 3 row. An empty list also passes All, so it gets the
            // same message. This check also guarantees that the First call for the basis value
            // below finds a row.
            if (DwgcList.All(h => h.ZaoJiaProperty.Lb != 3))
            {
                MessageBox.Show("单位工程为空", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
             this.View.btnCreat.IsEnabled = false;
             View.Cursor = Cursors.Wait;
            //保存到本地

            if (!CheckCanSave())
            {
                this.View.btnCreat.IsEnabled = true;
                View.Cursor = null;
                return;
            }

            // Copies the edited codes and names into each row's ZaoJiaProperty, which is what the
            // XML builder reads later.
            if (!SaveXmxx())//保存到本地
            {
                this.View.btnCreat.IsEnabled = true;
                View.Cursor = null;
                return;
            }
            //数据保存本地，修改xml输出路径
            SaveFileDialog sfd = new SaveFileDialog(); //将文件保存到哪里
            string saveFile = "";
            // Suggests the project's name with its file extension removed plus a suffix. For
            // example, m_name "Bridge.ext" with m_path ending ".ext" gives "Bridge-报告".
            sfd.FileName = View.XmProject.m_name.Replace(Path.GetExtension(View.XmProject.m_path),"") + "-报告";
            sfd.Filter = m_strDiQu + "地区文件格式|*" + fileExt + "|当前地区标准格式文件|*" + fileExt;
            sfd.DefaultExt = fileExt;
            sfd.FilterIndex = 1;
            sfd.RestoreDirectory = true;//设置不自动跳转被打开时的所选目录
            // Cancelling or leaving the name empty ends the export without writing anything.
            if (sfd.ShowDialog() == true && sfd.FileName != "")
            {
                saveFile = sfd.FileName;//设置储存的文件名为输入的名称
            }
            else { return; }

            //新建标准格式XML文件
            XmlDocument xmlDoc = new XmlDocument();
            ClsCZZhaoTouBiaoXML creatRPTXML = new ClsCZZhaoTouBiaoXML(false, true);
            //读取指标列表
            creatRPTXML.GetZtblist();
            // CreatXMLIni shows its own error message, so a failure here only drops the document
            // and returns.
            if (!CreatXMLIni(ref xmlDoc))//生成xml文件
            {
                xmlDoc = null;
                return;
            }

            #region 开始执行报表替换
            //开始执行替换


            creatRPTXML.m_strFileExt = fileExt;//文件扩展名

            //取根
            XmlNode rootNode = xmlDoc.SelectSingleNode("gcgs");
            // "gcgs" is the root element created by CreatXMLIni, and every section below is
            // attached under it.
            creatRPTXML.SystemInfo(xmlDoc, rootNode);

            //编制依据
            creatRPTXML.CostBasis(xmlDoc, rootNode, DwgcList.First(h => h.ZaoJiaProperty.Lb == 3).ZaoJiaProperty.GetValue("建", ZJ_PROPERTY_FIELD_NAME.jjyj), ClsCZZhaoTouBiaoXML.ZtbList);

            // These identifiers are created once per export, so the project, cost summary and unit
            // nodes of every row share the same three values.
            string strXiangMu = Guid.NewGuid().ToString();//赋值项目唯一标记
            string strGongCheng = Guid.NewGuid().ToString();//赋值单项唯一标记
            string strXiMu = Guid.NewGuid().ToString();

            foreach (ZaoJia_Property_Xz item in DwgcList)
            {
                // Lb 2 rows add nothing to the XML; only their Lb 3 rows are exported.
                if (item.ZaoJiaProperty.Lb == 2)
                {

                }
                else
                {
                    string ext = Path.GetExtension(item.FilePath);

                    // The builder reads the unit code and name from these properties, so they must
                    // be set before the Build calls for this row.
                    creatRPTXML.StrDWGCBH = item.UnitProjectCode;
                    creatRPTXML.StrDWGCMC = item.UnitProjectName;
                        //反序列化工程
                        if (item.ZaoJiaProperty.dwgc_data == null)
                        {
                            // Unit data is loaded only when it is not already in memory; a load
                            // failure aborts the whole export and nothing is saved.
                            if (!GcOpenSave.DeserializeDWGC(item.ZaoJiaProperty, false, false, true))
                            {
                                ExpMessageBox.Show(View, "反序列化工程时出错", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Asterisk, true, MessageBoxResult.None);
                                return;
                            }
                        }


                        //项目信息，只添加一个
                        if (rootNode.SelectSingleNode("project") == null)
                        {
                            rootNode.AppendChild(creatRPTXML.BuildXmlNode(strXiangMu, ref xmlDoc, item.ZaoJiaProperty, ClsCZZhaoTouBiaoXML.ZtbList));
                        }
                        else
                        {
                            XmlNode lsblsc = creatRPTXML.BuildXmlNode(strXiangMu, ref xmlDoc, item.ZaoJiaProperty, ClsCZZhaoTouBiaoXML.ZtbList);
                            rootNode.InsertBefore(lsblsc, rootNode.SelectSingleNode("project"));
                        }

                        //人材机汇总
                        if (rootNode.SelectSingleNode("costCnt") == null)
                        {
                            rootNode.AppendChild(creatRPTXML.BuildBidNode(strGongCheng, ref xmlDoc, item.ZaoJiaProperty, ClsCZZhaoTouBiaoXML.ZtbList));
                        }
                        else
                        {
                            rootNode.InsertBefore(creatRPTXML.BuildBidNode(strGongCheng, ref xmlDoc, item.ZaoJiaProperty, ClsCZZhaoTouBiaoXML.ZtbList),rootNode.SelectSingleNode("costCnt"));
                        }

                        //单位工程
                        if (rootNode.SelectSingleNode("ccnt") == null)
                        {
                            rootNode.AppendChild(creatRPTXML.BuildItemNode(strXiMu, ref xmlDoc, rootNode, 2, item.ZaoJiaProperty));
                        }
                        else
                        {
                            rootNode.InsertBefore(creatRPTXML.BuildItemNode(strXiMu, ref xmlDoc, rootNode, 2, item.ZaoJiaProperty), rootNode.SelectSingleNode("ccnt"));
                        }

                        //单项工程基本信息
                        if(!creatRPTXML.InsertTenderSection(ref xmlDoc, rootNode, item.ZaoJiaProperty))
                        {
                            return;
                        }

                       //反序列化后执行释放
                       if (!item.ZaoJiaProperty.IsDwgcOpen && item.ZaoJiaProperty.dwgc_data != null)
                       {
                           item.ZaoJiaProperty.dwgc_data.Dispose();
                           item.ZaoJiaProperty.dwgc_data = null;
                       }
                }
                #endregion

            }

            // Called once after the loop because each unit's data may have been loaded and
            // disposed along the way.
            GcFuctionHelper.ReleaseMemory(false);

            // 保存
            string temppath = DirHelper.RootDir +
                            DirHelper.tempOutPutFilePath +
                            Guid.NewGuid().ToString() + Path.GetExtension(saveFile);
            // The document is first written to a temp file with a GUID name, so a file that fails
            // validation never replaces the user's chosen file.
            xmlDoc.Save(temppath);

            //校验并返回
            string schemaFilePath = ClsCZZhaoTouBiaoXML.GetXsdFilePath(temppath, temppath);
            //校验

            if (schemaFilePath == "")
            {
                MessageBox.Show("没有正确的“" + saveFile + "”标准文件！", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            //校验xml文件
            string msg = string.Empty;
            // Validates the temp file against the schema; msg receives the reason shown to the
            // user on failure.
            if (!HardwareInfo.JiaoYanXML(temppath, schemaFilePath, ref msg))
            {
                MessageBox.Show("创建造价报告出错：\n " + msg + "\n 无法创建评估文件!", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }

            // Overwrites the target only after validation has passed.
            File.Copy(temppath, saveFile, true);
            MessageBox.Show("生成电子报告成功", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            //打开生成文件的文件夹
            string topath = saveFile.Substring(0, saveFile.LastIndexOf("\\"));
            RWIniHelper.ShellExecute(IntPtr.Zero, "open", topath, "", "", RWIniHelper.ShowCommands.SW_NORMAL);
            }
            catch (Exception ex)
            {
                // Any exception along the way ends here with its message; the finally block still
                // restores the button and cursor.
                MessageBox.Show("创建造价报告出错：\n " + ex.Message + "\n 无法创建" , "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            finally
            {
                this.View.btnCreat.IsEnabled = true;
                View.Cursor = null;
            }
        }


        /// <summary>
        /// 格式化报价清单
        /// </summary>
        /// <param name="ZtbList"></param>
        private void ReadLsitMarkupXml(List<Models.ZtbList> ZtbList)
        {
            // Any failure while reading the markup file, such as a missing attribute, is logged,
            // reported, and then the whole process exits.
            try
            {

                // The file is read only when no list was passed in or the list is empty.
                if (ZtbList == null || ZtbList.Count == 0)
                {
                    string fileDir = Path.Combine(DirHelper.DataDir, "LsitMarkupXml.xml");
                    XmlHelper xh = new XmlHelper(fileDir, false);
                    foreach (XElement xe in xh.xDocRoot.Elements())
                    {
                        string listmarkup = xe.Attribute("id").Value;
                        // Only the child element whose id is "GXZ" is used. Its children become
                        // titles, their children become code items, and those items' children
                        // become Items, each read from the named attributes.
                        if (listmarkup == "GXZ")
                        {
                            ZtbList = xe.Elements().Select(objectgclx => new Models.ZtbList
                            {
                                Dq = listmarkup,
                                Title = objectgclx.Attribute("text").Value,
                                CodeList = objectgclx.Elements().Select(xelementmx => new CodeItem
                                {
                                    Xh = xelementmx.Attribute("name").Value,
                                    Lb = xelementmx.Attribute("form").Value,
                                    Bm = xelementmx.Attribute("column").Value,
                                    Name = xelementmx.Attribute("text").Value,
                                    Items = xelementmx.Elements().Select(xelementmx1 => new Items
                                    {
                                        Bm = xelementmx1 == null ? "" : xelementmx1.Attribute("column").Value,
                                        Name = xelementmx1 == null ? "" : xelementmx1.Attribute("text").Value
                                    }).ToList()
                                }).ToList()
                            }).ToList();
                        }
                    }

                }

            }
            catch (Exception e)
            {
                GlobalZaoJia.WriteLog(e.Message.ToString());
                MessageBox.Show("ZtbList数据获取失败", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                Environment.Exit(0);
            }

        }

        /// <summary>
        /// 校验是否可以导出数据至招投标文件
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private bool CheckCanSave()
        {
            // The project name and code must be non-blank. SaveXmxx repeats this check after
            // trimming the boxes.
            if (View.txtxmmc.Text.Trim() == "")
            {
                MessageBox.Show("请填写项目名称", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                View.txtxmmc.Focus();
                return false;
            }
            if (View.txtxmbh.Text.Trim() == "")
            {
                MessageBox.Show("请填写项目编号", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                View.txtxmbh.Focus();
                return false;
            }


            //项目名称等不能有空值,不能重复
            foreach (ZaoJia_Property_Xz dwgc in DwgcList)
            {
                // Every row needs a non-blank code and name. The messages give 1-based row
                // positions, taken from IndexOf plus one.
                if (dwgc.ZaoJiaProperty.Lb == 2)
                {
                    if (dwgc.UnitProjectCode.Trim() == "")
                    {
                        MessageBox.Show("请填写第 " + (DwgcList.IndexOf(dwgc) + 1) + "个副本单项的工程编号", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return false;
                    }
                    if (dwgc.UnitProjectName.Trim() == "")
                    {
                        MessageBox.Show("请填写第 " + (DwgcList.IndexOf(dwgc) + 1) + "个副本单项的工程名称", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return false;
                    }
                }
                else//0,3正常
                {
                    if (dwgc.UnitProjectCode.Trim() == "")
                    {
                        MessageBox.Show("请填写第 " + (DwgcList.IndexOf(dwgc) + 1) + "个单项的工程编号", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return false;
                    }
                    if (dwgc.UnitProjectName.Trim() == "")
                    {
                        MessageBox.Show("请填写第 " + (DwgcList.IndexOf(dwgc) + 1) + "个单项的工程名称", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return false;
                    }

                }
            }
            //修改单位工程后缀，去空格
            foreach (var sxdw in DwgcList)
            {
                string ext = Path.GetExtension(sxdw.FilePath);
                // For rows whose file extension equals fileExt, leading or trailing spaces are
                // rejected; all other rows are trimmed in place without asking.
                if (ext != null && ext.ToLower() == fileExt.ToLower())
                {
                    if (sxdw.ZaoJiaProperty.Lb == 2)
                    {
                        if (sxdw.UnitProjectCode != sxdw.UnitProjectCode.Trim())
                        {
                            MessageBox.Show("第 " + (DwgcList.IndexOf(sxdw) + 1) + "个副本单项的工程编号，不能有空格", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return false;
                        }
                        if (sxdw.UnitProjectName != sxdw.UnitProjectName.Trim())
                        {
                            MessageBox.Show("第 " + (DwgcList.IndexOf(sxdw) + 1) + "个副本单项的工程名称，不能有空格", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return false;
                        }

                    }
                    else//0,3正常
                    {
                        if (sxdw.UnitProjectCode != sxdw.UnitProjectCode.Trim())
                        {
                            MessageBox.Show("第 " + (DwgcList.IndexOf(sxdw) + 1) + "个单项的工程编号，不能有空格", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return false;
                        }
                        if (sxdw.UnitProjectName != sxdw.UnitProjectName.Trim())
                        {
                            MessageBox.Show("第 " + (DwgcList.IndexOf(sxdw) + 1) + "个单项的工程名称，不能有空格", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return false;
                        }
                    }
                }
                else
                {
                    sxdw.UnitProjectCode = sxdw.UnitProjectCode.Trim();
                    sxdw.UnitProjectName = sxdw.UnitProjectName.Trim();
                }
            }

            //不能重复
            foreach (var sxdw in DwgcList)
            {
                // For each Lb 2 row, looks up the first other row with the same name and reports a
                // clash when that row is also Lb 2.
                if (sxdw.ZaoJiaProperty.Lb == 2)
                {
                    var lstTemp = DwgcList.FirstOrDefault(h => h.StrGcGuid != sxdw.StrGcGuid && h.UnitProjectName == sxdw.UnitProjectName);
                    if (lstTemp != null)
                    {
                        if (lstTemp.ZaoJiaProperty.Lb == 2)
                        {
                            MessageBox.Show("第 " + (DwgcList.IndexOf(sxdw) + 1) + "和" + (DwgcList.IndexOf(lstTemp) + 1) + "都是副本名称相同的单项", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            return false;
                        }
                    }
                }
            }

            // Among Lb 3 rows, both the code and the name must be unique. StrGcGuid keeps a row
            // from matching itself.
            foreach (var sxdw in DwgcList.Where(h => h.ZaoJiaProperty.Lb == 3))
            {
                var lstTemp = DwgcList.FirstOrDefault(h => h.StrGcGuid != sxdw.StrGcGuid && h.UnitProjectCode == sxdw.UnitProjectCode && h.ZaoJiaProperty.Lb == 3);
                if (lstTemp != null)
                {
                    MessageBox.Show("第 " + (DwgcList.IndexOf(sxdw) + 1) + "和" + (DwgcList.IndexOf(lstTemp) + 1) + "都是工程编号相同的单项", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                lstTemp = DwgcList.FirstOrDefault(h => h.StrGcGuid != sxdw.StrGcGuid && h.UnitProjectName == sxdw.UnitProjectName && h.ZaoJiaProperty.Lb == 3);
                if (lstTemp != null)
                {
                    MessageBox.Show("第 " + (DwgcList.IndexOf(sxdw) + 1) + "和" + (DwgcList.IndexOf(lstTemp) + 1) + "都是工程名称相同的单项", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                // The unit data is needed here to look up its summary items; it is loaded on
                // demand and released at the end of the loop body.
                if (sxdw.ZaoJiaProperty.dwgc_data == null)//加载json工程
                {
                    if (!GcOpenSave.DeserializeDWGC(sxdw.ZaoJiaProperty, false, false, true))
                    {
                        ExpMessageBox.Show(View, "反序列化工程时出错", "填写造价项目",
                            MessageBoxButton.OK, MessageBoxImage.Exclamation, true, MessageBoxResult.None);
                        return false;
                    }
                }

                // Each of the six lookups only warns when the summary item is missing; none of
                // them stops validation or the export.
                CostItem3 zby_zhys = sxdw.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "总造");
                if (zby_zhys == null)
                {
                    MessageBox.Show("造", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                zby_zhys = sxdw.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "计");
                if (zby_zhys == null)
                {
                    MessageBox.Show("计", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                zby_zhys = sxdw.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "预");
                if (zby_zhys == null)
                {
                    MessageBox.Show("预", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                zby_zhys = sxdw.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "主");
                if (zby_zhys == null)
                {
                    MessageBox.Show("主", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                zby_zhys = sxdw.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "分");
                if (zby_zhys == null)
                {
                    MessageBox.Show("分", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                zby_zhys = sxdw.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "措");
                if (zby_zhys == null)
                {
                    MessageBox.Show("措", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                // Releases only the data loaded by this check, so BtnCreatZb loads it again later.
                if (!sxdw.ZaoJiaProperty.IsDwgcOpen && sxdw.ZaoJiaProperty.dwgc_data != null)//加载json工程
                {
                    sxdw.ZaoJiaProperty.dwgc_data.Dispose();
                    sxdw.ZaoJiaProperty.dwgc_data = null;
                }
            }

            GcFuctionHelper.ReleaseMemory(false);

            return true;

        }

        /// <summary>
        /// 保存项目信息 
        /// </summary>
        /// <returns></returns>
        private bool SaveXmxx()
        {
            // Trims both boxes before testing them, so the trimmed text is what gets stored in the
            // project.
            View.txtxmmc.Text = View.txtxmmc.Text.Trim();
            if (View.txtxmmc.Text == "")
            {
                MessageBox.Show("请填写项目名称", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                View.txtxmmc.Focus();
                return false;
            }

            View.txtxmbh.Text = View.txtxmbh.Text.Trim();
            if (View.txtxmbh.Text == "")
            {
                MessageBox.Show("请填写项目编号", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                View.txtxmbh.Focus();
                return false;
            }
            // Project-level values go back to gGcList[0] under "甲", the same place SetXmbhXmmc
            // read them from.
            View.XmProject.gGcList[0].SetValue("甲", ZJ_PROPERTY_FIELD_NAME.gcmc, View.txtxmmc.Text);
            View.XmProject.gGcList[0].SetValue("甲", ZJ_PROPERTY_FIELD_NAME.gcbh, View.txtxmbh.Text);

            // Rows with FileType "x5w" are skipped and keep their stored values. Lb 2 rows write
            // to the "副本" group and all others to "建", mirroring how InitDwlb read them.
            foreach (var dwgc in DwgcList.Where(h => h.FileType.ToLower() != "x5w"))
            {
                if (dwgc.ZaoJiaProperty.Lb == 2)
                {
                    dwgc.ZaoJiaProperty.SetValue("副本", ZJ_PROPERTY_FIELD_NAME.gcbh, dwgc.UnitProjectCode);
                    dwgc.ZaoJiaProperty.SetValue("副本", ZJ_PROPERTY_FIELD_NAME.gcmc, dwgc.UnitProjectName);
                }
                else
                {
                    dwgc.ZaoJiaProperty.SetValue("建", ZJ_PROPERTY_FIELD_NAME.gcbh, dwgc.UnitProjectCode);
                    dwgc.ZaoJiaProperty.SetValue("建", ZJ_PROPERTY_FIELD_NAME.gcmc, dwgc.UnitProjectName);
                }
            }
            return true;
        }
        /// <summary>
        /// 处理缺项
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private bool AllFormatting()
        {
            #region 如果有某一项值，表示其缺项了，添加提示信息到弹出窗口

            // Maps each required field name to the group it is read from. Dictionary.Add throws on
            // a repeated key, so every field may appear only once.
            Dictionary<string, string> dictmp = new Dictionary<string, string>();
            dictmp.Add(ZJ_PROPERTY_FIELD_NAME.xm_projectName, ZJ_PROPERTY_OBJECT_TYPE_NAME.Project);
            dictmp.Add(ZJ_PROPERTY_FIELD_NAME.xm_ReportPeople, ZJ_PROPERTY_OBJECT_TYPE_NAME.Project);
            dictmp.Add(ZJ_PROPERTY_FIELD_NAME.xm_projectCode, ZJ_PROPERTY_OBJECT_TYPE_NAME.Project);
            dictmp.Add(ZJ_PROPERTY_FIELD_NAME.xm_ReportPeopleQualification, ZJ_PROPERTY_OBJECT_TYPE_NAME.Project);
            dictmp.Add(ZJ_PROPERTY_FIELD_NAME.xm_ReportPeriod, ZJ_PROPERTY_OBJECT_TYPE_NAME.Project);
            dictmp.Add(ZJ_PROPERTY_FIELD_NAME.xm_ReportDate, ZJ_PROPERTY_OBJECT_TYPE_NAME.Project);
            //地区-工程洞见-单体工程信息属性列表
            dictmp.Add(ZJ_PROPERTY_FIELD_NAME.dt_projectArea, "甲");
            dictmp.Add(ZJ_PROPERTY_FIELD_NAME.dt_buildingHeight, "甲");
            //地区-单项工程进出口名称属性列表
            dictmp.Add(ZJ_PROPERTY_FIELD_NAME.dt_buildingHeightUnit, ZJ_PROPERTY_OBJECT_TYPE_NAME.SingleProject);
            dictmp.Add(ZJ_PROPERTY_FIELD_NAME.dt_exportFloorNum, ZJ_PROPERTY_OBJECT_TYPE_NAME.SingleProject);
            dictmp.Add(ZJ_PROPERTY_FIELD_NAME.dt_exportFloorName, ZJ_PROPERTY_OBJECT_TYPE_NAME.SingleProject);
            // Keeps only the fields that are still empty on the first entry of
            // GlobalZaoJia.gActiveXm. This is the global active project, which may differ from
            // View.XmProject.
            dictmp = dictmp.Where(h => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(h.Value, h.Key))).ToDictionary(h => h.Key, h => h.Value);
            if (dictmp.Any())
            {
                // Opens a modal dialog, owned by this window, listing just the empty fields so the
                // user can fill them.
                frmXmxxUpdate frmxmtianb = new frmXmxxUpdate(GlobalZaoJia.gActiveXm, dictmp);
                frmxmtianb.Owner = View;
                frmxmtianb.ShowDialog();
            }
            //对不上的信息
            dictmp = dictmp.Where(h => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(h.Value, h.Key))).ToDictionary(h => h.Key, h => h.Value);
            if (dictmp.Any())
            {
                MessageBox.Show("该地区有必填项为空", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return false;
            }
            return true;

            #endregion
        }

        /// <summary>
        /// 初始化报告xml文件
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private bool CreatXMLIni(ref XmlDocument xmlDoc)
        {
            //生成总的招标控制价页面
            try
            {
                string strOutDataString = string.Empty;
                string strOutEncoding = string.Empty;
                string strStandalone = string.Empty;
                string strVersion = string.Empty;


                // 创建xml文件头（版本和编码方式）  
                XmlDeclaration xmldecl;
                // Declares version 1.0 with UTF-8 encoding; the existing comment says the target
                // reader accepts only UTF-8.
                xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);  //必须已utf-8的编码否则不识别，
                xmlDoc.AppendChild(xmldecl);
                // 创建根结点  
                XmlElement xmlRoot; //根节点
                xmlRoot = xmlDoc.CreateElement("gcgs");
                xmlDoc.AppendChild(xmlRoot);
                // The root gets a new uid on every export, so two exports of the same project
                // never share one.
                xmlRoot.SetAttribute("uid", Guid.NewGuid().ToString());
                xmlRoot.SetAttribute("sjName", View.txtxmmc.Text.Trim());
                xmlRoot.SetAttribute("sjVer", "5.0");
                // sjCorp takes the project code stored under "甲", while sjCode2 and sjCode take
                // the name and code from the Project group.
                xmlRoot.SetAttribute("sjCorp", View.XmProject.gGcList[0].GetValue("甲", ZJ_PROPERTY_FIELD_NAME.gcbh));
                xmlRoot.SetAttribute("sjCode2", View.XmProject.gGcList[0].GetValue(ZJ_PROPERTY_OBJECT_TYPE_NAME.Project, ZJ_PROPERTY_FIELD_NAME.xm_projectName));
                xmlRoot.SetAttribute("sjCode", View.XmProject.gGcList[0].GetValue(ZJ_PROPERTY_OBJECT_TYPE_NAME.Project, ZJ_PROPERTY_FIELD_NAME.xm_projectCode));
                xmlRoot.SetAttribute("sjMode", "GXZ");
                // The date is written as yyyy-MM-dd from the local clock.
                xmlRoot.SetAttribute("sjTime", DateTime.Now.ToString("yyyy-MM-dd"));

                //为“根节点”增加“附加电子表格”,
                AddCstmTable(xmlDoc, xmlRoot, false);

                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "出错", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }

        }

        /// <summary>
        /// Appends one cstmTable element with empty attributes to root, and only when bAllZhaoBiao
        /// is true.
        /// </summary>
        private void AddCstmTable(XmlDocument xmlDoc, XmlElement root, bool bAllZhaoBiao)
        {
            if (bAllZhaoBiao)
            {
                XmlElement zbjk_hz_specTable = xmlDoc.CreateElement("cstmTable");//附加电子表格
                zbjk_hz_specTable.SetAttribute("cn", "");
                zbjk_hz_specTable.SetAttribute("nid", "");

                zbjk_hz_specTable.SetAttribute("spi1", "");
                zbjk_hz_specTable.SetAttribute("spi2", "");
                root.AppendChild(zbjk_hz_specTable);
            }
        }


        /// <summary>
        /// 工程项目排序
        /// </summary>
        /// <remarks></remarks>
        private void XmSortIndex()
        {
            // Numbers all rows except Lb 2 from 1 in list order, and Lb 2 rows get a blank number.
            // For Lb values 2,3,3,2,3 the numbers are "",1,2,"",3. It is called after every load,
            // delete or move.
            int index = 1;
            foreach (ZaoJia_Property_Xz gc in DwgcList)
            {
                if (gc.ZaoJiaProperty.Lb == 2)
                {
                    gc.SerialNo = "";
                }
                else
                {
                    gc.SerialNo = (index++).ToString();
                }
            }
        }
        #endregion

        #endregion

        #region 命令绑定

        #region 选择文件


        public void SelFile()
        {

            // Accepts both unit and project file extensions from the global settings. FilterIndex
            // 2 is 1-based, so the second entry is preselected.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.FileName = "";
            openFileDialog.Filter = "支持的文件格式|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt +
                                    ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt +
                                    "|项目文件|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt +
                                    ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;

            openFileDialog.FilterIndex = 2;

            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            // The dialog result is ignored; a cancelled dialog leaves FileName empty, which the
            // next line uses to return.
            openFileDialog.ShowDialog();
            if (openFileDialog.FileName == "") return;

            srcFilePathName = Path.GetDirectoryName(openFileDialog.FileName);

            string mc = string.Empty; string fileXmbh = string.Empty;
            string ext = Path.GetExtension(openFileDialog.FileName);

            XmProject_Data xmProjectData = null;
            // A project that is already open is reused rather than read from disk again, so its
            // rows refer to the open objects.
            XmProject_Data openedProject =
                GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == openFileDialog.FileName);
            if (openedProject != null)
                xmProjectData = openedProject;
            else
            {
                if (!GcOpenSave.DeserializeXmProject(openFileDialog.FileName, ref xmProjectData, false, true, false))
                {
                    MessageBox.Show("反序列化项目信息时出错，无法导入招标控制价", "填写造价项目", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    return;
                }
            }

            // Only Lb 3 entries are imported; InitDwlb rejects any unit already listed from the
            // same path.
            foreach (ZaoJia_Property _row_sxdw in xmProjectData.gGcList.Where(h => h.Lb == 3))
            {
                InitDwlb(_row_sxdw, xmProjectData);
            }
            XmSortIndex();
            View.dgZb.AutoSizeRows(View.dgZb.Rows, 5);
        }


        /// <summary>
        /// Builds a row marked FileType "x5w". dgZb_BeginningEdit keeps such rows read-only and
        /// SaveXmxx skips them. For lb 3, xxText_dw is stored as ZyMark and also converted to an
        /// int to look up the specialty name.
        /// </summary>
        private ZaoJia_Property_Xz Produice_DwGc(string dwbh, string dwmc, string xxText_dw, string xxValue_ext,
            string gcfilepath, string gcTempFilePath, int lb)
        {
            ZaoJia_Property_Xz dwgc = new ZaoJia_Property_Xz();
            dwgc.StrGcGuid = Guid.NewGuid().ToString();
            dwgc.UnitProjectCode = dwbh;
            // With no code given, a padded form of the row's SerialNo is used, but only if no
            // listed row already has it.
            if (dwgc.UnitProjectCode == "")
            {
                if (DwgcList.All(o => o.UnitProjectCode != FormatSerialCode(dwgc.SerialNo)))
                {
                    dwgc.UnitProjectCode = FormatSerialCode(dwgc.SerialNo);
                }
            }
            dwgc.UnitProjectName = dwmc;
            dwgc.ProjectName = dwmc;
            dwgc.FilePath = gcfilepath;
            dwgc.FileTempPath = gcTempFilePath;
            dwgc.FileType = "x5w";
            dwgc.Specialty = "未定义";
            if (lb == 3)
            {

                dwgc.ZyMark = xxText_dw;
                string zy = GcDataInitial.GetZYLBById(xxText_dw.StringToInt());
                dwgc.Specialty = zy;
            }
            dwgc.ZaoJiaProperty = new ZaoJia_Property() { Lb = lb };
            return dwgc;



        }

        #endregion

        #region 删除

        /// <summary>
        /// 删除单位工程
        /// </summary>
        public void DelDwgc()
        {
            // A negative row index means nothing is selected, so nothing is deleted.
            if (View.dgZb.Selection.Row >= 0)
            {
                //删除数据
                if (MessageBox.Show("确定要删除单位工程数据？", "填写造价项目", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }

                // Every selected item is removed, not just the focused row; the selection row and
                // column are read after the removal.
                List<ZaoJia_Property_Xz> lstdelXz = View.dgZb.SelectedItems.Cast<ZaoJia_Property_Xz>().Select(h => h).ToList();

                foreach (ZaoJia_Property_Xz gc in lstdelXz)
                {
                    DwgcList.Remove(gc);
                }

                // Numbers are rebuilt first so the new collection already has them when the grid
                // rebinds.
                XmSortIndex();

                int row = View.dgZb.Selection.Row;
                int col = View.dgZb.Selection.Column;
                // Goes through the DwgcList setter, which notifies the view when
                // ToObservableCollection returns a new instance. The saved row and column are
                // selected again afterwards.
                DwgcList = DwgcList.ToObservableCollection();
                View.dgZb.Select(row, col);
                View.dgZb.AutoSizeRows(View.dgZb.Rows, 5);
            }
        }

        #endregion 删除

        #region 上移下移

        #region 上移

        /// <summary>
        /// 上移
        /// </summary>
        public void MoveUp()
        {
            if (View.dgZb.Selection.Row >= 0)
            {
                int row = View.dgZb.Selection.Row;
                // The first row cannot move up.
                if (row == 0) return;

                ZaoJia_Property_Xz dwgc = View.dgZb.Rows[row].DataItem as ZaoJia_Property_Xz;
                // An Lb 2 row moves together with the rows that follow it, while an Lb 3 row moves
                // alone; rows of other Lb values are not moved.
                if (dwgc.ZaoJiaProperty.Lb == 2)
                {
                    List<ZaoJia_Property_Xz> listMoveGc = new List<ZaoJia_Property_Xz>();
                    GetListMoveGc(dwgc, listMoveGc);
                    AdjustGlobalZaoJia(true, listMoveGc, dwgc, DwgcList);
                    View.dgZb.Select(DwgcList.IndexOf(dwgc), View.dgZb.Selection.Column);
                }
                else if (dwgc.ZaoJiaProperty.Lb == 3)
                {
                    //部件单位工程(插入到上一个工程之前)
                    int index = row;
                    // Inserting one place earlier shifts the original down by one, so it is
                    // removed at index + 1. With [A,B,C] and row 2 this gives [A,C,B,C] and then
                    // [A,C,B]. The row swaps with the one above it whatever that row's Lb is.
                    DwgcList.Insert(index - 1, dwgc);
                    DwgcList.RemoveAt(index + 1);
                    View.dgZb.Select(index - 1, View.dgZb.Selection.Column);

                }

                XmSortIndex();
                row = View.dgZb.Selection.Row;
                int col = View.dgZb.Selection.Column;
                DwgcList = DwgcList.ToObservableCollection();
                View.dgZb.Select(row, col);

                View.dgZb.AutoSizeRows(View.dgZb.Rows, 5);
            }
        }

        /// <summary>
        /// 获取移动的复合工程 中的全部单位工程
        /// </summary>
        private void GetListMoveGc(ZaoJia_Property_Xz selGc, List<ZaoJia_Property_Xz> listGcljss)
        {
            // Collects the selected row and every following row with a larger Lb, stopping at the
            // first row whose Lb is equal or smaller. For Lb values 2,3,3,2 starting at index 0,
            // indexes 0 to 2 are collected.
            listGcljss.Add(selGc);
            for (int i = DwgcList.IndexOf(selGc) + 1; i < DwgcList.Count; i++)
            {
                if (DwgcList[i].ZaoJiaProperty.Lb <= selGc.ZaoJiaProperty.Lb)
                {
                    break;
                }
                listGcljss.Add(DwgcList[i]);
            }
        }

        #endregion

        /// <summary>
        /// Moves the block in listMoveGc, which starts with selDwgc, past one neighbouring group.
        /// Reaching either end of the list ends it without a change. Every path returns true.
        /// </summary>
        private bool AdjustGlobalZaoJia(bool isMoveUp, List<ZaoJia_Property_Xz> listMoveGc, ZaoJia_Property_Xz selDwgc,
            ObservableCollection<ZaoJia_Property_Xz> listGc)
        {
            int insertIndex = -1;
            //1、计划内工程的项目调序。上移、下移、删除和复制等操作,。
            //2、根据选中的项和该组工程的首位 或末尾行移上下边界判断 是复合单项、移动的单项的整体还是部分。
            //3、上移整体、部分，是移动至上一整体的上端  是单项，则是移动到所在单项的上一个单项的前端。
            if (!isMoveUp)//下移
            {
                // Down: the first row after the block is found. If it is an Lb 2 row, the target
                // becomes that row's last owned row. For example, with rows
                // G1(2),a(3),G2(2),b(3),c(3), moving G1 targets c and the result is G2,b,c,G1,a.
                insertIndex = listGc.IndexOf(selDwgc); //获得开始插入的位置 从此开始插入
                insertIndex += listMoveGc.Count;//开始插入的位置
                if (insertIndex >= listGc.Count) return true;//已经到头了
                if (listGc[insertIndex].ZaoJiaProperty.Lb == 2)
                {
                    insertIndex += CountChildren(listGc[insertIndex]);
                }
                ZaoJia_Property_Xz selGcEnd = listGc[insertIndex];
                listMoveGc.ForEach(o => listGc.Remove(o));
                // The target's index is read after the removal, because removing the block shifts
                // every later row up.
                insertIndex = listGc.IndexOf(selGcEnd) + 1;
            }
            else
            {
                insertIndex = listGc.IndexOf(selDwgc);//获得开始插入的位置 从此开始插入
                // Up: when the row above is Lb 3, the block goes in front of that row's owner,
                // found by GetUpGc. For example, with rows G1,a,G2,b, moving G2 gives G2,b,G1,a. A
                // missing owner ends the move without a change.
                if (insertIndex <= 0) return true;//已经到头了
                insertIndex--;
                if (listGc[insertIndex].ZaoJiaProperty.Lb == 3)
                {
                    if (GetUpGc(listGc[insertIndex]) == null)
                    {
                        return true;
                    }
                    insertIndex = listGc.IndexOf(GetUpGc(listGc[insertIndex]));
                }
                //删除当前工程
                listMoveGc.ForEach(o => listGc.Remove(o));
            }
            //需要添加的Item插入到当前工程之前
            listMoveGc.ForEach(o =>
            {
                // Rows are inserted one after another at rising positions, which keeps the block's
                // internal order.
                listGc.Insert(insertIndex, o);
                insertIndex++;
            });

            return true;
        }

        /// <summary>
        /// 获取单位工程的父节点
        /// </summary>
        /// <param name="selDwgc"></param>
        /// <returns></returns>
        private ZaoJia_Property_Xz GetUpGc(ZaoJia_Property_Xz selDwgc)
        {
            ZaoJia_Property_Xz sxgc = null;
            // Walks backwards to the nearest earlier row with a smaller Lb and returns it, or
            // returns null when no such row exists.
            for (int i = DwgcList.IndexOf(selDwgc) - 1; i >= 0; i--)
            {
                if (DwgcList[i].ZaoJiaProperty.Lb < selDwgc.ZaoJiaProperty.Lb)
                {
                    sxgc = DwgcList[i];
                    break;
                }
            }
            return sxgc;
        }

        /// <summary>
        /// 获得被复合工程工程数量
        /// </summary>
        /// <param name="selGc"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        public int CountChildren(ZaoJia_Property_Xz selGc)
        {
            int count = 0;
            // Counts the rows after selGc that have a larger Lb, stopping at the first row whose
            // Lb is equal or smaller. This is the same span that GetListMoveGc collects, minus
            // selGc itself.
            for (int i = DwgcList.IndexOf(selGc) + 1; i < DwgcList.Count; i++)
            {
                if (DwgcList[i].ZaoJiaProperty.Lb <= selGc.ZaoJiaProperty.Lb)
                {
                    break;
                }
                count++;
            }
            return count;
        }



        #region 下移

        /// <summary>
        /// 下移
        /// </summary>
        public void MoveDown()
        {
            // Moving down needs a selection that is not on the last grid row.
            if (View.dgZb.Rows.Count - 1 != View.dgZb.Selection.Row && View.dgZb.Selection.Row >= 0)
            {
                int row = View.dgZb.Selection.Row;
                ZaoJia_Property_Xz dwgc = View.dgZb.Rows[row].DataItem as ZaoJia_Property_Xz;
                if (dwgc.ZaoJiaProperty.Lb == 2)
                {
                    List<ZaoJia_Property_Xz> listMoveGc = new List<ZaoJia_Property_Xz>();
                    GetListMoveGc(dwgc, listMoveGc);
                    AdjustGlobalZaoJia(false, listMoveGc, dwgc, DwgcList);
                    View.dgZb.Select(DwgcList.IndexOf(dwgc), View.dgZb.Selection.Column);
                }
                else if (dwgc.ZaoJiaProperty.Lb == 3)
                {
                    // Inserting two places later and then removing the original moves the row down
                    // by one. For [A,B,C] with row 0 this gives [A,B,A,C] and then [B,A,C]. On the
                    // second-to-last row, row + 2 equals Count, which Insert accepts.
                    DwgcList.Insert(row + 2, dwgc);
                    DwgcList.RemoveAt(row);
                    View.dgZb.Select(row + 1, View.dgZb.Selection.Column);
                }
                XmSortIndex();
                row = View.dgZb.Selection.Row;
                int col = View.dgZb.Selection.Column;
                DwgcList = DwgcList.ToObservableCollection();
                View.dgZb.Select(row, col);

                View.dgZb.AutoSizeRows(View.dgZb.Rows, 5);
            }
        }

        #endregion 下移

        #endregion 上移下移

        #endregion 命令绑定
    }


}
