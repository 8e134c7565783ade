/*
 * Drives a window that gathers a bid project's group rows and unit rows into one grid, lets the
 * user edit, reorder and delete them, and exports them as one XML file. The constructor binds to
 * the view's grid and buttons, loads rows from View.XmProject and numbers them. SelFile appends
 * unit rows from other project files. After each change to the list, SetInitNumber renumbers the
 * rows and DwgcList is reassigned so the grid rebinds. BtnCreatZb runs CheckInput, then
 * ApplyInput, then builds an XmlDocument, validates it in a temporary file and copies it to the
 * chosen path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using Microsoft.Win32;
using ZaoJia_Property_Xz = BeldeDor.WPF.ZaoJia.Views.Xmxx.ZaoJia_Property_Xz;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using System.Xml;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmShengChengBBZhBWJWSh2023ViewModel : ModelBase
    {
        /// <summary>
        /// Backing field for DwgcList. Rows are kept in display order: an Lb 2 row is followed by
        /// the rows under it, up to the next row whose Lb is 2 or lower (see ReturnGclb and
        /// GetParentGc).
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> _dwgcList;

        /// <summary>
        /// The window this view model drives. Every handler reads controls and the loaded project
        /// (XmProject) through it, so it must be assigned before any other work in the constructor.
        /// </summary>
        private frmShengChengBBZhBWJWSh2023 View;
        /// <summary>
        /// 文件夹路径
        /// </summary>
        private string strFileFolderPath = string.Empty;

        /// <summary>
        /// Output extension picked by InitWJLX from the region's filter. It feeds the save dialog
        /// filter, the extension test in CheckInput and the writer's m_strFileExt, and it stays
        /// empty when no filter matches the region.
        /// </summary>
        string str文件类型 = string.Empty;
        /// <summary>
        /// Region key from the caller. It selects the filter entry and appears in the application
        /// name and in the save dialog's filter label.
        /// </summary>
        string strDiQu = string.Empty;
        /// <summary>
        /// Region filter table loaded in the constructor; InitWJLX is its only reader.
        /// </summary>
        List<ZtbFilter> ZtbFilters = null;
        /// <summary>
        /// Order matters here: ZtbFilters must be loaded before InitWJLX, and DwgcList must exist
        /// before InitXmjbxx clears and fills it. Row sizing and the declarant check are put on
        /// Loaded so they run once the window is shown.
        /// </summary>
        public frmShengChengBBZhBWJWSh2023ViewModel(frmShengChengBBZhBWJWSh2023 _frmsczbwj, string _strDiQu)
        {
            View = _frmsczbwj;

            this.strDiQu = _strDiQu;

            View
                .Loaded += (sender, e) =>
                {
                    this.View
                        .dgZb.AutoSizeRows(this.View.dgZb.Rows, 5);
                    // Opens the declarant update dialog when any SBJBXX field is empty. This runs
                    // after the window appears, so View can own the dialog.
                    this.CheckDeclarantInfo();
                };
            // Locks edits on rows built from .gc items; see dgGlqd_CellEditEnding.
            this.View.dgZb.CellEditEnding += dgGlqd_CellEditEnding;
            this.View.btnselgc.Click += (s, e) => SelFile();
            this.View.menuselfile.Click += (s, e) => SelFile();
            this.View.menudelete.Click += (s, e) => DelDwgc();
            this.View.btnMoveUp.Click += (s, e) => MoveUp();
            this.View.menumoveup.Click += (s, e) => MoveUp();
            this.View.btnMoveDown.Click += (s, e) => MoveDown();
            this.View.menumovedown.Click += (s, e) => MoveDown();
            this.View.btnCreat.Click += (s, e) => BtnCreatZb();
            // Row-range selection lets several rows be selected, and DelDwgc removes all of them.
            // MoveUp and MoveDown act only on Selection.Row.
            this.View.dgZb.SetFgDefault(SelectionMode.RowRange);
            this.View.dgZb.CellFactory = new ZtbToolTipCellFactory();

            this.View.ApplicationName = "湖南" + this.strDiQu + "工程量清单软件V2018";
            DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            ZtbFilters = GcFuctionHelper.GetZtbFilters();
            this.InitWJLX();
            this.ShowXmde();
            this.InitXmjbxx();
        }

        /// <summary>
        /// 初始突文件类型， 文件类型和 招标文件列表的文件类型的保存要一样
        /// </summary>
        private void InitWJLX()
        {
            // Takes the first filter whose Keyword equals the region. With no match, str文件类型 keeps
            // its empty initial value.
            var ztbFilter = ZtbFilters.FirstOrDefault(h => h.Keyword == this.strDiQu);
            if (ztbFilter != null)
            {
                str文件类型 = ztbFilter.ZbFilter;
            }

        }
        /// <summary>
        /// 初始化 单位工程 表的数据
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get { return _dwgcList; }
            // Notifies only when a different collection instance is assigned. The load, move and
            // delete paths rely on this reassignment to make the grid rebind.
            set
            {
                if (_dwgcList != value)
                {
                    this._dwgcList = value;
                    OnPropertyChanged("DwgcList");
                }
            }
        }
        /// <summary>
        /// Cancels edits on rows whose data item is not a ZaoJia_Property_Xz, and on rows whose
        /// FileType is ".gc". CreateDwgcItem gives that type to the rows it builds. All other rows
        /// stay editable.
        /// </summary>
        private void dgGlqd_CellEditEnding(object sender, CellEditEventArgs e)
        {
            C1FlexGrid fg = sender as C1FlexGrid;
            // Out-of-range rows are excluded, so edits there never reach the type
            // check.
            if (e.Row >= fg.Rows.Count || e.Row < 0)
            {
                return;
            }

            if (e.Column >= fg.Columns.Count || e.Column < 0)
            {
                return;
            }

            ZaoJia_Property_Xz xz = fg.Rows[e.Row].DataItem as ZaoJia_Property_Xz;
            if (xz == null)
            {
                e.Cancel = true;
                return;
            }

            // FileType is lower-cased before the test, so ".GC" rows are locked too.
            if (xz.FileType.ToLower() == ".gc")
            {
                e.Cancel = true;
            }
        }
        /// <summary>
        /// 标段 项目信息
        /// </summary>
        private void ShowXmde()
        {
            // Reads from the first project entry, so gGcList must have at least one element when
            // the window opens. The user may edit both boxes, and ApplyInput writes them back.
            View.txtxmbh.Text = View.XmProject.gGcList[0].GetValue("XMJBXX", "XMDM");
            View.txtxmmc.Text = View.XmProject.gGcList[0].GetValue("XMJBXX", "XMMC");
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void InitXmjbxx()
        {
            // Clears first so only the current project's rows remain. Lb 1 entries are skipped,
            // which leaves Lb 2 group rows and Lb 3 unit rows in project order.
            DwgcList.Clear();
            foreach (ZaoJia_Property item in View
                         .XmProject.gGcList
                         .Where(h => h.Lb != 1)
                         .ToList())
            {
                // GetDwgc receives both kinds of entry here and shows one message for each
                // duplicate it skips.
                GetDwgc(item, View.XmProject);
            }

            //序号信息

            SetInitNumber();
        }
        /// <summary>
        /// 返回单项工程 信息
        /// </summary>
        /// <param name="item"></param>
        private void GetDwgc(ZaoJia_Property item, XmProject_Data xmProjectData)
        {
            // Builds one grid row per entry. Lb 2 entries are added without a duplicate check and
            // take their code and name from BDXX. Other entries take them from GCZT, unless a row
            // with the same file path and GcGuid is already listed. Each row gets a fresh
            // StrGcGuid, which CheckInput uses to tell rows apart.
            if (item.Lb == 2)
            {
                var _newXz = new ZaoJia_Property_Xz();
                _newXz.StrGcGuid = System.Guid.NewGuid().ToString();
                _newXz.UnitProjectCode = item.GetValue("BDXX", "DWGCDM");
                _newXz.UnitProjectName = item.GetValue("BDXX", "DWGCMC");
                _newXz.ProjectName = item.GetValue("BDXX", "DWGCMC");
                _newXz.FilePath = xmProjectData.m_path;
                _newXz.ZaoJiaProperty = item;
                this.DwgcList.Add(_newXz);
            }
            else
            {

                // Path and GcGuid are compared together. The same unit loaded twice from one file
                // is refused, while units from different files are all kept.
                var currentItem = DwgcList.Any(h => h.FilePath == xmProjectData.m_path && h.ZaoJiaProperty.GcGuid == item.GcGuid);
                if (currentItem)
                {
                    MessageBox.Show("第" + item.Mc + "行是重复行已被忽略。 请清理完后再操作！", "信息", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else
                {
                    //不存在，则添加
                    var _newXz = new ZaoJia_Property_Xz();
                    _newXz.StrGcGuid = System.Guid.NewGuid().ToString();
                    _newXz.UnitProjectCode = item.GetValue("GCZT", "DWGCDM");
                    // When GCZT has no code, one is proposed from the count of Lb 3 rows already
                    // listed plus one, padded by PadNumber. With two unit rows listed this gives
                    // "003". If a listed row already has that code, the code stays as read.
                    if (string.IsNullOrEmpty(_newXz.UnitProjectCode))
                    {
                        if (DwgcList.All(h => h.UnitProjectCode != PadNumber((this.DwgcList.Where(x => x.ZaoJiaProperty.Lb == 3).ToList().Count + 1).ToString()))){
                            _newXz.UnitProjectCode =PadNumber( (this.DwgcList.Where(h => h.ZaoJiaProperty.Lb == 3).ToList().Count + 1).ToString());
                        }
                        
                    }

                    _newXz.UnitProjectName = item.GetValue("GCZT", "GCMC");
                    _newXz.ProjectName = item.GetValue("GCZT", "GCMC");
                    _newXz.FilePath = xmProjectData.m_path;
                    _newXz.ZaoJiaProperty = item;
                    this.DwgcList.Add(_newXz);
                }

            }

        }

        /// <summary>
        /// Left-pads a number string to three characters: "7" becomes "007" and "12" becomes "012".
        /// Each test reads the untouched input length, so the branches do not stack. Strings of
        /// three or more characters come back unchanged.
        /// </summary>
        private string PadNumber(string _strnum)
        {
            string strBdh = string.Empty;
            strBdh = _strnum;
            if (_strnum.Length == 1)
            {
                strBdh = "00" + _strnum;
            }

            if (_strnum.Length == 2)
            {
                strBdh = "0" + _strnum;
            }

            if (_strnum.Length == 3)
            {
                strBdh = _strnum;
            }

            return strBdh;
        }
        /// <summary>
        /// 生成组标书
        /// </summary>
        public void BtnCreatZb()
        {
            // Export steps, in order: require at least one Lb 3 row, lock the button, validate
            // (CheckInput), write edits back (ApplyInput), ask for a target path, and build the
            // root node. Then the description, verification and declarant nodes are added,
            // followed by one node per row. The result is saved to a temporary file, checked
            // against its schema, and copied to the target only if it passes. The finally block
            // restores the button and cursor on every exit, including cancel and early failure.
            try
            {

                // All is also true for an empty list, so an empty grid stops here with the same
                // message.
                if (DwgcList.All(h => h.ZaoJiaProperty.Lb != 3))
                {
                    MessageBox.Show("请选择准备生成的电子文件！", "信息", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // Stays disabled until the finally block restores it.
                View.btnCreat.IsEnabled = false;
                View.Cursor = System.Windows.Input.Cursors.Wait;

                //检验
                if (this.CheckInput() == false)
                {
                    View.btnCreat.IsEnabled = true;
                    View.Cursor = null;
                    return;
                }

                if (this.ApplyInput() == false)
                {
                    View.btnCreat.IsEnabled = true;
                    View.Cursor = null;
                    return;
                }


                SaveFileDialog dlg = new SaveFileDialog();
                string result = "";
                // The default name is the project name with the project file's extension text
                // removed, plus a suffix. With m_name "A.ext" and m_path ending in ".ext" it
                // becomes "A_电子文件组". Replace removes every occurrence of that text, not only the
                // one at the end.
                dlg.FileName =
                    this.View.XmProject.m_name.Replace(Path.GetExtension(this.View.XmProject.m_path), "") + "_电子文件组";
                dlg.Filter = this.strDiQu + "(*" + this.str文件类型 + ")|*" + this.str文件类型;
                dlg.DefaultExt = this.str文件类型;
                dlg.FilterIndex = 1;
                dlg.RestoreDirectory = true;
                // A cancelled dialog returns here, and the finally block still re-enables the
                // button.
                if (dlg.ShowDialog() == true && dlg.FileName != "")
                {
                    result = dlg.FileName;
                }
                else
                {
                    return;
                }

                XmlDocument xmlDoc = new XmlDocument();
                // CreateProjectNode writes the declaration and the UnitProject root. The
                // SelectSingleNode("UnitProject") call below depends on that root name.
                if (!this.CreateProjectNode(ref xmlDoc))
                {
                    xmlDoc = null;
                    return;
                }

                ClsBBZhaoTouBiaoXML clsZhaoTouBiaoXML = new ClsBBZhaoTouBiaoXML(false, true);

                clsZhaoTouBiaoXML.m_strFileExt = this.str文件类型;
                // Parent element for unit nodes. Each SDWGC row replaces it, so every unit is
                // written with the group element before it in the list. Units that come before any
                // group pass null.
                XmlElement xGcxx = null;
                //给文件添加节点
                XmlNode xmlCurrent = xmlDoc.SelectSingleNode("UnitProject");
                    clsZhaoTouBiaoXML.ShuoMingXX(xmlDoc, xmlCurrent, DwgcList);
                    // The project name comes from the text box, which ApplyInput has already
                    // trimmed. The other two values come from section "1" of the first entry.
                    clsZhaoTouBiaoXML.WriteVerificationXml(xmlDoc, xmlCurrent, View.txtxmmc.Text.Trim(), View.XmProject.gGcList[0].GetValue("1", "FBFX_XMJL"), View.XmProject.gGcList[0].GetValue("1", "FBFX_XMSX"));
                    XmlElement xSbjbxx = xmlDoc.CreateElement("SBJBXX");
                        // Taken once, so CJSJ and XGSJ get the same timestamp.
                        DateTime now = System.DateTime.Now;
                    // Declarant values come from the first project entry. They are the same ten
                    // fields that CheckDeclarantInfo asks for.
                    xSbjbxx.SetAttribute("SBDW", View.XmProject.gGcList[0].GetValue("SBJBXX", "SBDW"));
                    xSbjbxx.SetAttribute("SBFZR", View.XmProject.gGcList[0].GetValue("SBJBXX", "SBFZR"));
                    xSbjbxx.SetAttribute("QYDLBM", View.XmProject.gGcList[0].GetValue("SBJBXX", "QYDLBM"));
                    xSbjbxx.SetAttribute("ZJHM", View.XmProject.gGcList[0].GetValue("SBJBXX", "ZJHM"));
                    xSbjbxx.SetAttribute("SBRMC", View.XmProject.gGcList[0].GetValue("SBJBXX", "SBRMC"));
                    xSbjbxx.SetAttribute("SBRDJZSBM", View.XmProject.gGcList[0].GetValue("SBJBXX", "SBRDJZSBM"));
                    xSbjbxx.SetAttribute("SBRDJZSMC", View.XmProject.gGcList[0].GetValue("SBJBXX", "SBRDJZSMC"));
                    xSbjbxx.SetAttribute("SBRJBXXBM", View.XmProject.gGcList[0].GetValue("SBJBXX", "SBRJBXXBM"));
                    xSbjbxx.SetAttribute("SBRJBXX", View.XmProject.gGcList[0].GetValue("SBJBXX", "SBRJBXX"));
                    xSbjbxx.SetAttribute("SBLXDH", View.XmProject.gGcList[0].GetValue("SBJBXX", "SBLXDH"));
                    xSbjbxx.SetAttribute("CJSJ", now.ToString("yyyy-MM-dd HH:mm:ss"));
                    xSbjbxx.SetAttribute("XGSJ", now.ToString("yyyy-MM-dd HH:mm:ss"));
                    xmlCurrent.AppendChild(xSbjbxx);
                    //循坏保存单项工程
                    foreach (var item in DwgcList)
                    {
                        // A group row adds only an SDWGC element with its code and name; it
                        // carries no unit data.
                        if (item.ZaoJiaProperty.Lb == 2)//单项工程文件夹
                        {
                            xGcxx = xmlDoc.CreateElement("SDWGC");
                            xGcxx.SetAttribute("DWGCBH", item.UnitProjectCode);
                            xGcxx.SetAttribute("DWGCMC", item.UnitProjectName);
                            xmlCurrent.AppendChild(xGcxx);
                        }
                        else
                        {
                            // The writer holds the current code and name as state. They must be
                            // set right before each CreateZB call.
                            clsZhaoTouBiaoXML.UnitProjectCode = item.UnitProjectCode;
                            clsZhaoTouBiaoXML.StrDWGCMC = item.UnitProjectName;
                            // Units not yet loaded are deserialized on demand. A load failure ends
                            // the export before anything is saved.
                            if (item.ZaoJiaProperty.dwgc_data == null)
                            {
                                if (GcOpenSave.DeserializeDWGC(item.ZaoJiaProperty, false, false, true))
                                {
                                }
                                else
                                {
                                    ExpMessageBox.Show(this.View,
                                        "单位工程：" + item.UnitProjectCode + "：" + item.UnitProjectName + "打开失败。", "信息",
                                        MessageBoxButton.OK, MessageBoxImage.Information, true, MessageBoxResult.None);
                                    return;
                                }
                            }

                            // CreateZB gets the document and xGcxx by reference. A false result
                            // stops the export before any file is written.
                            if (!clsZhaoTouBiaoXML.CreateZB(ref xmlDoc, ref xGcxx, item.ZaoJiaProperty))
                            {
                                return;
                            }

                            // Data loaded only for this export is disposed and cleared at once, so
                            // units are held one at a time. Units open in an editor (IsDwgcOpen)
                            // keep their data.
                            if (!item.ZaoJiaProperty.IsDwgcOpen && item.ZaoJiaProperty.dwgc_data != null)
                            {
                                //释放
                                item.ZaoJiaProperty.dwgc_data.Dispose();
                                item.ZaoJiaProperty.dwgc_data = null;
                            }
                        }
                    }

                    GcFuctionHelper.ReleaseMemory(false);

                    // The temporary file goes under DirHelper.RootDir\Fxbd, with a new GUID name
                    // and the target's extension. The target is touched only after validation
                    // passes.
                    var tempZbwjPath = Path.Combine(DirHelper.RootDir,"Fxbd", Guid.NewGuid() + Path.GetExtension(result));
                    xmlDoc.Save(tempZbwjPath);

                    
                    // The schema path is looked up from the generated file. An empty result stops
                    // the export before validation.
                    string xsdPath = ClsHFZhaoTouBiaoXML.GetXsdFilePath(tempZbwjPath, tempZbwjPath);
                    if (xsdPath == "")
                    {
                        MessageBox.Show("标书文件生成失败！\n" + result + "\n不存在！", "信息", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }

                    string err = string.Empty;
                    // The validator fills err with its reason, which is appended to the message.
                    if (!HardwareInfo.JiaoYanXML(tempZbwjPath, xsdPath, ref err))
                    {
                        MessageBox.Show("标书文件验证不能通过，" + err, "信息", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return;
                    }
                    // Passing true lets File.Copy replace an existing file at the chosen path.
                    File.Copy(tempZbwjPath, result, true);

                    

                    MessageBox.Show("组合电子文件生成成功! 生成电子文件可能存在一定纰漏，请详细核对，如有以上情况，可直接在电子文件里修改! 并保存属性为'变更重出'！", 
                        "信息", MessageBoxButton.OK, MessageBoxImage.Information);
                
                // The folder is everything before the last backslash of the path the save dialog
                // returned.
                var path = result.Substring(0, result.LastIndexOf(@"\"));


                // 打开所在文件夹
                RWIniHelper.ShellExecute(IntPtr.Zero, "open", path, "", "",
                    RWIniHelper.ShowCommands.SW_SHOWNORMAL);
            }
            catch (Exception e)
            {
                // Any exception from the steps above, helpers included, ends here. The finally
                // block still resets the button and cursor.
                MessageBox.Show("标书文件生成失败！" + e.Message + "\n不存在！", "信息", MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
            finally
            {
                View.btnCreat.IsEnabled = true;
                View.Cursor = null;
            }
        }



        #region 生成组标书的检验

        /// <summary>
        /// 检验输入的项目信息和工程列表
        /// </summary>
        private bool CheckInput()
        {
            // Checks the input in passes and stops with a message at the first failure. The passes
            // are: required fields, surrounding spaces, duplicate names and codes, and a content
            // check per unit. Row numbers in messages are the DwgcList index plus one, which
            // matches the grid.
            if (View.txtxmmc.Text.Trim() == "")
            {
                MessageBox.Show("请输入项目名称！", "信息", MessageBoxButton.OK, MessageBoxImage.Information);
                View.txtxmmc.Focus();
                return false;
            }

            if (View.txtxmbh.Text.Trim() == "")
            {
                MessageBox.Show("请输入项目编号！", "信息", MessageBoxButton.OK, MessageBoxImage.Information);
                View.txtxmbh.Focus();
                return false;
            }


            // Both branches reject a code or name that is empty after trimming; they differ only
            // in the message text.
            foreach (var xz in DwgcList)
            {
                if (xz.ZaoJiaProperty.Lb == 2)
                {

                    if (xz.UnitProjectCode.Trim() == "")
                    {
                        MessageBox.Show($"单项工程{DwgcList.IndexOf(xz) + 1}行的单位工程编号为空，请输入单位工程编号！", "信息", MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                        return false;
                    }


                    if (xz.UnitProjectName.Trim() == "")
                    {
                        MessageBox.Show($"单项工程{DwgcList.IndexOf(xz) + 1}行的单项工程名称为空，请输入单项工程名称！", "信息", MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                        return false;
                    }
                }
                else
                {
                    if (xz.UnitProjectCode.Trim() == "")
                    {
                        MessageBox.Show($"单项工程{DwgcList.IndexOf(xz) + 1}行的单位工程编号为空，请输入单位工程编号！", "信息", MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                        return false;
                    }


                    if (xz.UnitProjectName.Trim() == "")
                    {
                        MessageBox.Show($"单项工程{DwgcList.IndexOf(xz) + 1}行的单位工程名称为空，请输入单位工程名称！", "信息", MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                        return false;
                    }
                }
            }


            // Rows whose file extension equals the export type (case-insensitive) are refused if
            // they have leading or trailing spaces. All other rows are silently trimmed in place.
            foreach (var xz in DwgcList)
            {
                string strEx = Path.GetExtension(xz.FilePath);
                if (strEx!=null && strEx.ToLower() == this.str文件类型.ToLower())
                {
                    //输入检查
                    if (xz.ZaoJiaProperty.Lb == 2)
                    {
                        //单位工程的编号和名称 不能有空  空格
                        if (xz.UnitProjectCode != xz.UnitProjectCode.Trim())
                        {
                            MessageBox.Show("单项工程" + (DwgcList.IndexOf(xz) + 1) + "行的单位工程编号不能有'空格'。" +
                                            Environment.NewLine + "请删除再操作", "信息", MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                            return false;
                        }

                        if (xz.UnitProjectName != xz.UnitProjectName.Trim())
                        {
                            MessageBox.Show("单项工程" + (DwgcList.IndexOf(xz) + 1) + "行的单位工程名称不能有'空格'。" +
                                            Environment.NewLine + "请删除再操作", "信息", MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                            return false;
                        }
                    }
                    else
                    {
                        //单位工程的编号和名称 不能有空  空格
                        if (xz.UnitProjectCode != xz.UnitProjectCode.Trim())
                        {
                            MessageBox.Show("单位工程" + (DwgcList.IndexOf(xz) + 1) + "行的单位工程编号不能有'空格'。" +
                                            Environment.NewLine + "请删除再操作", "信息", MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                            return false;
                        }

                        if (xz.UnitProjectName != xz.UnitProjectName.Trim())
                        {
                            MessageBox.Show("单位工程" + (DwgcList.IndexOf(xz) + 1) + "行的单位工程名称不能有'空格'。" +
                                            Environment.NewLine + "请删除再操作", "信息", MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                            return false;
                        }
                    }
                }
                else
                {
                    xz.UnitProjectCode = xz.UnitProjectCode.Trim();
                    xz.UnitProjectName = xz.UnitProjectName.Trim();
                }

            }

            //单项工程名称不能有重复
            foreach (var xz in DwgcList)
            {
                // For each Lb 2 row, the first other row with the same name is taken, and failure
                // is reported only when that row is also Lb 2.
                if (xz.ZaoJiaProperty.Lb == 2)
                {
                    var arry = DwgcList.Where(h => h.StrGcGuid != xz.StrGcGuid && h.UnitProjectName == xz.UnitProjectName).ToList();
                    var findsth = arry.FirstOrDefault();
                    if (findsth != null)
                    {
                        if (findsth.ZaoJiaProperty.Lb == 2)
                        {
                            MessageBox.Show("第" + (DwgcList.IndexOf(xz) + 1) + "行单项工程与第" + (DwgcList.IndexOf(findsth) + 1) +
                                            "行单项工程名称重复，" +
                                            Environment.NewLine + "请删除再操作", "信息", MessageBoxButton.OK,
                                MessageBoxImage.Warning);
                            return false;
                        }
                    }
                }
            }


            // Code and name must each be unique among Lb 3 rows only. Group rows are not compared
            // here, so a unit may share a code with a group.
            foreach (var item in this.DwgcList.Where(h => h.ZaoJiaProperty.Lb == 3).ToList())
            {
                //单位工程编号不能有重复
                var findsth1 = DwgcList.FirstOrDefault(h =>
                    h.StrGcGuid != item.StrGcGuid && h.UnitProjectCode == item.UnitProjectCode && h.ZaoJiaProperty.Lb == 3);
                if (findsth1 != null)
                {
                    MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1) + "行单位工程与第" + (DwgcList.IndexOf(findsth1) + 1) + "行单位工程编号重复，" +
                                    Environment.NewLine + "请删除再操作", "信息", MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    return false;
                }

                //单位工程名称不能有重复
                var findsth2 = DwgcList.FirstOrDefault(h =>
                    h.StrGcGuid != item.StrGcGuid && h.UnitProjectName == item.UnitProjectName && h.ZaoJiaProperty.Lb == 3);
                if (findsth2 != null)
                {
                    MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1) + "行单位工程与第" + (DwgcList.IndexOf(findsth2) + 1) + "行单位工程名称重复，" +
                                    Environment.NewLine + "请删除再操作", "信息", MessageBoxButton.OK,
                        MessageBoxImage.Warning);
                    return false;
                }

                // Loads unit data when needed. A load failure makes the whole check fail.
                if (item.ZaoJiaProperty.dwgc_data == null)
                {
                    if (GcOpenSave.DeserializeDWGC(item.ZaoJiaProperty, false, false, true))
                    {
                    }
                    else
                    {
                        ExpMessageBox.Show(this.View, "单位工程：" + item.UnitProjectCode + "：" + item.UnitProjectName + "打开失败。", "信息",
                            MessageBoxButton.OK, MessageBoxImage.Warning, true, MessageBoxResult.None);
                        return false;
                    }
                }

                // The six category lookups only warn. A missing category shows a message, but the
                // check can still return true.
                var sBgdwgc = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "分部分项工程名称");
                if (sBgdwgc == null)
                {
                    MessageBox.Show("请检查“编制说明-单位工程概况-分部分项工程名称”，至少有一条记录！", "信息",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                sBgdwgc = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "措施项目名称");
                if (sBgdwgc == null)
                {
                    MessageBox.Show("请检查“编制说明-单位工程概况-措施项目名称”，至少有一条记录！", "信息",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                sBgdwgc = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "其他项目名称");
                if (sBgdwgc == null)
                {
                    MessageBox.Show("请检查“编制说明-单位工程概况-其他项目名称”，至少有一条记录！", "信息",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                sBgdwgc = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "规费项目名称");
                if (sBgdwgc == null)
                {
                    MessageBox.Show("请检查“编制说明-单位工程概况-规费项目名称”，至少有一条记录！", "信息",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                sBgdwgc = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "增值税项目名称");
                if (sBgdwgc == null)
                {
                    MessageBox.Show("请检查“编制说明-单位工程概况-增值税项目名称”，至少有一条记录！", "信息",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                sBgdwgc = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == "税金项目名称");
                if (sBgdwgc == null)
                {
                    MessageBox.Show("请检查“编制说明-单位工程概况-税金项目名称”，至少有一条记录！", "信息",
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                }

                // Uses the same release rule as BtnCreatZb: data loaded only for this check is
                // dropped, and the export loads it again.
                if (!item.ZaoJiaProperty.IsDwgcOpen && item.ZaoJiaProperty.dwgc_data != null)
                {
                    //释放
                    item.ZaoJiaProperty.dwgc_data.Dispose();
                    item.ZaoJiaProperty.dwgc_data = null;
                }
            }

            GcFuctionHelper.ReleaseMemory(false);
            return true;
        }


        /// <summary>
        /// 把 gcProject里的数据 输入到保存的 单位工程里
        /// </summary>
        private bool ApplyInput()
        {
            //输入检查符
            View.txtxmmc.Text = View.txtxmmc.Text.Trim();
            // Both boxes are trimmed in place before testing, so the values written back and
            // placed on the root node have no surrounding spaces.
            if (View.txtxmmc.Text == "")
            {
                MessageBox.Show("请输入项目名称！", "信息", MessageBoxButton.OK, MessageBoxImage.Information);
                View.txtxmmc.Focus();
                return false;
            }

            View.txtxmbh.Text = View.txtxmbh.Text.Trim();
            if (View.txtxmbh.Text == "")
            {
                MessageBox.Show("请输入项目编号！", "信息", MessageBoxButton.OK, MessageBoxImage.Information);
                View.txtxmbh.Focus();
                return false;
            }


            //反向输入
            View.XmProject.gGcList[0].SetValue("XMJBXX", "XMMC", View.txtxmmc.Text);
            // Writes the name and code into the first project entry. This changes the loaded
            // project in memory, not only the export.
            View.XmProject.gGcList[0].SetValue("XMJBXX", "XMDM", View.txtxmbh.Text);
            // Skips ".gc" rows, the locked rows from CreateDwgcItem, whose ZaoJiaProperty holds
            // only Lb. Group rows store into BDXX and unit rows into GCZT, the same sections
            // GetDwgc read from.
            foreach (var xz in DwgcList.Where(h => h.FileType.ToLower() != ".gc"))
            {
                if (xz.ZaoJiaProperty.Lb == 2)
                {
                    xz.ZaoJiaProperty.SetValue("BDXX", "DWGCDM", xz.UnitProjectCode);
                    xz.ZaoJiaProperty.SetValue("BDXX", "DWGCMC", xz.UnitProjectName);
                }
                else
                {
                    xz.ZaoJiaProperty.SetValue("GCZT", "DWGCDM", xz.UnitProjectCode);
                    xz.ZaoJiaProperty.SetValue("GCZT", "GCMC", xz.UnitProjectName);
                }
            }

            return true;
        }
        #endregion

        #region 创建 XML数据

        /// <summary>
        /// 检查申报基本信息是否填写完整
        /// </summary>
        private bool CheckDeclarantInfo()
        {
            //用 字段和 打开项目的值 进行判断
            Dictionary<string, string> dicFdyz = new Dictionary<string, string>();
            // Maps each required declarant field to its section. The keys are the ten fields that
            // BtnCreatZb later writes to the SBJBXX element.
            dicFdyz.Add("SBDW", "SBJBXX");
            dicFdyz.Add("SBRMC", "SBJBXX");
            dicFdyz.Add("QYDLBM", "SBJBXX");
            dicFdyz.Add("SBRDJZSMC", "SBJBXX");
            dicFdyz.Add("SBRJBXX", "SBJBXX");
            dicFdyz.Add("SBLXDH", "SBJBXX");
            dicFdyz.Add("SBFZR", "SBJBXX");
            dicFdyz.Add("ZJHM", "SBJBXX");
            dicFdyz.Add("SBRDJZSBM", "SBJBXX");
            dicFdyz.Add("SBRJBXXBM", "SBJBXX");
            // Keeps only fields whose value is null or empty in GlobalZaoJia.gActiveXm's first
            // entry. This is the set the update dialog is given.
            dicFdyz = dicFdyz.Where(h => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0]
                    .GetValue(h.Value, h.Key)))
                .ToDictionary(h => h.Key, g => g.Value);
            if (dicFdyz.Any())
            {
                frmXmxxUpdate frmXmxxs = new frmXmxxUpdate(GlobalZaoJia.gActiveXm,
                    dicFdyz);
                frmXmxxs.Owner = View;
                frmXmxxs.ShowDialog();
            }

            // Checks again after the modal dialog closes. Fields still empty cause the message and
            // false.
            dicFdyz = dicFdyz.Where(h => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0]
                    .GetValue(h.Value, h.Key)))
                .ToDictionary(h => h.Key, g => g.Value);
            if (dicFdyz.Any())
            {
                MessageBox.Show("申报基本信息不完整，请补充完整！", "信息", MessageBoxButton.OK, MessageBoxImage.Information);
                return false;
            }

            return true;
        }
        /// <summary>
        /// 创建综合表 xml
        /// </summary>
        /// <param name="xmlDoc"></param>
        private bool CreateProjectNode(ref XmlDocument xmlDoc)
        {
            // Fills the UnitProject root from the first project entry. The tax method and project
            // category come from the first Lb 3 entry. Any exception is shown and becomes false,
            // which makes BtnCreatZb stop.
            try
            {
                //创建UnitProject节点
                XmlDeclaration xmlDec = xmlDoc.CreateXmlDeclaration("1.0", "UTF-8", null);
                xmlDoc.AppendChild(xmlDec);
                XmlElement xmlCurrent = xmlDoc.CreateElement("UnitProject");
                xmlDoc.AppendChild(xmlCurrent);

                //添加工程项目属性，标段等等
                //标段
                string result = View.XmProject.gGcList[0].GetValue("XMJBXX", "XZQH");
                xmlCurrent.SetAttribute("XMDM", View.txtxmbh.Text.Trim());
                xmlCurrent.SetAttribute("XMMC", View.txtxmmc.Text.Trim());
                xmlCurrent.SetAttribute("JSDD", View.XmProject.gGcList[0].GetValue("XMJBXX", "JSDD"));
                xmlCurrent.SetAttribute("JZMJ", "0");
                // XZQH is split on '~'. "A~B" gives SHENG "A" and SHI "B". Any other part count,
                // such as "A" or "A~B~C", leaves both empty.
                string[] arrxzqh = result.Split('~');
                string sheng = "";
                string shi = "";
                if (arrxzqh.Length == 2)
                {
                    sheng = arrxzqh[0];
                    shi = arrxzqh[1];
                }

                xmlCurrent.SetAttribute("SHENG", sheng);
                xmlCurrent.SetAttribute("SHI", shi);
                xmlCurrent.SetAttribute("NIAN", "2021");
                xmlCurrent.SetAttribute("BANBENHAO", "GC30130");
                xmlCurrent.SetAttribute("XIANG", "");
                xmlCurrent.SetAttribute("TJJSHJ", View.XmProject.gGcList[0].GetValue("XMJBXX", "TJJSHJ"));
                xmlCurrent.SetAttribute("XMJBXX", "");
                string RDZSJSSM = string.Empty;
                string strXmlb = string.Empty;
                // Only the first Lb 3 entry decides both attributes. With no unit entries,
                // RDZSJSZJ and XMLB stay empty.
                var gcItem = View.XmProject.gGcList.FirstOrDefault(h => h.Lb == 3);
                if (gcItem != null)
                {
                    string strjszj = gcItem.GetValue("GCZT", "RDZSJSZJ");
                    // The two recognised method texts map to their codes. Any other value,
                    // including empty, maps to "bkjsgf".
                    switch (strjszj)
                    {
                        case "一般计税方法":
                            RDZSJSSM = "zjq";
                            break;
                        case "简易计税方法":
                            RDZSJSSM = "ysj";
                            break;
                        default:
                            RDZSJSSM = "bkjsgf";
                            break;

                    }

                    string gclb = gcItem.GetValue("GCZT", "GCLB");
                    // The three install categories share one value. Unlisted categories leave XMLB
                    // empty.
                    switch (gclb)
                    {
                        case "市政工程":
                            strXmlb = "市政";
                            break;
                        case "房屋建筑与装饰工程":
                            strXmlb = "建筑";
                            break;
                        case "机械设备安装工程":
                        case "电气设备安装工程":
                        case "安装工程":
                            strXmlb = "安装";
                            break;
                        case "园林绿化工程":
                            strXmlb = "园林";
                            break;
                        case "仿古建筑工程":
                            strXmlb = "仿古";
                            break;
                    }
                }
                xmlCurrent.SetAttribute("RDZSJSZJ", RDZSJSSM);
                xmlCurrent.SetAttribute("XMLB", strXmlb);
                // ZZS passes through StringToDecimal and back to text, so it is written in decimal
                // form.
                xmlCurrent.SetAttribute("ZXEHSL", View.XmProject.gGcList[0].GetValue("XMJBXX", "ZZS").StringToDecimal()
                    .ToString());
                xmlCurrent.SetAttribute("XMJC", View.XmProject.gGcList[0].GetValue("XMJBXX", "XMJC"));
                xmlCurrent.SetAttribute("QQWNR", View.XmProject.gGcList[0].GetValue("XMJBXX", "QQWNR"));
                xmlCurrent.SetAttribute("BBMKLX", "");
                xmlCurrent.SetAttribute("JFTJ", "");
                // Starts empty. Only "否" changes it to "bkjsgf", so "是" and any other value both
                // leave it empty.
                xmlCurrent.SetAttribute("CBSJZJ","");
                if (View.XmProject.gGcList[0].GetValue("XMJBXX", "CBSJZJ") == "是")
                {
                    xmlCurrent.SetAttribute("CBSJZJ", "");
                }

                if (View.XmProject.gGcList[0].GetValue("XMJBXX", "CBSJZJ") == "否")
                {
                    xmlCurrent.SetAttribute("CBSJZJ", "bkjsgf");
                }
                return true;
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "创建综合表XML错误", MessageBoxButton.OK, MessageBoxImage.Stop);
                return false;
            }

        }
        /// <summary>
        /// 设置序号信息
        /// </summary>
        private void SetInitNumber()
        {
            // Group rows get a blank serial. Unit rows are numbered in list order across groups,
            // without restarting: [group, unit, unit, group, unit] gives "", 1, 2, "", 3. Called
            // after every change to the list.
            int Num = 1;
            foreach (var item in DwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    item.SerialNo = "";
                }
                else
                {
                    item.SerialNo = Num++.ToString();
                }
            }
        }
        #endregion

        #region 通过选择的文件类型，带出相应的文件，并将结果显示到标书窗口中

        /// <summary>
        /// 选择文件
        /// </summary>
        public void SelFile()
        {
            // Adds the unit entries of one project file. A project already open in
            // GlobalZaoJia.LstXm with the same path is reused; otherwise the file is deserialized.
            // Only Lb 3 entries are taken, so group rows come only from the window's own project.
            // GetDwgc drops units already listed from the same file.
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.FileName = "";
            openFileDialog.Filter = "工程文件(*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" +
                                    GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt +
                                    ")|*" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*" +
                                    GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
            openFileDialog.FilterIndex = 2;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            openFileDialog.ShowDialog();
            // A cancelled dialog leaves FileName empty, and the list is left unchanged.
            if (openFileDialog.FileName == "") return;
            strFileFolderPath = Path.GetDirectoryName(openFileDialog.FileName);
            XmProject_Data xmProjectData = null;
            //先看 打开的项目里是否存在

            var findItem =GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == openFileDialog.FileName);
            if (findItem!=null)
            {
                xmProjectData = findItem;
            }
            else
            {
                if (!GcOpenSave.DeserializeXmProject(openFileDialog.FileName, ref xmProjectData, false, true, false))
                {
                    System.Windows.MessageBox.Show("项目打开不了。", "信息", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }

            
            foreach (var item in xmProjectData.gGcList.Where(h => h.Lb == 3).ToList())
            {
                this.GetDwgc(item, xmProjectData);
            }

            //序号信息

            SetInitNumber();
            View.dgZb.AutoSizeRows(View.dgZb.Rows, 5);
        }

        /// <summary>
        /// 创建一条工程记录
        /// </summary>
        /// <returns></returns>
        private ZaoJia_Property_Xz CreateDwgcItem(string bh, string mc, string xh, string path, string tempPath, int lb)
        {
            // Builds a standalone row with FileType ".gc", which locks it against editing and
            // keeps it out of ApplyInput. Its ZaoJiaProperty is new and carries only Lb. For Lb 3,
            // xh is stored as ZyMark and, read as an integer, selects the specialty; other Lb
            // values keep the default.
            ZaoJia_Property_Xz dwgc = new ZaoJia_Property_Xz();
            dwgc.StrGcGuid = System.Guid.NewGuid().ToString();
            dwgc.UnitProjectCode = bh;
            //判定如果单位工程编号为空，且当前已经选中的单位工程中无重复的情况则填写
            if (dwgc.UnitProjectCode == "")
            {
                // When bh is empty, a code padded from SerialNo is used only if no listed row
                // already has it; otherwise the code stays empty.
                if (DwgcList.All(h => h.UnitProjectCode != PadNumber(dwgc.SerialNo)))
                {
                    dwgc.UnitProjectCode = PadNumber(dwgc.SerialNo);

                }
            }
            dwgc.UnitProjectName = mc;
            dwgc.ProjectName = mc;
            dwgc.FilePath = path;
            dwgc.FileTempPath = tempPath;
            dwgc.FileType = ".gc";
            dwgc.Specialty = "建筑安装工程";
            if (lb == 3)
            {
                dwgc.ZyMark = xh;
                string strGclx = GcDataInitial.GetZYLBById(xh.StringToInt());
                dwgc.Specialty = strGclx;
            }

            ZaoJia_Property _newXz = new ZaoJia_Property();
            _newXz.Lb = lb;
            dwgc.ZaoJiaProperty = _newXz;
            return dwgc;
        }

        #endregion

        #region 从所选标书列表中删除一条记录

        /// <summary>
        /// 删除行号
        /// </summary>
        public void DelDwgc()
        {
            // Removes every selected row after confirmation, then renumbers and rebinds. Removing
            // a group row leaves the rows below it in place, so they then fall under the previous
            // group.
            if (View.dgZb.Selection.Row < 0) return;
            if (System.Windows.MessageBox.Show("确认删除吗？", "信息", MessageBoxButton.YesNo, MessageBoxImage.Question) ==
                MessageBoxResult.No)
                return;
            List<ZaoJia_Property_Xz> dels = View.dgZb.SelectedItems.Cast<ZaoJia_Property_Xz>()
                .Select(item => item).ToList();
            foreach (var item in dels)
            {
                DwgcList.Remove(item);
            }

            SetInitNumber();

            // The selection is saved before DwgcList is reassigned, because the reassignment
            // rebinds the grid. It is restored afterwards.
            int row = View.dgZb.Selection.Row;
            int col = View.dgZb.Selection.Column;
            DwgcList = DwgcList.ToObservableCollection();
            View.dgZb.Select(row, col);
            View.dgZb.AutoSizeRows(View.dgZb.Rows, 5);
        }

        #endregion


        #region функция

        /// <summary>
        /// 上移选中的节点
        /// </summary>
        public void MoveUp()
        {
            // A group row moves together with the rows below it through MoveGc. A unit row swaps
            // with the row above. The selection follows the moved row.
            if (View.dgZb.Selection.Row < 0) return;
            int id = View.dgZb.Selection.Row;
            if (id == 0) return;

            ZaoJia_Property_Xz selGc = View.dgZb.Rows[id].DataItem as ZaoJia_Property_Xz;
            if (selGc.ZaoJiaProperty.Lb == 2)
            {
                List<ZaoJia_Property_Xz> listMoveGc = new List<ZaoJia_Property_Xz>();
                ReturnGclb(selGc, listMoveGc);
                MoveGc(true, listMoveGc, selGc, DwgcList);
                View.dgZb.Select(DwgcList.IndexOf(selGc), View.dgZb.Selection.Column);
            }
            else if (selGc.ZaoJiaProperty.Lb == 3)
            {
                int numBegin = id;
                // Inserting at id-1 pushes the original down to id+1, which is then removed. With
                // [A,B,C] and B selected (id 1) this gives [B,A,B,C], then [B,A,C]. A unit can
                // move above a group row this way and so change group.
                DwgcList.Insert(numBegin - 1, selGc);
                DwgcList.RemoveAt(numBegin + 1);
                View.dgZb.Select(numBegin - 1, View.dgZb.Selection.Column);
            }

            SetInitNumber();
            int row = View.dgZb.Selection.Row;
            int col = View.dgZb.Selection.Column;
            DwgcList = DwgcList.ToObservableCollection();
            View.dgZb.Select(row, col);
            View.dgZb.AutoSizeRows(View.dgZb.Rows, 5);
        }

        private void ReturnGclb(ZaoJia_Property_Xz gc, List<ZaoJia_Property_Xz> listGcljss)
        {
            // Collects gc plus each following row with a larger Lb, stopping at the first row
            // whose Lb is not larger. For a group row this gives the group and its units.
            listGcljss.Add(gc);
            for (int i = DwgcList.IndexOf(gc) + 1; i < DwgcList.Count; i++)
            {
                if (DwgcList[i].ZaoJiaProperty.Lb <= gc.ZaoJiaProperty.Lb)
                {
                    break;
                }

                listGcljss.Add(DwgcList[i]);
            }
        }

        private bool MoveGc(bool up, List<ZaoJia_Property_Xz> listMoveGc, ZaoJia_Property_Xz selGc,
            ObservableCollection<ZaoJia_Property_Xz> listGc)
        {
            // Moves the block listMoveGc past the neighbouring block. Upward, the target is the
            // row above, lifted to its parent when that row is a unit. With [G1,u1,u2,G2,u3] and
            // G2 selected, the row above is u2 and its parent G1 is at 0. So [G2,u3] is reinserted
            // at 0, giving [G2,u3,G1,u1,u2]. Returns unchanged when the block is already first or
            // the unit above has no parent.
            int num = -1;
            //移动当前行
            if (up == false)
            {
                // Downward, the index skips the block, plus the units of the next row when that
                // row is a group, and the block goes after the resulting row. Moving G1 in
                // [G1,u1,u2,G2,u3]: 0+3 is G2, plus its one child gives u3. After the block is
                // removed, u3 is at 1, so insertion starts at 2: [G2,u3,G1,u1,u2].
                int index = listGc.IndexOf(selGc);
                index += listMoveGc.Count;
                // Returns when the block already reaches the end of the list.
                if (index >= listGc.Count) return true;
                if (listGc[index].ZaoJiaProperty.Lb == 2)
                {
                    //累加下面一个元素的子元素
                    index += CountChildren(listGc[index]);
                }

                ZaoJia_Property_Xz toMoveGc = listGc[index];
                listMoveGc.ForEach(o => listGc.Remove(o));
                num = listGc.IndexOf(toMoveGc) + 1;
            }
            //向上
            else
            {
                int index = listGc.IndexOf(selGc);
                if (index <= 0) return true;
                index--;
                if (listGc[index].ZaoJiaProperty.Lb == 3)
                {
                    if (this.GetParentGc(listGc[index]) == null)
                    {
                        return true;
                    }

                    index = listGc.IndexOf(this.GetParentGc(listGc[index]));
                }

                num = index;
                listMoveGc.ForEach(o => listGc.Remove(o));
            }

            // The block is reinserted in its own order at consecutive indexes, so its rows keep
            // their order.
            listMoveGc.ForEach(o =>
            {
                listGc.Insert(num, o);
                num++;
            });
            return true;
        }

        private ZaoJia_Property_Xz GetParentGc(ZaoJia_Property_Xz gc)
        {
            // Walks back to the nearest row with a smaller Lb. Returns null when there is none,
            // for example a unit listed before any group.
            ZaoJia_Property_Xz gcParent = null;
            for (int i = DwgcList.IndexOf(gc) - 1; i >= 0; i--)
            {
                if (DwgcList[i].ZaoJiaProperty.Lb < gc.ZaoJiaProperty.Lb)
                {
                    gcParent = DwgcList[i];
                    break;
                }
            }

            return gcParent;
        }

        public int CountChildren(ZaoJia_Property_Xz selGc)
        {
            // Counts the rows right after selGc whose Lb is larger, stopping at the first that is
            // not. A group followed by two units and then a group gives 2.
            int iNum = 0;
            for (int i = DwgcList.IndexOf(selGc) + 1; i < DwgcList.Count; i++)
            {
                if (DwgcList[i].ZaoJiaProperty.Lb <= selGc.ZaoJiaProperty.Lb)
                {
                    break;
                }

                iNum++;
            }

            return iNum;
        }

        /// <summary>
        /// 下移选中的节点
        /// </summary>
        public void MoveDown()
        {
            // Returns on the last row or when nothing is selected.
            if (View.dgZb.Rows.Count - 1 == View.dgZb.Selection.Row) return;
            if (View.dgZb.Selection.Row < 0) return;

            int id = View.dgZb.Selection.Row;
            ZaoJia_Property_Xz selGc = View.dgZb.Rows[id].DataItem as ZaoJia_Property_Xz;
            if (selGc.ZaoJiaProperty.Lb == 2)
            {
                List<ZaoJia_Property_Xz> listMoveGc = new List<ZaoJia_Property_Xz>();
                ReturnGclb(selGc, listMoveGc);
                MoveGc(false, listMoveGc, selGc, DwgcList);
                View.dgZb.Select(DwgcList.IndexOf(selGc), View.dgZb.Selection.Column);
            }
            else if (selGc.ZaoJiaProperty.Lb == 3)
            {
                // Inserting at id+2 places a copy after the next row, and removing id drops the
                // original. With [A,B,C] and A selected this gives [A,B,A,C], then [B,A,C].
                DwgcList.Insert(id + 2, selGc);
                DwgcList.RemoveAt(id);
                View.dgZb.Select(id + 1, View.dgZb.Selection.Column);
            }

            SetInitNumber();
            int row = View.dgZb.Selection.Row;
            int col = View.dgZb.Selection.Column;
            // The same rebind-and-reselect step as in MoveUp and DelDwgc.
            DwgcList = DwgcList.ToObservableCollection();
            View.dgZb.Select(row, col);
            View.dgZb.AutoSizeRows(View.dgZb.Rows, 5);
        }

        #endregion
    }
}
