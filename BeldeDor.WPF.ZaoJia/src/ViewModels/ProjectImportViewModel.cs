/*
 * Lets the user merge bid data from an XML bid file into the unit projects of the open project,
 * and later restore those unit projects from snapshots. When the window loads, LoadTreeData lists
 * every Lb == 3 entry of qdtz.xmpro in ListXmtree and keeps a Clone of each as CurrentProperty.
 * SelZbFile loads the chosen file into the shared doc field and fills DwgcList with unit rows and
 * specialty rows. BtnJieShClick then matches selected tree rows to DwgcList by UnitProjectCode and
 * merges data from doc, so a file must be chosen first. BtnHuifuClick copies the CurrentProperty
 * snapshots back. Either action sets needsave, which makes the Closing handler ask before the
 * window closes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Collections.ObjectModel;
using System.Xml;
using Microsoft.Win32;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.GcZtb;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 选择要合并接收的单位工程投标文件
    /// </summary>
    public class ProjectImportViewModel : ModelBase
    {
        #region 成员变量
        /// <summary>
        /// The window this view model drives; every handler reads its controls and its xmpro
        /// project, so it must be non-null when the constructor runs.
        /// </summary>
        ImportWindow qdtz = null;
        OpenFileDialog ofd = null;                                      //投标文件选择窗口变量
        /// <summary>
        /// Holds the bid file loaded by SelZbFile; BtnJieShClick reads it when merging, so its
        /// content is whatever file was picked last.
        /// </summary>
        XmlDocument doc = null;                                         //项目招标文件操作XML变量
        /// <summary>
        /// Full path of the picked bid file, also stored on each DwgcList row as FilePath.
        /// </summary>
        string zbPath = string.Empty;
        /// <summary>
        /// One row per Lb == 3 entry of the project, each carrying the live unit project and the
        /// snapshot used by restore.
        /// </summary>
        private ObservableCollection<ZaoJia_PropertyXz> listXmtree;
        /// <summary>
        /// Set to true when receive or restore starts, even if that action then stops early; only
        /// the constructor sets it back to false.
        /// </summary>
        bool needsave = false;                                          //含有已修改投标书的工程数据，则需要退出时存盘。
        /// <summary>
        /// 功能：获取或设置项目树用的集合
        /// </summary>
        public ObservableCollection<ZaoJia_PropertyXz> ListXmtree
        {
            get { return listXmtree; }
            set
            {
                // Change is raised only when a different collection instance is assigned, not when
                // items are added or cleared.
                if (this.listXmtree != value)
                {
                    this.listXmtree = value;
                    this.OnPropertyChanged("ListXmtree");
                }
            }
        }
        /// <summary>
        /// Rows read from the bid file: each unit row (Lb 2) is followed by its specialty rows (Lb
        /// 3).
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> dwgcList;
        /// <summary>
        /// 功能：获取或设置单位工程信息用集合变量
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get { return dwgcList; }
            set
            {
                if (this.dwgcList != value)
                {
                    this.dwgcList = value;
                    this.OnPropertyChanged("DwgcList");
                }
            }
        }
        #endregion
        /// <summary>
        /// 功能：初始化窗口及界面样式等状态
        /// </summary>
        /// <param name="_qdtz">投标文件选择窗口变量</param>
        public ProjectImportViewModel(ImportWindow _qdtz)
        {
            ofd = new OpenFileDialog();
            doc = new XmlDocument();
            // With no resolver, external resources referenced by a loaded file are not fetched.
            doc.XmlResolver = null;
            zbPath = string.Empty;
            needsave = false;
            qdtz = _qdtz;
            ListXmtree = new ObservableCollection<ZaoJia_PropertyXz>();
            DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            // Row-range selection lets several rows be highlighted at once, and PlSelectGc works
            // on those highlighted rows.
            qdtz.fgXMTree.SetFgDefault(SelectionMode.RowRange);
            qdtz.dgZb.SetFgDefault(SelectionMode.RowRange);

            #region 注册事件信息
            // The tree is built on Loaded rather than in the constructor, so qdtz.xmpro only has
            // to be set by the time the window is shown.
            qdtz.Loaded += delegate(object a, System.Windows.RoutedEventArgs b)
            {
                LoadTreeData();
            };
            // Once needsave is set, every close asks for confirmation, including the close that
            // BtnJieShClick performs after a successful receive; answering No keeps the window
            // open.
            qdtz.Closing += delegate(object a, System.ComponentModel.CancelEventArgs b)
            {
                if (needsave)
                {
                    System.Windows.MessageBoxResult ret = System.Windows.MessageBox.Show("数据已被修改，您还想退出吗？", "提示", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question);
                    if (ret == System.Windows.MessageBoxResult.No)
                    {
                        b.Cancel = true;
                    }
                }
            };
            // Out-of-range row or column indexes are ignored; for rows bound to ZaoJia_PropertyXz,
            // any column other than IsSel has its edit cancelled.
            qdtz.fgXMTree.BeginningEdit += delegate(object a, C1.WPF.FlexGrid.CellEditEventArgs b)
            {
                var fgd = (C1.WPF.FlexGrid.C1FlexGrid)a;
                if (b.Row < fgd.Rows.Count && b.Row >= 0)
                {
                    if (b.Column < fgd.Columns.Count && b.Column >= 0)
                    {
                        ZaoJia_PropertyXz prop = fgd.Rows[b.Row].DataItem as ZaoJia_PropertyXz;
                        if (prop == null) return;//只可编辑接收与否的列。
                        string strColum = fgd.Columns[b.Column].BoundPropertyName;
                        switch (strColum)
                        {
                            case "IsSel": break;
                            default:
                                b.Cancel = true;
                                return;
                        }
                    }
                }
            };
            qdtz.btnJieSh.Click += delegate(object a, System.Windows.RoutedEventArgs b)
            {
                BtnJieShClick(a, b);
            };
            qdtz.btnHuifu.Click += delegate(object a, System.Windows.RoutedEventArgs b)
            {
                BtnHuifuClick(a, b);
            };
            qdtz.btnExit.Click += delegate(object a, System.Windows.RoutedEventArgs b)
            {
                qdtz.Close();
            };
            qdtz.btnSelZb.Click += (s, e) => SelZbFile();
            // The popup items tick (1) or untick (0) every highlighted tree row in one step.
            qdtz.PopUpSel.Click += (s, e) => PlSelectGc(1);
            qdtz.PopUpCancel.Click += (s, e) => PlSelectGc(0);
            #endregion
        }
        /// <summary>
        /// 功能：还原所选单位工程的原始数据
        /// </summary>
        /// <param name="a">窗口对象</param>
        /// <param name="b">窗口路由事件对象</param>
        private void BtnHuifuClick(object a, System.Windows.RoutedEventArgs b)
        {
            // Set before the try block, so a failed or interrupted restore still triggers the exit
            // prompt.
            needsave = true;
            try
            {
                qdtz.IsEnabled = false;
                qdtz.Cursor = System.Windows.Input.Cursors.Wait;
                // Only ticked rows whose load-time snapshot holds serialized bytes can be
                // restored.
                foreach (ZaoJia_PropertyXz rec in from itm in this.ListXmtree
                                                  where itm.IsSelected == true && itm.CurrentProperty.serbyte_dwgc_data != null
                                                  select itm)
                {
                    // Copies the snapshot bytes into the unit project, then discards any in-memory
                    // data so that deserialization rebuilds it from those bytes.
                    GcDataInitial.GcByteDataCopy(rec.CurrentProperty, rec.UnitProject, false);
                    if (rec.UnitProject.dwgc_data != null)
                    {
                        rec.UnitProject.dwgc_data.Dispose();
                        rec.UnitProject.dwgc_data = null;
                    }
                    // This test always passes after the disposal above, so deserialization runs
                    // for every restored row.
                    if (rec.UnitProject.dwgc_data == null)
                    {
                        //不是是否打开的工程则要打开它
                        if (!GcOpenSave.DeserializeDWGC(rec.UnitProject, false, false, true))
                        {
                            qdtz.IsEnabled = true;
                            qdtz.Cursor = System.Windows.Input.Cursors.Arrow;
                            return;
                        }
                    }
                    GcDataInitial.GcDtInitial(rec.UnitProject);
                    // Recalculates the restored unit through the calculator of the project that
                    // owns the row, which can differ from the window's project.
                    rec.Xmpro.cal.CalAll(rec.UnitProject.GcGuid);

                    var ucv = OperateView.GetGongChengView(rec.Xmpro, rec.UnitProject);
                    if (ucv != null)
                    {
                        ucv.vm.ShuaXinGcData(rec.UnitProject);
                    }
                    // A unit that is not open in an editor is written back to disk and its memory
                    // released; an open one has its backup bytes copied back instead.
                    if (!rec.UnitProject.IsDwgcOpen)
                    {
                        GcOpenSave.SerializeDWGC(rec.Xmpro, rec.UnitProject, false, false, true);
                        if (rec.UnitProject.dwgc_data != null) rec.UnitProject.dwgc_data.Dispose();
                        rec.UnitProject.dwgc_data = null;
                    }
                    else
                    {
                        if (rec.UnitProject.zjbf != null && rec.UnitProject.zjbf.serbyte_dwgc_data != null) { GcDataInitial.GcByteDataCopy(rec.UnitProject.zjbf, rec.UnitProject, false); } //还原为原始数据，则表示退出时不改动数据。
                    }
                }
                GcFuctionHelper.ReleaseMemory();
                // Project files other than the window's own are saved as well, but only those not
                // in GlobalZaoJia.LstXm, each one once via Distinct.
                if (ListXmtree.Any(it => it.IsSelected == true && it.Xmpro.m_path != qdtz.xmpro.m_path))
                {
                    foreach (XmProject_Data itmx in ListXmtree.Where(it => it.IsSelected == true && GlobalZaoJia.LstXm.IndexOf(it.Xmpro) < 0 && it.Xmpro.m_path != qdtz.xmpro.m_path).Select(it => it.Xmpro).Distinct())
                    {
                        if (!GcOpenSave.SerializeXmProject(itmx.m_path, itmx, false, false, false))
                        {
                            qdtz.IsEnabled = true;
                            qdtz.Cursor = System.Windows.Input.Cursors.Arrow;
                            // A save failure stops the loop, so projects after the failing one are
                            // not written.
                            System.Windows.MessageBox.Show("还原文件失败,请确保该文件：" + itmx.m_path + "是可写的", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                            return;
                        }
                    }
                }
                qdtz.IsEnabled = true;
                qdtz.Cursor = System.Windows.Input.Cursors.Arrow;
                // Restore is disabled after success and after an exception; only a successful
                // receive enables it again.
                qdtz.btnHuifu.IsEnabled = false;
                System.Windows.MessageBox.Show("还原选择的投标文件完成。", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                qdtz.IsEnabled = true;
                qdtz.Cursor = System.Windows.Input.Cursors.Arrow;
                qdtz.btnHuifu.IsEnabled = false;
                System.Windows.MessageBox.Show("出现异常，操作终止。异常内容：" + ex.Message + "。", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// 功能：接收投标文件有关的事件
        /// </summary>
        /// <param name="a">窗口对象</param>
        /// <param name="b">窗口路由事件对象</param>
        private void BtnJieShClick(object a, System.Windows.RoutedEventArgs b)
        {
            needsave = true;
            try
            {
                // With no bid rows loaded there is nothing to match, so the method returns before
                // disabling the window.
                if (DwgcList.Count < 1) return;
                //将要合并的投标信息数据接收下来
                qdtz.IsEnabled = false;
                qdtz.Cursor = System.Windows.Input.Cursors.Wait;
                foreach (ZaoJia_PropertyXz gc in (from itm in this.ListXmtree
                                                  where itm.IsSelected == true
                                                  select itm))
                {
                    //先获取单位工程所对应的要接收的投标信息
                    ZaoJia_Property_Xz dwgcInfo = DwgcList.FirstOrDefault(h => h.UnitProjectCode == gc.UnitProjectCode);
                    if (dwgcInfo == null)
                    {
                        // A missing match is reported and the loop moves on to the next ticked row
                        // instead of stopping.
                        System.Windows.MessageBox.Show("接收过程中出现异常，异常原因为接收投标书的单位工程找不到对应的投标书数据。接收的投标书名称为：" + gc.UnitProjectCode + "未处理。" , "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    }
                    else
                    {
                        //不是是否打开的工程则要打开它
                        if (gc.UnitProject.dwgc_data == null)
                        {
                            // Data is loaded only when not already in memory; a failed load ends
                            // the whole receive without a message.
                            if (!GcOpenSave.DeserializeDWGC(gc.UnitProject, false, false, true))
                            {
                                qdtz.IsEnabled = true;
                                qdtz.Cursor = System.Windows.Input.Cursors.Arrow;
                                return;
                            }
                        }
                        //接收合并信息
                        ClsZhaoTouBiaoXML.JieShouQdtzMcFromZb(doc, gc.UnitProjectCode, gc.UnitProject);
                        // The view is looked up with the window's project, not the row's own Xmpro
                        // as restore does.
                        var ucv = OperateView.GetGongChengView(qdtz.xmpro, gc.UnitProject);
                        if (ucv != null)
                        {
                            ucv.vm.ShuaXinGcData(gc.UnitProject);
                        }
                        // Units not open in an editor are saved to disk and unloaded again so that
                        // their memory is freed.
                        if (!gc.UnitProject.IsDwgcOpen)
                        {
                            GcOpenSave.SerializeDWGC(qdtz.xmpro, gc.UnitProject, false, false, true);
                            if (gc.UnitProject.dwgc_data != null) gc.UnitProject.dwgc_data.Dispose();
                            gc.UnitProject.dwgc_data = null;
                        }
                    }
                }
                GcFuctionHelper.ReleaseMemory();
                // Enabling restore here lets the user undo this receive later, but the window
                // closes right after, so this matters only if the close is cancelled at the
                // prompt.
                qdtz.btnHuifu.IsEnabled = true;
                qdtz.IsEnabled = true;
                qdtz.Cursor = System.Windows.Input.Cursors.Arrow;
                System.Windows.MessageBox.Show("接收完成。", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                qdtz.Close();
            }
            catch (Exception ex)
            {
                qdtz.IsEnabled = true;
                qdtz.Cursor = System.Windows.Input.Cursors.Arrow;
                // Any splash dialog is dismissed here so it does not stay on screen after a
                // failure.
                WaitingDlg.ExitSplasher();
                System.Windows.MessageBox.Show("出现异常，操作终止。异常内容：" + ex.Message + "。请再次选择投标文件。", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
            }
        }

        #region 窗口界面判断、显示与调整相关函数
        /// <summary>
        /// 功能：添加树形分类清单数据
        /// </summary>
        /// <param name="a">项目数据对象</param>
        private void LoadTreeData(XmProject_Data a)
        {
            if (a == null) return;
            // Only entries with Lb == 3 become rows; other levels of the project list are skipped.
            foreach (ZaoJia_Property dr in (from dwg in a.gGcList
                                            where dwg.Lb == 3
                                            select dwg))
            {
                #region 加载数据
                // For a unit open in an editor, a backup is made if missing, the undo history is
                // cleared and the data is saved, so the on-disk data and the clone below match the
                // editor.
                if (dr.IsDwgcOpen && dr.dwgc_data != null)
                {
                    //如果当前单位工程打开则获取其原始数据信息进行比较，且需要对数据保存，以检测数据变动情况
                    if (dr.zjbf == null || dr.zjbf.serbyte_dwgc_data == null)
                    {
                        GcDataInitial.GcPropertyBf(dr);
                    }
                    if (dr.ur != null)
                    {
                        dr.ur.Clear();                  //清除可撤销标记
                    }
                    GcOpenSave.SerializeDWGC(a, dr, false, false, true);     //数据存盘。
                }
                ZaoJia_PropertyXz dwgcx = new ZaoJia_PropertyXz();//生成数据并添加到主表中
                dwgcx.UnitProject = dr;
                dwgcx.IsSelected = true;
                dwgcx.Xmpro = a;
                // This clone is the snapshot BtnHuifuClick copies back from.
                dwgcx.CurrentProperty = dwgcx.UnitProject.Clone(false);
                dwgcx.UnitProjectCode = dr.GetValue("GcBH", "A");
                ListXmtree.Add(dwgcx);
                // The in-memory data of an open unit is reset to its backup bytes after the row is
                // built.
                if (dr.IsDwgcOpen && dr.dwgc_data != null)
                {
                    if (dr.zjbf != null && dr.zjbf.serbyte_dwgc_data != null)
                    {
                        GcDataInitial.GcByteDataCopy(dr.zjbf, dr, false); //还原为原始数据，则表示退出时不改动数据。
                    }
                }
                #endregion
            }
            // This runs after every row is added; any row with an empty code disables both action
            // buttons and stops at the first such row, while the rows stay listed.
            foreach (ZaoJia_PropertyXz itm in ListXmtree)
            {
                if (itm.UnitProjectCode == "")
                {
                    System.Windows.MessageBox.Show("单位工程："+ itm.UnitProject.Mc +"未进行项目编码的定义。进行接收投标文件前，需要先定义每个单位工程项目编号的定义，操作终止，未进行接收投标操作。", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    qdtz.btnJieSh.IsEnabled = false;
                    qdtz.btnHuifu.IsEnabled = false;
                    return;
                }
            }
        }
        #endregion
        #region 选择投标文件与加载投标文件数据的相关事件程序
        /// <summary>
        /// 功能：选择需要项目概况要导入的招标文件
        /// </summary>
        public void SelZbFile()
        {
            string path = String.Empty;
            // Clearing the name first means a cancelled dialog leaves it empty, which the check
            // after ShowDialog treats as cancel.
            ofd.FileName = "";
            ofd.Filter = "投标文件|*.dsv|XML格式|*.xml|所有文件|*.*"; //定义打开文件的格式
            // The index is 1-based, so the XML filter is preselected.
            ofd.FilterIndex = 2;
            ofd.Multiselect = false;
            ofd.RestoreDirectory = true;
            ofd.ShowDialog();  //弹出需要导出的对话框
            if (ofd.FileName == "") return;
            path = System.IO.Path.GetDirectoryName(ofd.FileName);
            this.DwgcList.Clear();
            //全新导入，则将项目概况对象清空，
            string strName = string.Empty;
            string tpath = string.Empty;
            zbPath = ofd.FileName;
            tpath = zbPath;
            string strExt = System.IO.Path.GetExtension(ofd.FileName);
            // The path handed back by this helper is the one that is loaded, both here and in
            // LoadZbPropertyToTree.
            tpath = ClsZhaoTouBiaoXML.ChuLiZtbXmlFilePath(ofd.FileName);
            //加载数据文件前，判断过滤掉导入非法招标文件
            doc.Load(tpath);
            XmlNode rootNode = null;
            rootNode = doc.SelectSingleNode("root");
            //查询项目名称
            strName = rootNode.Attributes.GetNamedItem("MC").Value;
            //判断是否存在模块号
            string sMKH = string.Empty;
            sMKH = rootNode.Attributes.GetNamedItem("MKH").Value;
            //模块号改为3位
            if (sMKH.StringToDecimal() <= 3)
            {
                System.Windows.MessageBox.Show("对不起，此投标文件格式错误不被系统支持，请用最新的企业定额生成投标文件！", "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                return;
            }
            // Passing false skips the check that the file belongs to the open project.
            LoadZbPropertyToTree(tpath, zbPath, false);
            // An empty list after loading means no DWGC element was found, so numbering and naming
            // are skipped.
            if (!DwgcList.Any()) return;//当受影响的行数小于等于0时退出，表示导入失败。
            JudgeDwgcBh();
            if (DwgcList.Any())
            {
                // The project name from the MC attribute is placed on the first row only,
                // overwriting the name set when that row was built.
                DwgcList[0].ProjectName = strName;
            }
            qdtz.dgZb.AutoSizeRows(qdtz.dgZb.Rows, 5);
        }
        /// <summary>
        /// 功能：加载所选择的投标 ；
        /// </summary>
        /// <param name="p">文件全路径。</param>
        /// <param name="zbPath">投标文件地址</param>
        /// <param name="typ">是否需要验证投标文件的判断标志。投标文件未打开项目文件则加载时进行投标文件判断，已打开项目文件则不需要判断投标与该项目是否对应</param>
        private void LoadZbPropertyToTree(string p,string zbPath,bool typ)
        {
            // An empty path leaves DwgcList untouched.
            if (p == "") return;//文件地址为空退出；
            string strMKH = string.Empty;//用于标记模块号
            DwgcList.Clear();//清空项目结构
            // This local document shadows the doc field, so the file is parsed a second time here
            // and the field is not changed.
            XmlDocument doc = new XmlDocument();//声明数据对象
            doc.XmlResolver = null;
            doc.Load(p);//加载XML数据结构
            XmlNode root = null;
            XmlNode dwgc = null;
            XmlNode zy = null;
            bool IsCheck = false;//用于检查投标文件与项目是否匹配标志
            root = doc.SelectSingleNode("root");//查询出根节点
            strMKH = root.Attributes.GetNamedItem("MKH").Value;//获取模块号
            #region 检测投标文件与项目是否匹配判断
            // When checking is requested, MC must equal Tzgc_Ver and Myb_FileGuid must equal
            // Tzgc_FileGuid of the project's first entry; otherwise the method returns with
            // DwgcList empty.
            if (typ)
            {
                if (root.Attributes.GetNamedItem("MC").Value != qdtz.xmpro.gGcList[0].GetValue("Tzgc_Ver", "1") ||//此项检查建设项目的创建版本是否相同
                root.Attributes.GetNamedItem("Myb_FileGuid").Value != qdtz.xmpro.gGcList[0].GetValue("Tzgc_FileGuid", "000"))//此项检查建设项目的文件guid
                {
                    return;
                }
            }
            #endregion
            // Children of root that are not DWGC elements are skipped; each DWGC adds its unit row
            // followed by one row per child node.
            for(int i = 1; i <= root.ChildNodes.Count; i++)//遍历根节点
            {
                dwgc = root.ChildNodes.Item(i - 1);
                if (dwgc.Name == "DWGC")
                {
                    //载入单位工程属性
                    ZaoJia_Property_Xz dwgc1 = LoadZbPropertyToTree(dwgc.Attributes.GetNamedItem("DWGCBH").Value, dwgc.Attributes.GetNamedItem("DWGCMC").Value, "", zbPath, p, 2);
                    DwgcList.Add(dwgc1);
                    IsCheck = true;
                    for (int j = 1; j <= dwgc.ChildNodes.Count; j++)
                    {
                        zy = dwgc.ChildNodes.Item(j - 1);
                        // Every child of a DWGC element must carry ZY, ZYMC and ZYMARK attributes,
                        // and it becomes a specialty row with listType 3.
                        ZaoJia_Property_Xz zyx = LoadZbPropertyToTree(zy.Attributes.GetNamedItem("ZY").Value, zy.Attributes.GetNamedItem("ZYMC").Value, zy.Attributes.GetNamedItem("ZYMARK").Value, zbPath, p, 3);
                        DwgcList.Add(zyx);
                    }
                }
            }
        }

        /// <summary>
        /// 功能：项目进行属性赋值
        /// </summary>
        /// <param name="bh">项目编号</param>
        /// <param name="name">项目名称</param>
        /// <param name="remark">备注</param>
        /// <param name="zbPath">投标文件路径</param>
        /// <param name="path">投标文件全路径</param>
        /// <param name="listType">清单数据类别</param>
        /// <returns>单位工程数据值</returns>
        private ZaoJia_Property_Xz LoadZbPropertyToTree(string bh, string name, string remark, string zbPath, string path, int listType)
        {
            ZaoJia_Property_Xz dwgcx = new ZaoJia_Property_Xz();
            ZaoJia_Property dwgc;
            // Each row gets a fresh GUID, so loading the same file twice gives different
            // identifiers.
            dwgcx.StrGcGuid = Guid.NewGuid().ToString();
            dwgcx.UnitProjectCode = bh;
            // For an empty code the row's SerialNo is padded and used, but only when no row
            // already in DwgcList has that code; JudgeDwgcBh assigns SerialNo only after loading.
            if (dwgcx.UnitProjectCode == "")
            {
                if(DwgcList.All(h=>h.UnitProjectCode!= PadCode(dwgcx.SerialNo)))//用于对编码顺序连续的单位工程补足编号的长度
                {
                    dwgcx.UnitProjectCode = PadCode(dwgcx.SerialNo);
                }
            }
            dwgcx.UnitProjectName = name;
            dwgcx.ProjectName = name;
            dwgcx.FilePath = zbPath;
            dwgcx.FileTempPath = path;
            dwgcx.FileType = "H";
            dwgcx.Specialty = "工程数据";
            // Specialty rows keep the raw ZYMARK text and replace the default specialty label with
            // the one looked up by its integer value.
            if (listType == 3)
            {
                dwgcx.ZyMark = remark;
                string tmplb = GcDataInitial.GetZYLBById(remark.StringToInt());
                dwgcx.Specialty = tmplb;
            }
            dwgc = new ZaoJia_Property();
            // Lb records the row kind, 2 for a unit and 3 for a specialty, and JudgeDwgcBh numbers
            // rows by it.
            dwgc.Lb = listType;
            dwgcx.ZaoJiaProperty = dwgc;
            return dwgcx;
        }
        /// <summary>
        /// 对编码值补足为3位
        /// </summary>
        /// <param name="sstr">编码值</param>
        /// <returns>补足后的编码值</returns>
        private string PadCode(string sstr)
        {
            string sreturn = string.Empty;
            sreturn = sstr;
            // Codes shorter than three characters are left-padded with zeros: "7" gives "007" and
            // "42" gives "042"; an empty or longer code comes back unchanged.
            if (sstr.Length == 1)
            {
                sreturn = "00" + sstr;
            }
            if (sstr.Length == 2)
            {
                sreturn = "0" + sstr;
            }
            if (sstr.Length == 3)
            {
                sreturn = sstr;
            }
            return sreturn;
        }

        /// <summary>
        /// 功能：判断项目编号是否存在条码，并对条码重新赋值
        /// </summary>
        private void JudgeDwgcBh()
        {
            // The counter runs across the whole list and is not reset for each unit: unit, spec,
            // spec, unit, spec are numbered "", 1, 2, "", 3.
            int Xh = 1;
            foreach (ZaoJia_Property_Xz rec in DwgcList)
            {
                if (rec.ZaoJiaProperty.Lb == 2)
                {
                    rec.SerialNo = "";
                }
                else
                {
                    rec.SerialNo = Xh++.ToString();
                }
            }
            qdtz.dgZb.AutoSizeRows();
        }
        #endregion

        /// <summary>
        /// 功能：刷新加载工程树信息
        /// </summary>
        private void LoadTreeData()
        {
            // Clearing first stops a reload from adding duplicate rows.
            ListXmtree.Clear();//先清空树形表结构
            LoadTreeData(qdtz.xmpro);//加载树形结构
        }
        #region 勾选架构事件程序
        /// <summary>
        /// 功能：进行单位工程数据集合选择处理
        /// </summary>
        /// <param name="intlx">单位工程数据集合选择处理标志，1：点选 0：取消选择</param>
        public void PlSelectGc(int intlx)
        {
            //遍历项目中被选择要导入的工程树节点
            List<ZaoJia_PropertyXz> RecordList = (from item in qdtz.fgXMTree.SelectedItems.Cast<ZaoJia_PropertyXz>()
                                                  select item).ToList();
            // With nothing highlighted the call does nothing; highlighted rows are cast to
            // ZaoJia_PropertyXz.
            if (!RecordList.Any()) return;
            foreach (ZaoJia_PropertyXz rec in RecordList)
            {

                // 1 ticks the rows and any other value unticks them.
                rec.IsSelected = intlx == 1 ? true : false;
            }
        }

        #endregion
    }
}
