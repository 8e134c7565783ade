/*
 * Collects the rows of one or more projects into DwgcList and lets the user edit, reorder and
 * delete them in the dgZb grid. It then writes them into one XML file, checks that file against an
 * XSD, and saves it to a chosen path; for the .JJYSZB region the file is compressed first. The
 * constructor wires the view's buttons and menus to SelFile, DelDwgc, MoveUp, MoveDown and
 * BtnCreatZb, and fills the list from the view's XmProject. Rows with Lb 2 act as headers and the
 * rows with a higher Lb that follow them act as their children. The move, renumber and
 * XML-building steps all depend on that flat order. BtnCreatZb calls ValidateData,
 * ApplyProjectInfo and CreateProjectXml in that order before it appends the row and machine nodes.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using Beldedor.Lock;
using C1.WPF;
using System.Xml;
using System.Collections.ObjectModel;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// View model for frmShengChengHFZhBWJWSh. It reads and writes the view's controls directly
    /// through _view instead of through bindings, so it needs the view's control names (dgZb,
    /// txtxmmc, txtxmbh, btnCreat and so on) to stay unchanged.
    /// </summary>
    public class frmShengChengHFZhBWJWShViewModel : ModelBase
    {
        #region 属性
        /// <summary>
        /// Flat ordered list that backs the grid. Its order defines the header/child grouping used
        /// by RenumberItems, CollectWithChildren, FindParent and the XML output loop.
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> _dwgcList;

        /// <summary>
        /// The setter raises OnPropertyChanged only when a different collection instance is
        /// assigned. DelDwgc, MoveUp and MoveDown depend on this when they assign a fresh copy to
        /// force the grid to redraw.
        /// </summary>
        public  ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get { return _dwgcList; }
            set
            {
                if (_dwgcList != value)
                {
                    _dwgcList= value;
                    OnPropertyChanged("DwgcList");
                }
            }
        }
        /// <summary>
        /// The window this model drives. Every UI read and write goes through it, and the
        /// constructor subscribes to its events.
        /// </summary>
        private frmShengChengHFZhBWJWSh _view;
        private string _lastDirectory;
        /// <summary>
        /// Extension taken from the ZtbFilter whose Keyword equals _region. It stays empty if no
        /// filter matches. It is used in the save dialog filter, for ZbXml output, and in
        /// ValidateData to decide which rows must already be free of surrounding spaces.
        /// </summary>
        private string _fileExt;
        /// <summary>
        /// Keyword used both to pick the ZtbFilter and, in BtnCreatZb, to choose the version text,
        /// the extra hardware attributes and the compression path. Only literal values such as
        /// ".JJYSZB" are handled specially.
        /// </summary>
        private string _region;
        /// <summary>
        /// Filled in the constructor from GcFuctionHelper.GetZtbFilters(). It must be set before
        /// LoadFileExtension runs.
        /// </summary>
        private List<ZtbFilter> _ztbFilters;
        #endregion

        #region 构造函数
        /// <summary>
        /// Chooses between Helper32's ZLib compression and the Xceed zip path for .JJYSZB output.
        /// The constructor sets it to true and nothing in this class changes it.
        /// </summary>
        private bool _useZLib;
        /// <summary>
        /// The order matters: _ztbFilters must be loaded before LoadFileExtension. LoadProjectInfo
        /// and LoadDwgcList read _view.XmProject, so the view must already have that project set
        /// when it is passed in.
        /// </summary>
        public frmShengChengHFZhBWJWShViewModel(frmShengChengHFZhBWJWSh _frmsczbwj, string _strDiQu)
        {
            _lastDirectory = string.Empty;
            _fileExt = string.Empty;
            _region = string.Empty;
            _ztbFilters = null;
            _useZLib = true;
            _view = _frmsczbwj;
            _region = _strDiQu;
            // CheckProjectInfo runs on Loaded rather than here, so its dialog can be owned by a
            // window that is already shown.
            _view.Loaded += View_Loaded;
            _view.dgZb.CellEditEnded += dgZb_CellEditEnded;
            _view.btnselgc.Click += (s, e) => SelFile();
            _view.menuselfile.Click += (s, e) => SelFile();
            _view.menudelete.Click += (s, e) => DelDwgc();
            _view.btnMoveUp.Click += (s, e) => MoveUp();
            _view.menumoveup.Click += (s, e) => MoveUp();
            _view.btnMoveDown.Click += (s, e) => MoveDown();
            _view.menumovedown.Click += (s, e) => MoveDown();
            _view.btnCreat.Click += (s, e) => BtnCreatZb();
            // Sets up the grid for row-range selection. DelDwgc uses this when it removes every
            // selected row at once.
            _view.dgZb.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            _view.dgZb.CellFactory = new ZtbToolTipCellFactory();
            _view.ApplicationName = "长安大学工程造价软件" + _region + "标准化文件制作工具";
            DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            _ztbFilters = GcFuctionHelper.GetZtbFilters();
            LoadFileExtension();
            LoadProjectInfo();
            LoadDwgcList();
        }

        /// <summary>
        /// Leaves _fileExt empty when no filter Keyword matches _region. The save dialog then
        /// offers the pattern "*" only.
        /// </summary>
        private void LoadFileExtension()
        {
            ZtbFilter filter = _ztbFilters.FirstOrDefault((ZtbFilter h) => h.Keyword == _region);
            if (filter != null)
            {
                _fileExt = filter.ZbFilter;
            }
        }

        /// <summary>
        /// Blocks editing of rows that have no ZaoJia_Property_Xz behind them and of rows whose
        /// FileType is ".gc" by setting e.Cancel. Events with out-of-range row or column indexes
        /// are ignored.
        /// </summary>
        private void dgZb_CellEditEnded(object sender, CellEditEventArgs e)
        {
            C1FlexGrid grid = sender as C1FlexGrid;
            if (e.Row >= grid.Rows.Count || e.Row < 0)
                return;
            if (e.Column >= grid.Columns.Count || e.Column < 0)
                return;
            ZaoJia_Property_Xz editItem = grid.Rows[e.Row].DataItem as ZaoJia_Property_Xz;
            if (editItem == null)
            {
                e.Cancel = true;
                return;
            }
            if (editItem.FileType.ToLower() == ".gc")
            {
                e.Cancel = true;
            }
        }

        #endregion

        #region 方法 and 事件
        /// <summary>
        /// Row heights are sized only once the grid is laid out. CheckProjectInfo's result is
        /// ignored here, so missing fields only produce prompts and do not close the window.
        /// </summary>
        private void View_Loaded(object sender, RoutedEventArgs e)
        {
            _view.dgZb.AutoSizeRows(_view.dgZb.Rows, 5);
            CheckProjectInfo();
        }

        /// <summary>
        /// Fills the two project text boxes from the first entry of gGcList. BtnCreatZb later reads
        /// the text boxes back, so edits made there replace these values.
        /// </summary>
        private void LoadProjectInfo()
        {
            _view.txtxmbh.Text = _view.XmProject.gGcList[0].GetValue("001", "rem_xmdm");//项目编号
            _view.txtxmmc.Text = (_view.XmProject.gGcList[0]).GetValue("001", "rem_xmmc");//项目名称
        }


        /// <summary>
        /// Rebuilds the list from the view's project and skips Lb 1 entries. Lb 2 and Lb 3 entries
        /// are added in gGcList order, which keeps each header ahead of the children that follow
        /// it.
        /// </summary>
        private void LoadDwgcList()
        {
            DwgcList.Clear();
            foreach (ZaoJia_Property property in _view.XmProject.gGcList.Where((ZaoJia_Property h) => h.Lb != 1))
            {
                AddProjectItem(property, _view.XmProject);
            }
            RenumberItems();
        }

        /// <summary>
        /// Wraps one ZaoJia_Property in a new ZaoJia_Property_Xz with a fresh StrGcGuid and appends
        /// it to DwgcList. Lb 2 entries read code and name from the "007" keys. Every other Lb
        /// reads from the "013" keys and goes through a duplicate check first.
        /// </summary>
        private void AddProjectItem(ZaoJia_Property _zjProperty, XmProject_Data _xmProjectData)
        {
            ZaoJia_Property_Xz newItem = null;
            if (_zjProperty.Lb == 2)
            {

                newItem = new ZaoJia_Property_Xz();
                newItem.StrGcGuid = System.Guid.NewGuid().ToString();
                newItem.UnitProjectCode = _zjProperty.GetValue("007", "dwgc_dwgcdm");
                newItem.UnitProjectName = _zjProperty.GetValue("007", "dwgc_dwgcmc");//单位工程名称
                newItem.ProjectName = _zjProperty.GetValue("007", "dwgc_dwgcmc");
                // A Lb 2 row always records the view's project path, even when _xmProjectData is a
                // different project.
                newItem.FilePath = _view.XmProject.m_path;
                newItem.ZaoJiaProperty = _zjProperty;
                DwgcList.Add(newItem);
            }
            else
            {
                // A non-header row is rejected when a row with the same file path and the same
                // GcGuid is already listed. Selecting the same file twice therefore adds none of
                // its duplicate rows; a message box is shown for each one.
                if (DwgcList.Any((h) => h.FilePath == _xmProjectData.m_path && h.ZaoJiaProperty.GcGuid == _zjProperty.GcGuid))
                {
                    MessageBox.Show("项目%s还有相同文件" + _zjProperty.Mc + ",请在已经转存中修改相关节点的名称编号", "文件提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                newItem = new ZaoJia_Property_Xz();
                newItem.StrGcGuid = System.Guid.NewGuid().ToString();
                newItem.UnitProjectCode = _zjProperty.GetValue("013", "zty_DWGCBH");
                // An empty code gets a generated one. It is the count of Lb 3 rows already listed
                // plus one, zero-padded by PadCode. With two Lb 3 rows present the candidate is
                // "003". It is used only if no row already has that code; otherwise the code stays
                // empty and ValidateData later stops on it.
                if (string.IsNullOrEmpty(newItem.UnitProjectCode))
                {
                    if (DwgcList.All((h) => h.UnitProjectCode != PadCode((DwgcList.Where((x) => x.ZaoJiaProperty.Lb == 3).ToList().Count + 1).ToString())))
                    {
                        newItem.UnitProjectCode = PadCode((DwgcList.Where((h) => h.ZaoJiaProperty.Lb == 3).ToList().Count + 1).ToString());
                    }
                }
                newItem.UnitProjectName = _zjProperty.GetValue("013", "zty_DWGCMC");
                newItem.ProjectName = _zjProperty.GetValue("013", "zty_DWGCMC");
                newItem.FilePath = _xmProjectData.m_path;
                newItem.ZaoJiaProperty = _zjProperty;
                DwgcList.Add(newItem);
            }
        }

        /// <summary>
        /// Left-pads a numeric string to three characters: "1" becomes "001" and "12" becomes
        /// "012". Strings that are empty or three or more characters long are returned unchanged.
        /// </summary>
        private string PadCode(string _strBh)
        {
            string result = string.Empty;
            result = _strBh;
            if (_strBh.Length == 1)
            {
                result = "00" + _strBh;
            }
            if (_strBh.Length == 2)
            {
                result = "0" + _strBh;
            }
            if (_strBh.Length == 3)
            {
                result = _strBh;
            }
            return result;
        }

        /// <summary>
        /// Full export path: pre-checks, a save dialog, building the XML, collecting machine
        /// values, schema validation, and then a copy or compression to the target. Every return
        /// inside the try, and any exception, still reaches the finally block, which re-enables
        /// btnCreat and clears the wait cursor.
        /// </summary>
        public void BtnCreatZb()
        {
            try
            {
                #region 验证数据
                // Export needs at least one Lb 3 row. A list that holds only Lb 2 headers is
                // refused here, before any validation runs.
                if (DwgcList.All(h => h.ZaoJiaProperty.Lb != 3))
                {
                    MessageBox.Show("该项目无任何工程，无法生成文件", "文件提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                _view.btnCreat.IsEnabled = false;
                _view.Cursor = System.Windows.Input.Cursors.Wait;
                // ValidateData must run before ApplyProjectInfo, because it trims row codes and
                // names in place and ApplyProjectInfo then writes those values into the project
                // properties.
                if (!ValidateData())
                {
                    _view.btnCreat.IsEnabled = true;
                    _view.Cursor = null;
                    return;
                }
                if (!ApplyProjectInfo())
                {
                    _view.btnCreat.IsEnabled = true;
                    _view.Cursor = null;
                    return;
                }
              

                SaveFileDialog saveDialog = new SaveFileDialog();
                string targetFile = "";
                // The default name is the project name with the project file's extension removed,
                // plus a fixed suffix. For m_name "A.xm" and an m_path ending in ".xm" the name
                // becomes "A" plus that suffix.
                saveDialog.FileName = _view.XmProject.m_name.Replace(Path.GetExtension(_view.XmProject.m_path), "") + "_电子招投标文件";
                saveDialog.Filter = _region + "文件|*" + _fileExt + "|所有文件|*" + _fileExt;
                saveDialog.DefaultExt = _fileExt;
                saveDialog.FilterIndex = 1;
                saveDialog.RestoreDirectory = true;
                if (saveDialog.ShowDialog() == true && saveDialog.FileName != "")
                {
                    targetFile = saveDialog.FileName;
                }
                else
                {
                    return;
                }
                #endregion

                XmlDocument XmlFile = new XmlDocument();
                // CreateProjectXml adds the declaration and the projectInfo root. The
                // SelectSingleNode("/projectInfo") call below depends on that root being there.
                if (!CreateProjectXml(ref XmlFile))
                {
                    XmlFile = null;
                    return;
                }
                string macAddress = string.Empty;
                HardwareInfo hardwareInfo = new HardwareInfo();
                // The WMI lookup comes first; the DOS-based lookup is used only when it returns an
                // empty string.
                macAddress = hardwareInfo.GetMacAddressByWMI();
                if (macAddress == "")
                {
                    macAddress = hardwareInfo.GetMacAddressByDos();
                }
                string suoH = string.Empty;
                // The result of ReadSuoHaoFromDog goes through MoveAwayZeroText before it is used
                // in SoftNum and in the Suohao attribute.
                suoH = LockCheck.ReadSuoHaoFromDog(1901, 40);
                suoH = LockCheck.MoveAwayZeroText(suoH);
                ClsHFZhaoTouBiaoXML zbXml = new ClsHFZhaoTouBiaoXML(false, true);
                zbXml.m_strFileExt = _fileExt;
                #region 项目节点
                XmlElement projectNode = null;
                XmlElement softNode = null;
                XmlElement rootNode = null;
                rootNode = XmlFile.SelectSingleNode("/projectInfo") as XmlElement;
                // When no Lb 2 header exists, a single project node named after the text boxes
                // holds every row. Otherwise each header below creates its own node.
                if (DwgcList.All(h => h.ZaoJiaProperty.Lb == 3))
                {
                    projectNode = XmlFile.CreateElement("工程项目");
                    rootNode.AppendChild(projectNode);
                    projectNode.SetAttribute("gcmc", _view.txtxmmc.Text.Trim());
                    projectNode.SetAttribute("gcbh", _view.txtxmbh.Text.Trim());
                }
                #endregion
                #region 单位工程节点
                // Rows are processed in list order. projectNode is passed by ref to CreateZB, so
                // each Lb 3 row is written under the node most recently created for a preceding
                // header, or under the single node made above.
                foreach (var item in DwgcList)
                {
                    if (item.ZaoJiaProperty.Lb == 2)
                    {
                        #region 单位工程
                        projectNode = XmlFile.CreateElement("工程项目");
                        rootNode.AppendChild(projectNode);
                        projectNode.SetAttribute("gcbh", item.UnitProjectCode);
                        projectNode.SetAttribute("gcmc", item.UnitProjectName);
                        projectNode.SetAttribute("gclx", "单位工程");
                        #endregion
                    }
                    else
                    {
                        #region 单元工程文件
                        string fileExt = Path.GetExtension(item.FilePath);
                        #region 文件导出
                        zbXml.UnitProjectCode = item.UnitProjectCode;
                        zbXml.StrDWGCMC = item.UnitProjectName;

                        #endregion

                        // Project data that is not loaded is deserialized just for this export.
                        // Further down it is disposed again and set back to null unless IsDwgcOpen
                        // is true, which keeps only one closed file's data in memory at a time.
                        if (item.ZaoJiaProperty.dwgc_data == null)//文件关闭情况需要反序列化打开文件
                        {
                            if (!GcOpenSave.DeserializeDWGC(item.ZaoJiaProperty, false, false, true))
                            {
                                ExpMessageBox.Show(_view, "文件导出报告书文档失败！", "文件提示", MessageBoxButton.OK, MessageBoxImage.Information, true);
                                return;
                            }
                        }

                        // A failed CreateZB ends the export quietly; no temp file is written and
                        // no message is shown here.
                        if (!zbXml.CreateZB(ref XmlFile, ref projectNode, item.ZaoJiaProperty))
                        {
                            return;
                        }
                        if (!item.ZaoJiaProperty.IsDwgcOpen && item.ZaoJiaProperty.dwgc_data != null)
                        {
                            item.ZaoJiaProperty.dwgc_data.Dispose();
                            item.ZaoJiaProperty.dwgc_data = null;
                        }
                        #endregion
                    }
                }
                #endregion
                #region 软件信息
                softNode = XmlFile.CreateElement("projctXX");
                rootNode.AppendChild(softNode);
                string projectName = _view.txtxmmc.Text.Trim();
                string version = string.Empty;
                // Only the listed region keywords get a version text. Any other region leaves
                // version empty, and the SoftNum input then starts directly with the project name.
                if (_region == ".GCZB") { version = "v3.5.0"; }
                else if (_region == ".XMZB") { version = "v1.9.3"; }
                else if (_region == ".YSSWF") { version = "v1.5.4"; }
                else if (_region == ".QINGDANZB") { version = "v2.1.12"; }
                else if (_region == ".JJYSZB") { version = "v2.12.0"; }
                // SoftNum is GetSoftNum applied to the joined text of version, project name, MAC
                // address and the value read from LockCheck, in that order. Changing any of these
                // or their order changes the attribute.
                string ssssss = version + projectName + macAddress + suoH;
                ssssss = GcFuctionHelper.GetSoftNum(ssssss);
                softNode.SetAttribute("ItemName", "xxkj1");
                softNode.SetAttribute("SoftNum", ssssss);
                softNode.SetAttribute("WL_MAC", macAddress);
                softNode.SetAttribute("Suohao", suoH);
                // The computer name, disk ID and CPU ID attributes are written for every region
                // except .JJYSZB.
                if(_region!=".JJYSZB")
                {
                    softNode.SetAttribute("jsjName", hardwareInfo.GetLocalName());
                    softNode.SetAttribute("Harddisk", hardwareInfo.GetHardDiskID());
                    softNode.SetAttribute("CPUFlag", hardwareInfo.GetCpuID());
                }
                // The temp file name is a new GUID with the target's extension. This keeps
                // concurrent or repeated exports from colliding under the root's temp folder.
                GcFuctionHelper.ReleaseMemory(false);
                #endregion
                //输出
                string tempFile = DirHelper.RootDir + @"\temp\" + System.Guid.NewGuid().ToString() + Path.GetExtension(targetFile);
                XmlFile.Save(tempFile);
                // An empty XSD path stops the export after the warning. The temp file stays
                // written but is never copied to the target.
                string xsdFile = ClsHFZhaoTouBiaoXML.GetXsdFilePath(tempFile, tempFile);
                if (xsdFile == "")
                {
                    System.Windows.MessageBox.Show("请再次确认，只要这个文件所在的目录下面存在对应的XSD文件，就不用管这个提示了./n" + targetFile + "", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                string errorMessage = string.Empty;
                // JiaoYanXML checks the temp file against the XSD and fills errorMessage. On
                // failure the target file is not created.
                if (!HardwareInfo.JiaoYanXML(tempFile, xsdFile, ref errorMessage))
                {
                    System.Windows.MessageBox.Show(StringTable.StringLookup.GetString(13214) + errorMessage + "", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // Only .JJYSZB output is compressed. Every other region gets the validated XML
                // copied byte for byte, overwriting any existing target.
                if (_region == ".JJYSZB")
                {
                    // This folder is used only by the zip branch, which copies the XML into it
                    // under the name from GetGetZipFileName before zipping the folder. The ZLib
                    // branch creates it but does not use it.
                    string tempDir = DirHelper.RootDir + @"\temp\" + System.Guid.NewGuid().ToString();
                    if (!Directory.Exists(tempDir))
                    {
                        Directory.CreateDirectory(tempDir);
                    }

                    if (_useZLib)
                    {
                        Helper32 helper32 = new Helper32();
                        if (!helper32.ZLibCompressFile(tempFile, targetFile))
                        {
                            return;
                        }
                    }
                    else
                    {
                        string zipFile = DirHelper.RootDir + @"\temp\" + System.Guid.NewGuid().ToString() + ".zip ";
                        File.Copy(tempFile, tempDir + "\\" + GcFuctionHelper.GetGetZipFileName(), true);
                        XceedZipCompressClass ZipHelp = new XceedZipCompressClass();
                        ZipHelp.ZipZhaobiaoXML(tempDir, zipFile);
                        File.Copy(zipFile, targetFile, true);
                    }
                }
                else
                {
                    File.Copy(tempFile, targetFile, true);
                }
                System.Windows.MessageBox.Show("组合文件编制成功!", "文件提示", MessageBoxButton.OK, MessageBoxImage.Information);
                // Takes the folder part of the target path, up to the last backslash. It is opened
                // in Explorer through ShellExecute after the success message is closed.
                string targetDir = targetFile.Substring(0, targetFile.LastIndexOf(@"\"));
                RWIniHelper.ShellExecute(IntPtr.Zero, "Explore", targetDir, "", "", RWIniHelper.ShowCommands.SW_NORMAL);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(99186), "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                _view.btnCreat.IsEnabled = true;
                _view.Cursor = null;
            }
        }

        /// <summary>
        /// Checks run in stages and each stage stops at the first failure. The stages are:
        /// non-empty project name and number; non-empty codes and names; surrounding spaces, which
        /// some rows reject and others have trimmed in place; unique header names; and unique codes
        /// and names among Lb 3 rows plus a data check for each. Row numbers in messages are
        /// 1-based list positions.
        /// </summary>
        private bool ValidateData()
        {
            if (_view.txtxmmc.Text.Trim() == "")
            {
                System.Windows.MessageBox.Show("请输入项目名称", "文件提示", MessageBoxButton.OK, MessageBoxImage.Information);
                _view.txtxmmc.Focus();
                return false;
            }
            if (_view.txtxmbh.Text.Trim() == "")
            {
                System.Windows.MessageBox.Show("请输入项目编号", "文件提示", MessageBoxButton.OK, MessageBoxImage.Information);
                _view.txtxmbh.Focus();
                return false;
            }



            // Header and child rows get separate messages, but both need a code and a name that
            // are not empty after trimming.
            foreach (var item in DwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    if (item.UnitProjectCode.Trim() == "")
                    {
                        System.Windows.MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "行单位工程编号为空,请检查", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    if (item.UnitProjectName.Trim() == "")
                    {
                        System.Windows.MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "行单位工程名称为空,请检查", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }
                else
                {
                    if (item.UnitProjectCode.Trim() == "")
                    {
                        System.Windows.MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "行单元工程编号为空,请检查", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                    if (item.UnitProjectName.Trim() == "")
                    {
                        System.Windows.MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "行单元工程名称为空,请检查", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }

            }


            // Rows whose file extension matches _fileExt, ignoring case, are rejected when the
            // code or name has leading or trailing spaces. Every other row is trimmed silently.
            // For example, "  A1 " passes and becomes "A1" unless its file has the target
            // extension.
            foreach (var item in DwgcList)
            {
                string fileext = Path.GetExtension(item.FilePath);
                if (fileext != null && fileext.ToLower() == _fileExt.ToLower())
                {
                    if (item.ZaoJiaProperty.Lb == 2)
                    {
                        if (item.UnitProjectCode != item.UnitProjectCode.Trim())
                        {
                            System.Windows.MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "工程单位工程编号存在前缺空格现象,请检查", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                        if (item.UnitProjectName != item.UnitProjectName.Trim())
                        {
                            System.Windows.MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "工程单位工程名称存在前缺空格现象,请检查", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                    else
                    {
                        if (item.UnitProjectCode != item.UnitProjectCode.Trim())
                        {
                            System.Windows.MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "工程单元工程编号存在前缺空格现象,请检查", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                        if (item.UnitProjectName != item.UnitProjectName.Trim())
                        {
                            System.Windows.MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "工程单元工程名称存在前缺空格现象,请检查", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                }
                else
                {
                    item.UnitProjectCode = item.UnitProjectCode.Trim();
                    item.UnitProjectName = item.UnitProjectName.Trim();
                }

            }
            // Checks header names only. For each Lb 2 row, just the first other row with the same
            // name is examined, and an error is raised only if that row is also Lb 2.
            foreach (var item in DwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    ZaoJia_Property_Xz sameName = DwgcList.FirstOrDefault((h) => h.StrGcGuid != item.StrGcGuid && h.UnitProjectName == item.UnitProjectName);
                    if (sameName != null)
                    {
                        if (sameName.ZaoJiaProperty.Lb == 2)
                        {
                            System.Windows.MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "工程单位工程名称在第" + (DwgcList.IndexOf(sameName) + 1).ToString() + "存在重复名称,请检查", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                }
            }
            // Codes and names must be unique among Lb 3 rows, compared exactly as stored after the
            // trimming above. A Lb 3 row may share a name with a Lb 2 header.
            foreach (var item in DwgcList.Where((h) => h.ZaoJiaProperty.Lb == 3))
            {

                ZaoJia_Property_Xz duplicateCode = DwgcList.FirstOrDefault((h) => h.StrGcGuid != item.StrGcGuid && h.UnitProjectCode == item.UnitProjectCode && h.ZaoJiaProperty.Lb == 3);
                if (duplicateCode != null)
                {
                    System.Windows.MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "工程单元工程编号在第" + (DwgcList.IndexOf(duplicateCode) + 1).ToString() + "存在重复编号,请检查", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                ZaoJia_Property_Xz duplicateName = DwgcList.FirstOrDefault((h) => h.StrGcGuid != item.StrGcGuid && h.UnitProjectName == item.UnitProjectName && h.ZaoJiaProperty.Lb == 3);
                if (duplicateName != null)
                {
                    System.Windows.MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "工程单元工程名称在第" + (DwgcList.IndexOf(duplicateName) + 1).ToString() + "存在重复名称,请检查", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                //数据检查
                if (item.ZaoJiaProperty.dwgc_data == null)
                {
                    if (!GcOpenSave.DeserializeDWGC(item.ZaoJiaProperty, false, false, true))
                    {
                        ExpMessageBox.Show(_view, "文件导出报告书文档失败！", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning, true);
                        return false;
                    }
                }

                // Each lookup below searches for an entry with a given Xmlb. A missing entry shows
                // a warning, but validation keeps going and can still return true.
                CostItem3 tempZhys = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "E");

                if (tempZhys == null)
                {
                    System.Windows.MessageBox.Show("编码规则签章节点缺失", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                tempZhys = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "F");

                if (tempZhys == null)
                {
                    System.Windows.MessageBox.Show("加密类型和版本号所用日期节点缺失", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                tempZhys = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "G");

                if (tempZhys == null)
                {
                    System.Windows.MessageBox.Show("加密类型和版本号所用序列号节点缺失", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                tempZhys = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "H");

                if (tempZhys == null)
                {
                    System.Windows.MessageBox.Show("文件签章节点缺失", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                tempZhys = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "I");

                if (tempZhys == null)
                {
                    System.Windows.MessageBox.Show("文件风险节点缺失", "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                tempZhys = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == StringTable.StringLookup.GetString(21856));

                if (tempZhys == null)
                {
                    System.Windows.MessageBox.Show(StringTable.StringLookup.GetString(98604), "文件提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                if (!item.ZaoJiaProperty.IsDwgcOpen && item.ZaoJiaProperty.dwgc_data != null)
                {
                    item.ZaoJiaProperty.dwgc_data.Dispose();
                    item.ZaoJiaProperty.dwgc_data = null;
                }
            }
            // Runs once after all rows are checked, so the data loaded and disposed in the loop
            // above can be reclaimed.
            GcFuctionHelper.ReleaseMemory(false);
            return true;
        }

        /// <summary>
        /// Trims both text boxes in place before rejecting empty values, so the trimmed text is
        /// what CreateProjectXml and BtnCreatZb read later. It then copies project and row values
        /// back into the underlying properties.
        /// </summary>
        private bool ApplyProjectInfo()
        {
            _view.txtxmmc.Text = _view.txtxmmc.Text.Trim();
            if (_view.txtxmmc.Text == "")
            {
                System.Windows.MessageBox.Show("请输入项目名称", "文件提示", MessageBoxButton.OK, MessageBoxImage.Information);
                _view.txtxmmc.Focus();
                return false;
            }
            _view.txtxmbh.Text = _view.txtxmbh.Text.Trim();
            if (_view.txtxmbh.Text == "")
            {
                System.Windows.MessageBox.Show("请输入项目编号", "文件提示", MessageBoxButton.OK, MessageBoxImage.Information);
                _view.txtxmbh.Focus();
                return false;
            }
            _view.XmProject.gGcList[0].SetValue("001", "rem_xmmc", _view.txtxmmc.Text);
            _view.XmProject.gGcList[0].SetValue("001", "rem_xmdm", _view.txtxmbh.Text);
            // Rows with FileType ".gc" are skipped and keep their values. Every other row writes
            // its code and name back to the "007" keys if it is a header, or to the "013" keys
            // otherwise.
            foreach (var dwgcItem in DwgcList.Where((h) => h.FileType.ToLower() != ".gc"))
            {
                if (dwgcItem.ZaoJiaProperty.Lb == 2)
                {
                    dwgcItem.ZaoJiaProperty.SetValue("007", "dwgc_dwgcdm", dwgcItem.UnitProjectCode);
                    dwgcItem.ZaoJiaProperty.SetValue("007", "dwgc_dwgcmc", dwgcItem.UnitProjectName);
                }
                else
                {
                    dwgcItem.ZaoJiaProperty.SetValue("013", "zty_DWGCBH", dwgcItem.UnitProjectCode);
                    dwgcItem.ZaoJiaProperty.SetValue("013", "zty_dwgcmc", dwgcItem.UnitProjectName);
                }

            }
            return true;
        }

        /// <summary>
        /// Keys are field names and values are the group codes passed to GetValue on the active
        /// project's first entry. Only fields that read as empty are kept. If any remain,
        /// frmXmxxUpdate is shown with just those fields, and the check is repeated afterward.
        /// </summary>
        private bool CheckProjectInfo()
        {

            Dictionary<string, string> dicrem_info = new Dictionary<string, string>();


            dicrem_info.Add("zty_XZQDM", "021");
            dicrem_info.Add("zty_XZQMC", "021");
            dicrem_info.Add("dwgc_dwgqdm", "021");
            dicrem_info.Add("dwgc_gqmc", "021");
            dicrem_info.Add("zty_JZGMLB", "021");
            dicrem_info.Add("zty_JZGMMC", "021");
            dicrem_info.Add("rem_xmxlgcddm", "001");
            dicrem_info.Add("rem_XMXLGCDMC", "001");

            dicrem_info.Add("zty_GCJSGMRQ_ZH", "017");
            dicrem_info.Add("zty_GCJGYSRQ_ZH", "017");
            dicrem_info.Add(StringTable.StringLookup.GetString(81956), "017");




            // The filter reads GlobalZaoJia.gActiveXm, not _view.XmProject. The fields are
            // therefore checked on whichever project is active globally.
            dicrem_info = dicrem_info.Where(m => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(m.Value, m.Key))).ToDictionary(h => h.Key, h => h.Value);
            if (dicrem_info.Any())
            {
                BeldeDor.WPF.ZaoJia.Views.frmXmxxUpdate frmx = new BeldeDor.WPF.ZaoJia.Views.frmXmxxUpdate(GlobalZaoJia.gActiveXm, dicrem_info);
                frmx.Owner = _view;
                frmx.ShowDialog();
            }


            // After the dialog closes, fields that are still empty mean the user did not fill
            // them. The method then reports this and returns false.
            dicrem_info = dicrem_info.Where(m => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(m.Value, m.Key))).ToDictionary(h => h.Key, h => h.Value);


            if (dicrem_info.Any())
            {
                string mes1 = "项目信息标红项有未填写，请填写！";

                System.Windows.MessageBox.Show(mes1, "文件提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// 获取项目的所有信息 并且组织成为xml文件
        /// </summary>
        /// <returns></returns>
        private bool CreateProjectXml(ref XmlDocument doc)
        {
            try
            {
                XmlElement root;
                //创建一个<?xml version="1.0" encoding="gb2312"?>开头的XML声明部分
                XmlDeclaration xmldecl;
                xmldecl = doc.CreateXmlDeclaration("1.0", "gb2312", null);
                doc.AppendChild(xmldecl);

                #region 工程项目节点
                root = doc.CreateElement("projectInfo");//设置文档的“根节点” 工程项目节点
                doc.AppendChild(root);
                //工程项目节点属性
                #region xmxx
                string xmlxid = _view.XmProject.gGcList[0].GetValue("001", "rem_xmxlgcddm");
                root.SetAttribute("projectNumber", _view.txtxmbh.Text.Trim());
                root.SetAttribute("projectName", _view.txtxmmc.Text.Trim());
                root.SetAttribute(StringTable.StringLookup.GetString(65476), "单位工程");
                root.SetAttribute("xmlb", xmlxid);
                root.SetAttribute("xmlbmc", _view.XmProject.gGcList[0].GetValue("001", "rem_XMXLGCDMC"));
                root.SetAttribute(StringTable.StringLookup.GetString(27124), StringTable.StringLookup.GetString(14646));
                DateTime Stoptime = DateTime.Now;
                root.SetAttribute(StringTable.StringLookup.GetString(81798), _view.XmProject.gGcList[0].GetValue("021", "zty_JZGMLB"));
                root.SetAttribute(StringTable.StringLookup.GetString(81836), _view.XmProject.gGcList[0].GetValue("021", StringTable.StringLookup.GetString(81472)));
                root.SetAttribute(StringTable.StringLookup.GetString(81850), Stoptime.ToString("yyyy-MM-dd HH:mm:ss"));
                root.SetAttribute(StringTable.StringLookup.GetString(81862), _view.XmProject.gGcList[0].GetValue("021", "zty_JZGMMC"));
                root.SetAttribute(StringTable.StringLookup.GetString(81872), _view.XmProject.gGcList[0].GetValue("021", StringTable.StringLookup.GetString(81520)));
                root.SetAttribute(StringTable.StringLookup.GetString(81886), Stoptime.ToString("yyyy-MM-dd HH:mm:ss"));
                root.SetAttribute(StringTable.StringLookup.GetString(81898), _view.XmProject.gGcList[0].GetValue("021", StringTable.StringLookup.GetString(81568)));
                root.SetAttribute(StringTable.StringLookup.GetString(81908), _view.XmProject.gGcList[0].GetValue("021", StringTable.StringLookup.GetString(81588)));
                root.SetAttribute(StringTable.StringLookup.GetString(81922), Stoptime.ToString("yyyy-MM-dd HH:mm:ss"));
                root.SetAttribute(StringTable.StringLookup.GetString(81934), _view.XmProject.gGcList[0].GetValue("017", "zty_GCJSGMRQ_ZH"));
                root.SetAttribute(StringTable.StringLookup.GetString(64334), _view.XmProject.gGcList[0].Zzj.ToString());
                root.SetAttribute(StringTable.StringLookup.GetString(81942), _view.XmProject.gGcList[0].GetValue("017", "zty_GCJGYSRQ_ZH"));
                root.SetAttribute(StringTable.StringLookup.GetString(81968), _view.XmProject.gGcList[0].GetValue("017", StringTable.StringLookup.GetString(81956)));
                root.SetAttribute("isPhysicalSeal", "2");
                #endregion
                #endregion
                return true;
            }

            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(ex.Message, "错误提示", MessageBoxButton.OK, MessageBoxImage.Stop);
                return false;
            }
        }


        /// <summary>
        /// Header rows get an empty SerialNo; all other rows are numbered from 1 in list order
        /// across groups. For example, [P1, c1, c2, P2, d1] becomes "", 1, 2, "", 3. The method
        /// must run after every add, delete or move.
        /// </summary>
        private void RenumberItems()
        {
            int serialNo = 1;
            foreach (ZaoJia_Property_Xz dwgcItem in DwgcList)
            {
                if (dwgcItem.ZaoJiaProperty.Lb == 2)
                {
                    dwgcItem.SerialNo = "";
                }
                else
                {
                    dwgcItem.SerialNo = (serialNo++).ToString();
                }
            }
        }

        /// <summary>
        /// Cancelling the dialog leaves FileName empty, which ends the method. A project already
        /// open in GlobalZaoJia.LstXm with the same path is reused instead of being deserialized
        /// again.
        /// </summary>
        public void SelFile()
        {
            OpenFileDialog openDialog = new OpenFileDialog();
            openDialog.FileName = "";
            openDialog.Filter = "所有文件|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "|市政.XMZB|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + "";
            openDialog.FilterIndex = 2;
            openDialog.Multiselect = false;
            openDialog.RestoreDirectory = true;
            openDialog.ShowDialog();
            if (openDialog.FileName == "")
                return;
            _lastDirectory = Path.GetDirectoryName(openDialog.FileName);
            string fileName = string.Empty;
            string tempPath = string.Empty;
            string fileExt = Path.GetExtension(openDialog.FileName);
            XmProject_Data projectData = null;
            ZaoJia_Property property = null;
            XmProject_Data openedProject = GlobalZaoJia.LstXm.FirstOrDefault((h) => h.m_path == openDialog.FileName);

            if (openedProject != null)
                projectData = openedProject;
            else
            {
                if (!GcOpenSave.DeserializeXmProject(openDialog.FileName, ref projectData, false, true, false))
                {
                    System.Windows.MessageBox.Show("文件打开失败", "文件提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }
            // Only Lb 3 entries of the chosen project are added, and they go to the end of the
            // list. Where headers exist, they are therefore written under the last header in the
            // list.
            foreach (ZaoJia_Property gcProperty in projectData.gGcList.Where((h) => h.Lb == 3))
            {
                AddProjectItem(gcProperty, projectData);
            }
            RenumberItems();
            _view.dgZb.AutoSizeRows(_view.dgZb.Rows, 5);
        }
        /// <summary>
        /// 添加文件
        /// </summary>
        /// <param name="_strDWGCBH"></param>
        /// <param name="_strDWGCMC"></param>
        /// <param name="_strZyMark"></param>
        /// <param name="_strFilePath"></param>
        /// <param name="_strFileTempPath"></param>
        /// <param name="lb"></param>
        /// <returns></returns>
        private ZaoJia_Property_Xz CreateItem(string _strDWGCBH, string _strDWGCMC, string _strZyMark, string _strFilePath, string _strFileTempPath, int lb)
        {
            ZaoJia_Property_Xz ZjPropertyXz = new ZaoJia_Property_Xz();
            ZjPropertyXz.StrGcGuid = System.Guid.NewGuid().ToString();
            ZjPropertyXz.UnitProjectCode = _strDWGCBH;
            if (ZjPropertyXz.UnitProjectCode == "")
            {
                if (DwgcList.All((h) => h.UnitProjectCode != PadCode(ZjPropertyXz.SerialNo)))
                {
                    ZjPropertyXz.UnitProjectCode = PadCode(ZjPropertyXz.SerialNo);
                }
            }
            ZjPropertyXz.UnitProjectName = _strDWGCMC;//单位工程名称
            ZjPropertyXz.ProjectName = _strDWGCMC;
            ZjPropertyXz.FilePath = _strFilePath;
            ZjPropertyXz.FileTempPath = _strFileTempPath;
            ZjPropertyXz.FileType = ".gc";
            ZjPropertyXz.Specialty = "";
            if (lb == 3)
            {
                ZjPropertyXz.ZyMark = _strZyMark;
                string ssname = GcDataInitial.GetZYLBById((_strZyMark).StringToInt());
                ZjPropertyXz.Specialty = ssname;

            }

            ZaoJia_Property zp = new ZaoJia_Property();
            zp.Lb = lb;
            ZjPropertyXz.ZaoJiaProperty = zp;
            return ZjPropertyXz;
        }
        #region DelDwgc

        /// <summary>
        /// Dels the dwgc.
        /// </summary>
        public void DelDwgc()
        {
            if (_view.dgZb.Selection.Row < 0)
                return;

            if (MessageBox.Show("确定要删除选中的信息吗？", "文件提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
            {
                return;
            }
            List<ZaoJia_Property_Xz> lstDels = _view.dgZb.SelectedItems.Cast<ZaoJia_Property_Xz>().Select(n => n).ToList();
            foreach (ZaoJia_Property_Xz fileName in lstDels)
            {
                DwgcList.Remove(fileName);
            }
            RenumberItems();
            //强制刷新dg_zb界面
            int row = _view.dgZb.Selection.Row;
            int column = _view.dgZb.Selection.Column;
            DwgcList = DwgcList.ToObservableCollection();//必须增加这个操作，否则编号的C1表格刷新不了
            _view.dgZb.Select(row, column);
            
            _view.dgZb.AutoSizeRows(_view.dgZb.Rows, 5);
        }
        #endregion
        #region 工程上下移动
        /// <summary>
        /// Moves the up.
        /// </summary>
        public void MoveUp()
        {

            if (_view.dgZb.Selection.Row < 0)
                return;
            int access = _view.dgZb.Selection.Row;
            if (access == 0)
                return;
            ZaoJia_Property_Xz selGc = _view.dgZb.Rows[access].DataItem as ZaoJia_Property_Xz;

            // A header moves together with all its children as one block, handled by
            // CollectWithChildren and MoveItems.
            if (selGc.ZaoJiaProperty.Lb == 2)
            {
                List<ZaoJia_Property_Xz> listGcljss = new List<ZaoJia_Property_Xz>();
                CollectWithChildren(selGc, listGcljss);
                MoveItems(true, listGcljss, selGc, DwgcList);
                _view.dgZb.Select(DwgcList.IndexOf(selGc), _view.dgZb.Selection.Column);

            }
            else if (selGc.ZaoJiaProperty.Lb == 3)
            {

                // A child row swaps places with the row above it. Insert followed by
                // RemoveAt(selacce + 1) removes the old copy. For example, [P1, c1, P2, d1] with
                // d1 selected becomes [P1, c1, d1, P2], which moves d1 into P1's group.
                int selacce = access;
                DwgcList.Insert(selacce - 1, selGc);
                DwgcList.RemoveAt(selacce + 1);
                _view.dgZb.Select(selacce - 1, _view.dgZb.Selection.Column);
            }
            RenumberItems();
           
            //强制刷新dg_zb界面
            int row = _view.dgZb.Selection.Row;
            int column = _view.dgZb.Selection.Column;
            DwgcList = DwgcList.ToObservableCollection();//必须增加这个操作，否则编号的C1表格刷新不了
            _view.dgZb.Select(row, column);
            _view.dgZb.AutoSizeRows(_view.dgZb.Rows, 5);
        }

        /// <summary>
        /// Adds the selected row and then each following row with a strictly higher Lb, stopping at
        /// the first row whose Lb is equal or lower. For a header this collects the header and its
        /// children.
        /// </summary>
        private void CollectWithChildren(ZaoJia_Property_Xz selGc, List<ZaoJia_Property_Xz> listGcljss)
        {
            //对这个工程项目集合一个一个的判断，只要判断到集合中的工程的类别和选中的工程类别相同的，就终止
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

        /// <summary>
        /// b true moves the block up, false moves it down. The method returns true in every case,
        /// including when nothing moves.
        /// </summary>
        private bool MoveItems(bool b, List<ZaoJia_Property_Xz> listMoveGc, ZaoJia_Property_Xz _selectGc, ObservableCollection<ZaoJia_Property_Xz> listGc)
        {
            int insertNum = -1;
            int starctNum = -1;
            if (b)
            {
                starctNum = listGc.IndexOf(_selectGc);
                if (starctNum <= 0)
                    return true;
                // Moving up inserts the block before the previous row, or before that row's parent
                // when the previous row is a child. For example, [P1, c1, c2, P2, d1] moving P2
                // gives insertNum 0 and the result [P2, d1, P1, c1, c2]. A preceding child with no
                // parent stops the move.
                starctNum = starctNum - 1;
                if (listGc[starctNum].ZaoJiaProperty.Lb == 3)
                {
                    if (FindParent(listGc[starctNum]) == null)
                    {
                        return true;
                    }
                    starctNum = listGc.IndexOf(FindParent(listGc[starctNum]));
                }
                insertNum = starctNum;
                // The insert point is before the block, so removing the block first leaves
                // insertNum valid.
                listMoveGc.ForEach((p) => listGc.Remove(p));
            }
            else
            {
                starctNum = listGc.IndexOf(_selectGc);
                // endNum is the first row after the block. If that row is a header, endNum moves
                // on to its last child, so the block lands after the whole next group. For
                // example, [P1, c1, P2, d1, d2] moving P1 becomes [P2, d1, d2, P1, c1].
                int endNum = starctNum + listMoveGc.Count;
                if (endNum >= listGc.Count)
                    return true;
                if (listGc[endNum].ZaoJiaProperty.Lb == 2)
                {
                    endNum = endNum + CountChildren(listGc[endNum]);
                }
                ZaoJia_Property_Xz tempMoveitem = listGc[endNum];
                listMoveGc.ForEach((p) => listGc.Remove(p));
                // The position is looked up again after removal because the indexes have shifted
                // by the block's length.
                insertNum = listGc.IndexOf(tempMoveitem) + 1;
            }
            listMoveGc.ForEach((p) => listGc.Insert(insertNum++, p));

            return true;
        }

        /// <summary>
        /// Finds the nearest preceding item of a higher level.
        /// </summary>
        /// <param name="_selGc">The _sel gc.</param>
        /// <returns></returns>
        private ZaoJia_Property_Xz FindParent(ZaoJia_Property_Xz _selGc)
        {
            ZaoJia_Property_Xz zjx = null;
            for (int i = DwgcList.IndexOf(_selGc) - 1; i >= 0; i--)
            {
                if (DwgcList[i].ZaoJiaProperty.Lb < _selGc.ZaoJiaProperty.Lb)
                {
                    zjx = DwgcList[i];
                    break;
                }
            }
            return zjx;
        }

        /// <summary>
        /// Counts the children.
        /// </summary>
        /// <param name="selGc">The sel gc.</param>
        /// <returns></returns>
        public int CountChildren(ZaoJia_Property_Xz selGc)
        {
            int num = 0;
            for (int i = DwgcList.IndexOf(selGc) + 1; i < DwgcList.Count; i++)
            {
                if (DwgcList[i].ZaoJiaProperty.Lb <= selGc.ZaoJiaProperty.Lb)
                {
                    break;
                }
                num++;
            }
            return num;
        }

        /// <summary>
        /// Moves the down.
        /// </summary>
        public void MoveDown()
        {
            if (_view.dgZb.Rows.Count - 1 == _view.dgZb.Selection.Row)
                return;
            if (_view.dgZb.Selection.Row < 0)
                return;
            int num = _view.dgZb.Selection.Row;
            ZaoJia_Property_Xz selGc = _view.dgZb.Rows[num].DataItem as ZaoJia_Property_Xz;
            //移动文件
            if (selGc.ZaoJiaProperty.Lb == 2)
            {
                List<ZaoJia_Property_Xz> listGcljss = new List<ZaoJia_Property_Xz>();
                CollectWithChildren(selGc, listGcljss);
                //移动操作
                
                MoveItems(false, listGcljss, selGc, DwgcList);
                _view.dgZb.Select(DwgcList.IndexOf(selGc), _view.dgZb.Selection.Column);

            }
            else if (selGc.ZaoJiaProperty.Lb == 3)
            {
                // A child row swaps with the row below it. Inserting at num + 2 and then removing
                // at num moves it one place down. For example, [A, B, C] with B selected becomes
                // [A, C, B]. If the next row is a header, the child moves into that header's
                // group.
                DwgcList.Insert(num + 2, selGc);
                DwgcList.RemoveAt(num);
                _view.dgZb.Select(num + 1, _view.dgZb.Selection.Column);
            }
            // Like the other edits, this renumbers and then assigns a copied collection so the
            // grid shows the new SerialNo values. The selection is recorded first and restored
            // afterward.
            RenumberItems();
            //强制刷新dg_zb界面
            int row = _view.dgZb.Selection.Row;
            int column = _view.dgZb.Selection.Column;
            DwgcList = DwgcList.ToObservableCollection();//必须增加这个操作，否则编号的C1表格刷新不了
            _view.dgZb.Select(row, column);
            _view.dgZb.AutoSizeRows(_view.dgZb.Rows, 5);
        }

        #endregion
        #endregion


    }
}
