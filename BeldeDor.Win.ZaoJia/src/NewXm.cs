/*
 * Shows a grid with one row per project kind and lets the user load a cost file into each row,
 * then packs the loaded files into `xmproject` for merging. The constructor builds the rows from
 * `fixint` through `MethorAdd` and can refill them from an earlier file list. Clicking the file
 * column runs `OpenImportFile`, which passes the chosen paths to `readinfo`. `readinfo` picks a
 * loader by extension, asks which sub-projects to take through `SelectHgcz`, converts foreign
 * models with `wintowin`, `Trans2DBProperty` and `ConvertTo_ZaoJia_Property_C233`, and stores a
 * `fileinfo` in the row through `RowdesSet`. `btnOk_Click` collects those `fileinfo` objects,
 * checks them, builds one `XmProject_Data` per file into `xmproject.ListXmpro` and sets
 * `isConfirmed` before closing. State shared across calls lives in `irow`, the next row to fill,
 * and `caozuoguid`, which carries the first file's sub-project picks onto later files in the same
 * `readinfo` call.
 */
using ActiproSoftware.Windows.Extensions;
using C1.Win.C1FlexGrid;
using BeldeDor.Win.ConvertDataDb.GcDatas;
using BeldeDor.Win.ZaoJia.GcDatas;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Models.GcDatas;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using WinModels = BeldeDor.Win.ZaoJia.Models;
using WpfModels = BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 导入工程
    /// </summary>
    public class NewXm : C1.Win.C1Ribbon.C1RibbonForm
    {

        /// <summary>
        /// Row labels of the grid. Their order fixes the row index: entry 0 goes to row 1, so the
        /// seven labels fill rows 1 to 7 under the header row 0.
        /// </summary>
        List<string> fixint;

        /// <summary>
        /// When true, `btnOk_Click` copies each file's path and name onto `xmproject` inside its
        /// loop, so the last file in `_filelist` sets them.
        /// </summary>
        private bool isnew = true;//合并：True、追加：False

        /// <summary>
        /// Set to true only as the last step of `btnOk_Click`, after every check has passed.
        /// Callers can read it after the form closes to tell OK from cancel.
        /// </summary>
        public bool isConfirmed = false;

        /// <summary>
        /// Positions in `gGcList` of the sub-projects picked for the first file of a `readinfo`
        /// call. It is cleared at the start of each call. While it is non-empty, later files skip
        /// the selection dialog and take the entries at these same positions.
        /// </summary>
        private List<int> caozuoguid = new List<int>();

        /// <summary>
        /// 返回文件列表
        /// </summary>
        public event SendfileList SendList;

        /// <summary>
        /// Target of the merge. It is either passed to the constructor or, when null at OK time,
        /// loaded from the `ProKK.gczb` template in `btnOk_Click`.
        /// </summary>
        public XmProject_Data_Compare xmproject = null;

        /// <summary>
        /// Next grid row `readinfo` writes to. It starts at 1 because row 0 is the header.
        /// </summary>
        private int irow = 1;


        /// <summary>
        /// 当前系统导出的工程文件列表
        /// </summary>
        public List<fileinfo> _filelist = new List<fileinfo>();

        private IContainer components = null;
        private Button btnHidden;
        private Button btnOk;
        private Label lblHint;
        private ContextMenuStrip contextMenuStrip3;
        private ToolStripMenuItem menuItemClear;
        private Panel panelBottom;
        /// <summary>
        /// The code reads columns by name ("是否允许修改", "已选择文件" and names from the string table) and
        /// column 5 by index. `btnOk_Click` reads column 5 as text into `shenheDw` even though it
        /// is hidden.
        /// </summary>
        private C1FlexGrid gridFiles;
        private Button btnClose;
        private CheckBox checkBox1;
        private ImageList imageListFile;

        /// <summary>
        /// 新建工程文件
        /// </summary>
        /// <param name="_filelist">当前系统导出的工程文件列表</param>
        /// <param name="_xmpro">新系统导出的工程文件</param>
        /// <param name="IsNewXm"></param>
        public NewXm(List<fileinfo> _filelist = null, XmProject_Data_Compare _xmpro = null, bool IsNewXm = true)
        {
            // Must run first: `gridFiles`, `imageListFile` and `checkBox1` are created here and
            // used by every step below.
            InitializeComponent();
            xmproject = _xmpro;
            isnew = IsNewXm;
            this.SetFormIco();
            this.SetFormControlsStyle();
            gridFiles.SetGridDefault(SelectionModeEnum.ListBox);
            // This order decides which row each project kind occupies. Rows 1 and 2 ("合并工程",
            // "追加工程") are the ones verification mode fills as a pair.
            fixint = new List<string> { "合并工程", "追加工程", "(被合并)新工程", "PKPM工程", "鲁班1,2工程", "广联达58", "广联达GWT"};
            gridFiles.Cols[5].Visible = false;
            // Needs `fixint` already set. It resets the grid to the header plus one row per label,
            // so the icon loop below sees rows 1 to 7.
            MethorAdd();
            // Puts the file icon into the "已选择文件" cell of every data row.
            for (int i = 1; i < gridFiles.Rows.Count; i++)
            {
                gridFiles.SetCellImage(i, "已选择文件", imageListFile.Images[0]);
            }
            // Prefill: each earlier `fileinfo` goes into the row whose label (the column
            // `MethorAdd` filled) equals its `xmlx`. An item whose `xmlx` matches no label is
            // skipped.
            if (_filelist != null)
            {
                try
                {
                    // An empty list returns at once, leaving the bare rows from `MethorAdd`.
                    if (_filelist.Count < 1)
                        return;
                    foreach (var item in _filelist)
                    {
                        for (int i = 1; i < gridFiles.Rows.Count; i++)
                        {
                            var xmlx = gridFiles.Rows[i][StringTable.StringLookup.GetString(30428)];
                            if (xmlx != null && xmlx.ToString() == item.xmlx)
                            {
                                // `_gcmc` stays empty unless the item has a path (then `enterpath`
                                // takes its `filename`) or its project is marked `IsXm`.
                                var _gcmc = "";

                                var enterpath = string.Empty;

                                if (string.IsNullOrEmpty(item.filepath))
                                {

                                }
                                else
                                {
                                    enterpath = item.filename;
                                }
                      
                                // Only the text after the last backslash is shown. Examples:
                                // "a.zaojia" stays "a.zaojia", "dir\a.zaojia" becomes "a.zaojia",
                                // and an `IsXm` item with an empty `enterpath` shows "".
                                if (item.xmproda.IsXm || enterpath != string.Empty)
                                {
                                    _gcmc =
                                        enterpath.Split('\\').Last();
                                }
                                //需要指定行数
                                item.rowindex = i;
                                gridFiles.Rows[i]["是否允许修改"] = item.xmcz;

                                // Storing the `fileinfo` in the row is what lets `btnOk_Click`
                                // pick it up again.
                                RowdesSet(gridFiles.Rows[i], i, _gcmc, item.gczj, item);
                                gridFiles.AutoSizeRows();
                            }
                        }
                    }

                }
                catch (Exception e)
                {
                    // Any failure stops the prefill. Rows already filled keep their values and the
                    // form still opens.
                    System.Windows.Forms.MessageBox.Show("工程文件加载有误。\n错误详情：" + e.Message, "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    return;
                }
            }
        }

        /// <summary>
        /// Ignores the header row. On a data row it opens the file dialog without verification
        /// mode, so only one file is loaded.
        /// </summary>
        private void gridFiles_RowColSelectFile(object sender, RowColEventArgs e)
        {
            if (gridFiles.Row < 1)
                return;

            OpenImportFile(false);
        }




        /// <summary>
        /// 按工程类型初始化表格行
        /// </summary>
        private void MethorAdd()
        {
            // Setting the count to 1 drops every data row and keeps the header. Each label then
            // adds one row. With seven labels the grid ends with 8 rows, indices 0 to 7.
            gridFiles.Rows.Count = 1;
            foreach (var item in fixint)
            {
                gridFiles.Rows.Count++;
                gridFiles[gridFiles.Rows.Count - 1, StringTable.StringLookup.GetString(30428)] = item;
            }
        }

        /// <summary>
        /// 加载导入工程
        /// </summary>
        /// <param name="IsYz">是否用验证模式</param>
        private void OpenImportFile(bool IsYz = false)
        {
            // Row 0 is the header, so a data row must be selected to know which project kind the
            // file belongs to.
            if (gridFiles.Row < 1)
            {
                //没选择工程文件
                MessageBox.Show(this,"请选择工程类型", "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            var filelist = new List<fileinfo>();
            // `MethorAdd` leaves exactly 8 rows, so this passes unless more rows have been added.
            if (gridFiles.Rows.Count > 8)
            {
                MessageBox.Show(this, "以添加至允许的最大工程数！！！", "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            OpenFileDialog file = new OpenFileDialog();
            file.Multiselect = false;
            file.Title = "请选择文件";
            file.Filter = "组价文件(*.zaojia;*.zaojiaventity;*.zaojiaweb)|*.zaojia;*.zaojiaventity;*.zaojiaweb";
            file.RestoreDirectory = true;
            // Cancelling loads nothing and leaves the grid as it was.
            if (file.ShowDialog() == DialogResult.Cancel)
            {
                return;
            }
            // With `Multiselect` off this array holds one path.
            var _filename = file.FileNames;
            // Verification mode loads the same file twice. For example ["C:\x\a.zaojia"] becomes
            // two copies of that path, and `readinfo` then sees a count of 2, starts at row 1 and
            // fills rows 1 and 2 from the same file.
            if (IsYz)
            {
                _filename = _filename.Concat(_filename).ToArray();
            }
            foreach (var item in _filename)
            {
                // A backslash after position 0 marks a full path, which is used as given. Anything
                // else is resolved against the current directory by `Path.GetFullPath`.
                if (item.IndexOf("\\") > 0)
                {
                    string theFilePath = item;
                    string[] word = item.Split('\\');//路径分层，\\是先转义再分层，返回个string[]的数组
                    fileinfo fi = new fileinfo();
                    fi.filename = Path.GetFileName(theFilePath);//文件名
                    fi.filepath = theFilePath;//文件路径
                    filelist.Add(fi);
                }
                else
                {
                    var filepath = Path.GetFullPath(item);
                    fileinfo fi = new fileinfo();
                    fi.filename = Path.GetFileName(filepath);//文件名
                    fi.filepath = filepath;//文件路径
                    filelist.Add(fi);
                }
            }

            // The dialog is released before the slow read, which only needs the paths already
            // copied into `filelist`.
            file.Dispose();
            readinfo(filelist, IsYz);
        }

        /// <summary>
        /// 读取选择的工程文件
        /// </summary>
        /// <param name="filelist"></param>
        public void readinfo(List<fileinfo> filelist,bool IsYz = false)
        {

            // The whole read is wrapped: an exception shows its message and stops, and rows filled
            // before it keep their data.
            try
            {
                // A list of two comes from verification mode and always starts at row 1. Otherwise
                // the file goes into the selected row.
                if (filelist.Count == 2)
                {
                    irow = 1;
                }
                else
                {
                    irow = gridFiles.Row;
                }
                // Cleared so the first file of this call shows the selection dialog again rather
                // than reusing picks from an earlier call.
                caozuoguid.Clear();
                foreach (var fileitem in filelist)
                {
                    var flag = false;
                    // Row 7 is the last label row. A file that would go past it stops the loop
                    // with a message.
                    if (irow > 7)
                    {
                        MessageBox.Show(this, "以添加至允许的最大工程数！！！", "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }
                    else if (fileitem.filepath.ToLower().IndexOf(".zaojiaentity") > 0 || fileitem.filepath.ToLower().IndexOf(".zaojiaweb") > 0)
                    {
                        //开始解析验证文件

                        XmProject_Data xmproda = new XmProject_Data(true);

                        GcOpenSaveInterface gosi = new GcOpenSaveInterface();

                        frmJieShouTBWJWSh fs = new frmJieShouTBWJWSh();
                        xmproda = fs.OpenProject(fileitem.filepath);

                        // The dialog is filled from the opened project, and its `ListGcGuid` holds
                        // the GcGuids the user picks.
                        SelectHgcz shc = new SelectHgcz();
                        shc.initHgcz(xmproda);
                        // Only the first file of the call asks the user. Any answer other than Yes
                        // breaks the loop, so the remaining files are not read and no message is
                        // shown.
                        if (caozuoguid.Count == 0)
                        {
                            flag = shc.ShowDialog(this) == System.Windows.Forms.DialogResult.Yes;
                            if (!flag)
                            {
                                break;
                            }
                        }
                        // Later files map the stored positions to their own entries. For example,
                        // picks at positions 3 and 5 of the first file make this file take its
                        // `gGcList[3]` and `gGcList[5]`, so the files must list their sub-projects
                        // in the same order.
                        if (caozuoguid.Any())
                        {
                            shc.ListGcGuid = caozuoguid.Select(h => xmproda.gGcList[h].GcGuid).ToList();
                        }
                        else
                        {
                            // Stores the position of each picked GcGuid in this file's list for
                            // reuse by the next files.
                            caozuoguid = shc.ListGcGuid.Select
                               (h => xmproda.gGcList.IndexOf(xmproda.gGcList.FirstOrDefault(m => m.GcGuid == h))).ToList();
                        }

                        #region 插入数据
                        // With nothing picked the row is left untouched and `irow` does not
                        // advance.
                        if (shc.ListGcGuid.Any())
                        {
                            var sName = fileitem.filename;
                            decimal _gczj;
                            _gczj = 0;
                            foreach (var item in shc.ListGcGuid)
                            {
                                ZaoJia_Property zzjproperty = null;
                                zzjproperty = xmproda.gGcList.FirstOrDefault(h => h.GcGuid == item);
                                if (zzjproperty != null)
                                {
                                    // Decodes the sub-project's data before its `Zzj` is read and
                                    // before it is kept.
                                    GcOpenSave.DeserializeDWGC(zzjproperty, true, false, true);//解析指标数据

                                    //添加第一个为总造价文件
                                    if (fileitem.ZaojiaProperty == null)
                                    {
                                        fileitem.ZaojiaProperty = zzjproperty;
                                        fileitem.rowindex = irow;
                                        fileitem.gczj = zzjproperty.Zzj;
                                        fileitem.xmcz = false;
                                    }

                                    // The row shows the sum while `gczj` keeps only the first
                                    // value. With picks of 100 and 250, the grid shows 350 and
                                    // `gczj` is 100.
                                    _gczj += zzjproperty.Zzj;
                                    fileitem.ZaojiaProperty_List.Add(zzjproperty);
                                    fileitem.xmproda = xmproda;
                                }
                            }
                            // Writes into the current row and moves on. The next file of this call
                            // goes into the row below.
                            RowdesSet(gridFiles.Rows[irow], irow, sName, _gczj, fileitem);
                            gridFiles.AutoSizeRow(irow);
                            irow++;
                        }


                        #endregion
                    }
                    else if (fileitem.filepath.ToLower().EndsWith(".zaojia"))//读取组价文件
                    {
                        //直接读造价文件
                        WinModels.XmProject_Data xmpro = new WinModels.XmProject_Data(true);

                        GcOpenSave.DeserializeXmProject(fileitem.filepath, ref xmpro, true, true, false);

                        // Uses entry 2 of the list, so the file must hold at least three entries.
                        // Its `Zzj` becomes the row total.
                        GcOpenSave.DeserializeDWGC(xmpro.gGcList[2], true, false, true);//把第二条强制解析
                        var _gczj = xmpro.gGcList[2].Zzj;

                        // `wintowin` builds a current-model property from the template and copies
                        // this entry into it.
                        var ZaojiaMain = wintowin(xmpro.gGcList[2]);

                        #region 把Prokk指标转化为win指标

                        // The template is loaded afresh for each file, so every file gets its own
                        // copy of entries 0 and 1 to fill.
                        string filename = DirHelper.DataDir + "_Data//ProKK.gczb";

                        XmProject_Data aa = new XmProject_Data(true);

                        GcOpenSaveInterface bb = new GcOpenSaveInterface();

                        //初始数据模板
                        if (!GcOpenSave.DeserializeXmProject(filename, ref aa, true, true, null))
                        {
                            return;
                        }

                        // True until the first `Lb` 2 entry has been written, so that entry
                        // overwrites template entry 1 and later ones are cloned.
                        bool f = true;

                        // `Lb` 3 entries are skipped here because the converted main entry is
                        // appended afterwards. Every other entry is copied onto template entry 0,
                        // so when there are several, the last one's values are the ones kept.
                        foreach (var nItem in xmpro.gGcList)
                        {
                            if (nItem.Lb == 3)
                            {
                                continue;
                            }

                            if (nItem.Lb == 2)
                            {
                                InsertPropertyToDb(aa, nItem, f);
                                f = false;
                                continue;
                            }
                            Trans2DBProperty(nItem, aa.gGcList[0]);
                            ConvertTo_ZaoJia_Property_C233(aa.gGcList[0], nItem);
                        }

                        #endregion
                        // This kind yields one sub-project, so the list holds only the main entry
                        // and the row total equals `gczj`.
                        fileitem.ZaojiaProperty = ZaojiaMain;
                        fileitem.ZaojiaProperty_List.Add(ZaojiaMain);
                        fileitem.rowindex = irow;
                        fileitem.gczj = _gczj;
                        fileitem.xmcz = false;
                        fileitem.xmproda = aa;

                        // Appended last so the merged project contains the converted entry next to
                        // the converted template entries.
                        aa.gGcList.Add(ZaojiaMain);

                        RowdesSet(gridFiles.Rows[irow], irow, fileitem.filename, _gczj, fileitem);
                        gridFiles.AutoSizeRow(irow);
                        irow++;
                    }
                    else if (fileitem.filepath.ToLower().IndexOf(".zaojiaventity") > 0)
                    {
                        //开始解析验证文件
                        WinModels.XmProject_Data xmproda = new WinModels.XmProject_Data(true);

                        GcOpenSave.DeserializeXmProject(fileitem.filepath, ref xmproda, true, true, false);//直接读取造价文件

                        #region 把Prokk指标转化为win指标

                        string filename = DirHelper.DataDir + "_Data//ProKK.gczb";

                        XmProject_Data aa = new XmProject_Data(true);

                        GcOpenSaveInterface bb = new GcOpenSaveInterface();

                        //初始数据模板
                        if (!GcOpenSave.DeserializeXmProject(filename, ref aa, true, true, null))
                        {
                            return;
                        }

                        bool f = true;

                        // Unlike the ".zaojia" branch, each `Lb` 3 entry leaves a placeholder
                        // holding only its GcGuid, so its position in `aa` is kept for the swap
                        // below.
                        foreach (var nItem in xmproda.gGcList)
                        {
                            if (nItem.Lb == 3)
                            {
                                aa.gGcList.Add(new ZaoJia_Property { GcGuid = nItem.GcGuid, Lb = 3 });
                                continue;
                            }

                            if (nItem.Lb == 2)
                            {
                                InsertPropertyToDb(aa, nItem, f);
                                f = false;
                                continue;
                            }
                            Trans2DBProperty(nItem, aa.gGcList[0]);
                            ConvertTo_ZaoJia_Property_C233(aa.gGcList[0], nItem);
                        }

                        #endregion

                        // Same selection and reuse rules as the first branch, applied to the Win
                        // model list.
                        SelectHgcz shc = new SelectHgcz();
                        shc.initHgcz(xmproda);
                        if (caozuoguid.Count == 0)
                        {
                            flag = shc.ShowDialog(this) == System.Windows.Forms.DialogResult.Yes;
                            if (!flag)
                            {
                                break;
                            }
                        }

                        if (caozuoguid.Any())
                        {
                            shc.ListGcGuid = caozuoguid.Select(h => xmproda.gGcList[h].GcGuid).ToList();
                        }
                        else
                        {
                            caozuoguid = shc.ListGcGuid.Select
                               (h => xmproda.gGcList.IndexOf(xmproda.gGcList.FirstOrDefault(m => m.GcGuid == h))).ToList();
                        }

                        #region 插入数据
                        if (shc.ListGcGuid.Any())
                        {
                            var sName = fileitem.filename;
                            decimal _gczj;
                            _gczj = 0;

                            // Set before the loop so the converted template list is what
                            // `btnOk_Click` later copies.
                            fileitem.xmproda = aa;

                            foreach (var item in shc.ListGcGuid)
                            {
                                WinModels.ZaoJia_Property zzjproperty = xmproda.gGcList.FirstOrDefault(h => h.GcGuid == item);
                                if (zzjproperty != null)
                                {
                                    GcOpenSave.DeserializeDWGC(zzjproperty, true, false, true);//解析指标数据
                                    // Each picked sub-project is converted to the current model
                                    // and initialised before it is stored.
                                    ZaoJia_Property ZaojiaMain = wintowin(zzjproperty);
                                    GcDataInitialFile.GcDtInitial(ZaojiaMain, true);
                                    //添加第一个为总造价文件
                                    if (fileitem.ZaojiaProperty == null)
                                    {
                                        fileitem.rowindex = irow;
                                        fileitem.gczj = zzjproperty.Zzj;
                                        fileitem.ZaojiaProperty = ZaojiaMain;
                                        fileitem.xmcz = false;
                                    }

                                    #region 调整匹配的工程
                                    // Swaps the placeholder for the converted entry at the same
                                    // position. Insert puts the new entry at, say, index 4, which
                                    // pushes the placeholder to 5, and Remove then drops it.
                                    // Placeholders of sub-projects that were not picked stay until
                                    // `btnOk_Click` removes them.
                                    var gcpro = aa.gGcList.FirstOrDefault(h => h.GcGuid == item);
                                    if (gcpro != null)
                                    {
                                        aa.gGcList.Insert(aa.gGcList.IndexOf(gcpro), ZaojiaMain);
                                        aa.gGcList.Remove(gcpro);
                                    }
                                    #endregion

                                    // Row total is the sum over picked sub-projects, as in the
                                    // first branch.
                                    _gczj += zzjproperty.Zzj;
                                    fileitem.ZaojiaProperty_List.Add(ZaojiaMain);                                  
                                }
                            }
                            RowdesSet(gridFiles.Rows[irow], irow, sName, _gczj, fileitem);
                            gridFiles.AutoSizeRow(irow);
                            irow++;
                        }
                        #endregion

                    }
                    else if (fileitem.filepath.ToLower().IndexOf(".gczb") > 0)//国标
                    {
                        //开始解析验证文件
                        XmProject_Data xmproda = new XmProject_Data(true);

                        frmJieShouTBWJSL fs = new frmJieShouTBWJSL();
                        xmproda = fs.ImportFromFile(fileitem.filepath);

                        SelectHgcz shc = new SelectHgcz();
                        shc.initHgcz(xmproda);
                        if (caozuoguid.Count == 0)
                        {
                            flag = shc.ShowDialog(this) == System.Windows.Forms.DialogResult.Yes;
                            if (!flag)
                            {
                                break;
                            }
                        }

                        if (caozuoguid.Any())
                        {
                            shc.ListGcGuid = caozuoguid.Select(h => xmproda.gGcList[h].GcGuid).ToList();
                        }
                        else
                        {
                            caozuoguid = shc.ListGcGuid.Select
                               (h => xmproda.gGcList.IndexOf(xmproda.gGcList.FirstOrDefault(m => m.GcGuid == h))).ToList();
                        }

                        #region 插入数据
                        if (shc.ListGcGuid.Any())
                        {
                            var sName = fileitem.filename;
                            decimal _gczj;
                            _gczj = 0;

                            // The picked entries belong to the imported project itself, so
                            // `btnOk_Click` finds them already in `xmproda` and adds none twice.
                            foreach (var item in shc.ListGcGuid)
                            {
                                ZaoJia_Property zzjproperty = null;

                                zzjproperty = xmproda.gGcList.FirstOrDefault(h => h.GcGuid == item);
                                if (zzjproperty != null)
                                {
                                    GcOpenSave.DeserializeDWGC(zzjproperty, true, false, true);//解析指标数据

                                    //添加第一个为总造价文件
                                    if (fileitem.ZaojiaProperty == null)
                                    {
                                        fileitem.ZaojiaProperty = zzjproperty;
                                        fileitem.rowindex = irow;
                                        fileitem.gczj = zzjproperty.Zzj;
                                        fileitem.xmcz = false;
                                    }
                                    _gczj += zzjproperty.Zzj;
                                    fileitem.ZaojiaProperty_List.Add(zzjproperty);

                                    fileitem.xmproda = xmproda;
                                }
                            }
                            RowdesSet(gridFiles.Rows[irow], irow, sName, _gczj, fileitem);
                            gridFiles.AutoSizeRow(irow);
                            irow++;
                        }
                        #endregion

                    }
                    else if(fileitem.filepath.ToLower().IndexOf(".zaojiaweb") > 0)
                    {
                        WpfModels.XmProject_Data xmproda = new WpfModels.XmProject_Data(true);

                        GcOpenSave.DeserializeXmProject(fileitem.filepath, ref xmproda, true, true, false);//直接读取造价文件
                        GcOpenSave.DeserializeDWGC(xmproda.gGcList[2], true, false, true);
                        var _gczj = xmproda.gGcList[2].Zzj;

                        var ZaojiaMain = wintowin(xmproda.gGcList[2]);

                        #region 把Prokk指标转化为win指标

                        string filename = DirHelper.DataDir + "_Data//ProKK.gczb";

                        XmProject_Data aa = new XmProject_Data(true);

                        GcOpenSaveInterface bb = new GcOpenSaveInterface();

                        //初始数据模板
                        if (!GcOpenSave.DeserializeXmProject(filename, ref aa, true, true, null))
                        {
                            return;
                        }

                        bool f = true;

                        foreach (var nItem in xmproda.gGcList)
                        {
                            if (nItem.Lb == 3)
                            {
                                continue;
                            }

                            if (nItem.Lb == 2)
                            {
                                InsertPropertyToDb(aa, nItem, f);
                                f = false;
                                continue;
                            }
                            Trans2DBProperty(nItem, aa.gGcList[0]);
                            ConvertTo_ZaoJia_Property_C233(aa.gGcList[0], nItem);
                        }

                        #endregion
                        fileitem.ZaojiaProperty = ZaojiaMain;
                        fileitem.ZaojiaProperty_List.Add(ZaojiaMain);
                        fileitem.rowindex = irow;
                        fileitem.gczj = _gczj;
                        fileitem.xmcz = false;
                        fileitem.xmproda = aa;

                        aa.gGcList.Add(ZaojiaMain);

                        RowdesSet(gridFiles.Rows[irow], irow, fileitem.filename, _gczj, fileitem);
                        gridFiles.AutoSizeRow(irow);
                        irow++;
                    }

                    else if (fileitem.filepath.ToLower().IndexOf(".zaojiaweb") > 0)
                    {

                        WpfModels.XmProject_Data xmproda = new WpfModels.XmProject_Data(true);                      
                        GcOpenSave.DeserializeXmProject(fileitem.filepath, ref xmproda, true, true, false);//直接读取造价文件

                        #region 把Prokk指标转化为win指标

                        string filename = DirHelper.DataDir + "_Data//ProKK.gczb";

                        XmProject_Data aa = new XmProject_Data(true);

                        GcOpenSaveInterface bb = new GcOpenSaveInterface();

                        //初始数据模板
                        if (!GcOpenSave.DeserializeXmProject(filename, ref aa, true, true, null))
                        {
                            return;
                        }

                        bool f = true;

                        foreach (var nItem in xmproda.gGcList)
                        {
                            if (nItem.Lb == 3)
                            {
                                aa.gGcList.Add(new ZaoJia_Property { GcGuid = nItem.GcGuid, Lb = 3 });
                                continue;
                            }

                            if (nItem.Lb == 2)
                            {
                                InsertPropertyToDb(aa, nItem, f);
                                f = false;
                                continue;
                            }
                            Trans2DBProperty(nItem, aa.gGcList[0]);
                            ConvertTo_ZaoJia_Property_C233(aa.gGcList[0], nItem);
                        }

                        #endregion

                        SelectHgcz shc = new SelectHgcz();
                        shc.initHgcz(xmproda);
                        if (caozuoguid.Count == 0)
                        {
                            flag = shc.ShowDialog(this) == System.Windows.Forms.DialogResult.Yes;
                            if (!flag)
                            {
                                break;
                            }
                        }

                        if (caozuoguid.Any())
                        {
                            shc.ListGcGuid = caozuoguid.Select(h => xmproda.gGcList[h].GcGuid).ToList();
                        }
                        else
                        {
                            caozuoguid = shc.ListGcGuid.Select
                               (h => xmproda.gGcList.IndexOf(xmproda.gGcList.FirstOrDefault(m => m.GcGuid == h))).ToList();
                        }

                        #region 插入数据
                        if (shc.ListGcGuid.Any())
                        {
                            var sName = fileitem.filename;
                            decimal _gczj;
                            _gczj = 0;

                            fileitem.xmproda = aa;

                            foreach (var item in shc.ListGcGuid)
                            {
                                WpfModels.ZaoJia_Property zzjproperty = null;
                                zzjproperty = xmproda.gGcList.FirstOrDefault(h => h.GcGuid == item);
                                if (zzjproperty != null)
                                {
                                    GcOpenSave.DeserializeDWGC(zzjproperty, true, false, true);//解析指标数据
                                    ZaoJia_Property ZaojiaMain = wintowin(zzjproperty);
                                    GcDataInitialFile.GcDtInitial(ZaojiaMain, true);
                                    //添加第一个为总造价文件
                                    if (fileitem.ZaojiaProperty == null)
                                    {
                                        fileitem.rowindex = irow;
                                        fileitem.gczj = zzjproperty.Zzj;
                                        fileitem.ZaojiaProperty = ZaojiaMain;
                                        fileitem.xmcz = false;
                                    }

                                    #region 调整匹配的工程
                                    var gcpro = aa.gGcList.FirstOrDefault(h => h.GcGuid == item);
                                    if (gcpro != null)
                                    {
                                        aa.gGcList.Insert(aa.gGcList.IndexOf(gcpro), ZaojiaMain);
                                        aa.gGcList.Remove(gcpro);
                                    }
                                    #endregion

                                    _gczj += zzjproperty.Zzj;
                                    fileitem.ZaojiaProperty_List.Add(ZaojiaMain);
                                }
                            }
                            RowdesSet(gridFiles.Rows[irow], irow, sName, _gczj, fileitem);
                            gridFiles.AutoSizeRow(irow);
                            irow++;
                        }
                        #endregion



                    }
                    else
                    {
                        // An unknown extension stops the loop with a message. Rows filled earlier
                        // in the call keep their data.
                        System.Windows.Forms.MessageBox.Show(this,fileitem.filename + "不属于任何工程", "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        return;
                    }


                }

            }
            catch (Exception e)
            {
                // Shows the exception message only. The grid keeps whatever was written before the
                // failure.
                System.Windows.Forms.MessageBox.Show("工程文件加载有误。\n错误详情：" + e.Message, "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
        }

        /// <summary>
        /// 插入工程项目
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="f"></param>
        private void InsertPropertyToDb(XmProject_Data b, WinModels.ZaoJia_Property c, bool f = true)
        {
            // Template entry 1 serves as the pattern for `Lb` 2 items. The first item overwrites
            // it in place, and each later one gets a clone appended at the end. Three items
            // therefore leave entry 1 plus two clones at the end. Same-named properties are copied
            // first and the `DicProperty` values after, so the values from `DicProperty` win.
            if (f)
            {
                Trans2DBProperty(c, b.gGcList[1]);
                ConvertTo_ZaoJia_Property_C233(b.gGcList[1], c);
            }
            else
            {
                var ee = b.gGcList[1].Clone(false);
                b.gGcList.Add(ee);
                Trans2DBProperty(c, ee);
                ConvertTo_ZaoJia_Property_C233(ee, c);
            }
        }

        /// <summary>
        /// 项目转换
        /// </summary>
        /// <param name="b"></param>
        /// <param name="xminfo"></param>
        private void ChangeToXmInfo_win(XmProject_Data b, WinModels.XmProject_Data xminfo)
        {
            // Copies the project header and file info field by field. It then gives the target two
            // fresh GUIDs so it does not share temporary IDs with the source.
            b.IsXm = xminfo.IsXm;
            // Removes the extension text from the name, for example "a.zaojia" becomes "a".
            // `Replace` removes every occurrence of that text, not only the trailing one.
            b.m_name = xminfo.m_name.Replace(Path.GetExtension(xminfo.m_name), "");
            b.m_path = xminfo.m_path;
            b.m_fileinfo.Area = xminfo.m_fileinfo.Area;
            b.m_fileinfo.Bz = xminfo.m_fileinfo.Bz;
            b.m_fileinfo.count = xminfo.m_fileinfo.count;
            b.m_fileinfo.CreateTime = xminfo.m_fileinfo.CreateTime;
            b.m_fileinfo.Czzt = xminfo.m_fileinfo.Czzt;
            b.m_fileinfo.File = xminfo.m_fileinfo.File;
            b.m_fileinfo.FileName = xminfo.m_fileinfo.FileName;
            b.m_fileinfo.Gcmc = xminfo.m_fileinfo.Gcmc;
            b.m_fileinfo.IsXm = xminfo.m_fileinfo.IsXm;
            b.m_fileinfo.Jjff = xminfo.m_fileinfo.Jjff;
            b.m_fileinfo.Pwd = xminfo.m_fileinfo.Pwd;
            b.m_fileinfo.SaveTime = xminfo.m_fileinfo.SaveTime;
            b.m_fileinfo.Zzj = xminfo.m_fileinfo.Zzj;
            b.TempGuid = Guid.NewGuid().ToString();
            b.strTmpXMGuid = Guid.NewGuid().ToString();

        }

        /// <summary>
        /// 处理类型不匹配的问题
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        private void ConvertTo_ZaoJia_Property_C233(ZaoJia_Property b, WinModels.ZaoJia_Property c)
        {
            // Takes `Lb` from the source, then writes every (group key, `Bm`, `Value`) triple of
            // the source's `DicProperty` through `SetValue`.
            b.Lb = c.Lb;
            foreach (var item in c.DicProperty)
            {
                foreach (var bs in item.Value)
                {
                    b.SetValue(item.Key, bs.Bm, bs.Value);
                }

            }
            // For an `Lb` 3 result, one named value gets "(转换)" appended, for example "X" becomes
            // "X(转换)".
            if (b.Lb == 3)
            {
                b.SetValue(StringTable.StringLookup.GetString(1298), StringTable.StringLookup.GetString(31046), b.GetValue(StringTable.StringLookup.GetString(1298), StringTable.StringLookup.GetString(31046)) + "(转换)");
            }
        }

        /// <summary>
        /// 插入工程项目
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        /// <param name="f"></param>
        private void InsertPropertyToDb(XmProject_Data b, WpfModels.ZaoJia_Property c, bool f = true)
        {
            // Same as the Win overload: the first `Lb` 2 item fills template entry 1 and later
            // ones fill clones appended at the end.
            if (f)
            {
                Trans2DBProperty(c, b.gGcList[1]);
                ConvertTo_ZaoJia_Property_C233(b.gGcList[1], c);
            }
            else
            {
                var ee = b.gGcList[1].Clone(false);
                b.gGcList.Add(ee);
                Trans2DBProperty(c, ee);
                ConvertTo_ZaoJia_Property_C233(ee, c);
            }
        }

        /// <summary>
        /// 处理类型不匹配的问题
        /// </summary>
        /// <param name="b"></param>
        /// <param name="c"></param>
        private void ConvertTo_ZaoJia_Property_C233(ZaoJia_Property b, WpfModels.ZaoJia_Property c)
        {
            // Same copy as the Win overload. The `Lb` 3 suffix here comes from the string table
            // instead of a literal.
            b.Lb = c.Lb;
            foreach (var item in c.DicProperty)
            {
                foreach (var bs in item.Value)
                {
                    b.SetValue(item.Key, bs.Bm, bs.Value);
                }

            }
            if (b.Lb == 3)
            {
                b.SetValue(StringTable.StringLookup.GetString(1298), StringTable.StringLookup.GetString(31046), b.GetValue(StringTable.StringLookup.GetString(1298), StringTable.StringLookup.GetString(31046)) + StringTable.StringLookup.GetString(31072));
            }
        }

        /// <summary>
        /// 给当前行赋值
        /// </summary>
        /// <param name="row"></param>
        /// <param name="irow"></param>
        /// <param name="filename"></param>
        /// <param name="row5"></param>
        /// <param name="filezjinfo"></param>
        private void RowdesSet(Row row, int irow, string filename, decimal row5, fileinfo filezjinfo)
        {
            //添加索引
            row[StringTable.StringLookup.GetString(1938)] = irow;
            //添加工程名
            row[StringTable.StringLookup.GetString(6716)] = filename;

            //添加工程造价
            row[StringTable.StringLookup.GetString(31086)] = row5;

            //标记添加的文件
            row[StringTable.StringLookup.GetString(23440)] = filezjinfo;


        }

        /// <summary>
        /// 编辑是否允许修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridFiles_AfterEdit(object sender, RowColEventArgs e)
        {
            // Only edits to the editable column matter, and they are handled by `OntCellChange`.
            if (e.Col == gridFiles.Cols["是否允许修改"].Index)
            {
                OntCellChange(e.Row);
            }

        }

        /// <summary>
        /// 只允许一个工程可修改
        /// </summary>
        /// <param name="rowindex"></param>
        private void OntCellChange(int rowindex)
        {
            // After this runs, the given row is the only editable one: it is set to true even if
            // the user just unchecked it, and every other data row is set to false. Row 0 is
            // skipped because it is the header.
            int i = rowindex;
            gridFiles[i, "是否允许修改"] = true;
            foreach (Row x in gridFiles.Rows)
            {
                if (x.Index != i && x.Index != 0)
                {
                    x["是否允许修改"] = false;
                }

            }
        }

        /// <summary>
        /// 确定合并
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void btnOk_Click(object sender, EventArgs e)
        {
            // Rebuilt from the grid on every click, so rows cleared since the last click are not
            // carried over.
            _filelist.Clear();
            for (int i = 1; i < gridFiles.Rows.Count; i++)
            {
                // Only rows holding a `fileinfo` count, so rows cleared through the menu are left
                // out.
                if(gridFiles.Rows[i][StringTable.StringLookup.GetString(23440)] != null)
                {
                    var item = gridFiles.Rows[i][StringTable.StringLookup.GetString(23440)] as fileinfo;
                    if (item != null)
                    {
                        _filelist.Add(item);
                    }
                }            
            }


            // A merge needs at least two files. With one, nothing changes and the form stays open.
            if (_filelist.Count < 2)
            {
                System.Windows.Forms.MessageBox.Show(this, "不足以合并！", "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            // Reads each file's row through its `rowindex`, taking the type label, the editable
            // flag and the hidden column 5 text.
            foreach (var iten in _filelist)
            {
                iten.xmlx = gridFiles[iten.rowindex, StringTable.StringLookup.GetString(30428)].ToString();
                if (gridFiles[iten.rowindex, "是否允许修改"] != null) iten.xmcz = (bool)gridFiles[iten.rowindex, "是否允许修改"];
                if (gridFiles[iten.rowindex, 5] != null) iten.shenheDw = (string)gridFiles[iten.rowindex, 5];
            }

            // At least one file must be editable. `OntCellChange` keeps this to at most one row.
            if (_filelist.All(h => h.xmcz == false))
            {
                System.Windows.Forms.MessageBox.Show(this, "不允许修改的文件无法合并！", "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }

            #region 合并工程
            // Loaded only when the constructor received no target.
            if (xmproject == null)
            {
                GcOpenSaveInterface.DeserializeXmProject_Compare_Inter(DirHelper.DataDir + "_Data//ProKK.gczb", ref xmproject, true, true);
            }

            // Cleared so that pressing OK again after a failed check does not add the same files
            // twice.
            xmproject.ListXmpro.Clear();

            foreach (var _filezj in _filelist)
            {
                // One project per file, carrying its type, editable flag, path, name and total
                // along with all entries loaded by `readinfo`.
                XmProject_Data xmproNew = new XmProject_Data(true);//要合并的造价文件 


                xmproNew.xmlx = _filezj.xmlx;
                xmproNew.xmcz = _filezj.xmcz;
                xmproNew.filepath = _filezj.filepath;
                xmproNew.filename = _filezj.filename;
                xmproNew.gczj = _filezj.gczj;
                xmproNew.gGcList.AddRange(_filezj.xmproda.gGcList);

                // Adds picked sub-projects the copied list lacks. In the branches that added them
                // to `xmproda` or to the template list already, this finds none.
                var hc = _filezj.ZaojiaProperty_List.Where(h => !xmproNew.gGcList.Contains(h)).ToList();

                if (hc.Any())
                {
                    xmproNew.gGcList.AddRange(hc);
                } 

                // Drops `Lb` 3 entries that were not picked. This removes leftover placeholders
                // and unpicked sub-projects from ".zaojiaventity" and ".gczb" files.
                xmproNew.gGcList.RemoveAll(h => h.Lb == 3 && !_filezj.ZaojiaProperty_List.Contains(h));


                if (isnew == true)
                {
                    xmproject.m_path = _filezj.filepath;
                    xmproject.m_name = _filezj.filename;
                }

                // Rebuilds parent and child links after entries have been added and removed.
                GcDataArrange.ResetChildAndParent(xmproNew.gGcList);
                xmproject.ListXmpro.Add(xmproNew);
            }
            #endregion

            #region 查找错误工程
            // Each project must contain an `Lb` 1 entry. The first one without it is named by its
            // type label and OK stops, leaving `isConfirmed` false.
            XmProject_Data xaaa = xmproject.ListXmpro.FirstOrDefault(h => !h.gGcList.Any(m => m.Lb == 1));

            if (xaaa != null)
            {
                System.Windows.Forms.MessageBox.Show(xaaa.xmlx + "不是造价项目文件", "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            #endregion

            GcFuctionHelper.CheckCzFile(_filelist, 1);

            #region  获得控制价文件后缀名
            // Collects the distinct lowercase extensions, each followed by "、". Files a.gczb and
            // b.zaojia give ".gczb、.zaojia、".
            var houzui = "";

            foreach (var item in xmproject.ListXmpro.Where(h => h.filepath != null))
            {
                if (!houzui.Contains(Path.GetExtension(item.filepath).ToLower() + "、"))
                {
                    houzui = houzui + Path.GetExtension(item.filepath).ToLower() + "、";
                }
            }
            var gcTXbID = 0;

            // Counts how many of two extension groups occur. The "、" after ".zaojia" keeps
            // ".zaojiaweb" and ".zaojiaventity" from counting as ".zaojia".
            if (houzui.Contains(".gczb") || houzui.Contains(".zaojiaweb") || houzui.Contains(".zaojiaweb")) gcTXbID++;
            if (houzui.Contains(".指标文件") || houzui.Contains(".zaojiaventity") || houzui.Contains(".zaojia、")) gcTXbID++;


            // Both groups present means mixed types. ".gczb、.zaojia、" scores 2 and is refused,
            // while ".zaojia、.zaojiaventity、" scores 1 and is allowed.
            if (gcTXbID >= 2)
            {
                System.Windows.Forms.MessageBox.Show(this, "该合并文件存在类型：" + houzui, "提示", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return;
            }
            #endregion

            // The extension list is stored on `xmproject` so the caller can see which file types
            // were merged.
            xmproject.SetValue(StringTable.StringLookup.GetString(10834), StringTable.StringLookup.GetString(31046), houzui);
            isConfirmed = true;
            this.Close();
        }

        /// <summary>
        /// 右键取消全部添加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridFiles_MouseUp(object sender, MouseEventArgs e)
        {
            // Right-clicking a data row opens the clear menu at the cursor. The grid fills the
            // form from (0,0), so grid and form coordinates match.
            if(e.Button== MouseButtons.Right)
            {
                if (gridFiles.Row>0)
                {
                    contextMenuStrip3.Show(this, e.Location);
                }
            }        
        }


        /// <summary>
        /// 验证序号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridFiles_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            // Keeps column 0 equal to the row number during drawing. It rewrites the cell when the
            // cell is empty or holds another number, which keeps rows numbered after clears.
            if (e.Row == 0) return;
            C1FlexGrid dt = sender as C1FlexGrid;
            if (dt.Rows[e.Row][0] == null || dt.Rows[e.Row][0].ToString().StringToInt() != e.Row)
            {
                dt.Rows[e.Row][0] = e.Row;
            }
        }

        /// <summary>
        /// 清除选中行的文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuItemClear_Click(object sender, EventArgs e)
        {
            // Clears every selected data row, not only the current one. The grid uses `ListBox`
            // selection, so several rows can be selected.
            if (gridFiles.Row < 1)
                return;
            for (int i = 1; i < gridFiles.Rows.Count; i++)
            {
                if (gridFiles.Rows[i].Selected)
                {
                    RowdesSet(gridFiles.Rows[i], i, "", 0, null);
                }
            }
        }

        /// <summary>
        /// 添加文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gridFiles_Click(object sender, EventArgs e)
        {
            // Acts only on the editable column and the file column. Clicks anywhere else do
            // nothing.
            if (gridFiles.Row < 1)
                return;
            if (gridFiles.Cols[gridFiles.Col].Name != "是否允许修改" && gridFiles.Cols[gridFiles.Col].Name != "已选择文件") return;

            try
            {
                this.Cursor = Cursors.WaitCursor;
                if (gridFiles.Cols[gridFiles.Col].Name == "是否允许修改")
                {
                    OntCellChange(gridFiles.Row);
                }
                if (gridFiles.Cols[gridFiles.Col].Name == "已选择文件")
                {
                    // Verification mode is used only when the box is checked (it starts checked)
                    // and the row is "合并工程" or "追加工程". It then loads the chosen file into both
                    // rows 1 and 2.
                    bool isYz = false;
                    if (checkBox1.Checked)
                    {
                        if (gridFiles.Rows[gridFiles.Row][StringTable.StringLookup.GetString(30428)].ToString() == "合并工程" || gridFiles.Rows[gridFiles.Row][StringTable.StringLookup.GetString(30428)].ToString() == "追加工程")
                        {
                            isYz = true;
                        }
                    }
                    OpenImportFile(isYz);
                }
            }
            catch { }
            finally
            {
                // The cursor is restored even when the load throws. The empty catch above discards
                // such exceptions without a message.
                this.Cursor = Cursors.Default;
            }
        }


        /// <summary>
        /// 把组价工程属性转换为当前版本的工程属性
        /// </summary>
        /// <param name="xmprodawpf"></param>
        /// <returns></returns>
        public ZaoJia_Property wintowin(WinModels.ZaoJia_Property xmprodawpf)
        {
            // The template is loaded on every call, so each returned property is a separate object
            // taken from a fresh template.
            string filename = DirHelper.DataDir + "_Data//ProKK.gczb";
            XmProject_Data xmpro = new XmProject_Data(true);
            GcOpenSaveInterface bb = new GcOpenSaveInterface();

            //造价文件
            if (!GcOpenSave.DeserializeXmProject(filename, ref xmpro, true, true, null))
            {
                // A template or decode failure returns null to the caller.
                return null;
            }

            ZaoJia_Property zzjproperty = xmpro.gGcList[2];

            if (!GcOpenSave.DeserializeDWGC(zzjproperty, false, false, true))
            {
                return null;
            }

            // Taking the source GcGuid is what lets `readinfo` match the converted entry to its
            // placeholder or pick by GcGuid.
            zzjproperty.GcGuid = xmprodawpf.GcGuid;

            zzjproperty.Lb = 3;

            // This call replaces `Lb` with the source's `Lb`, so the 3 set above remains only when
            // the source is `Lb` 3 as well. It runs before the reflection copy, so same-named
            // properties copied next overwrite any overlapping values.
            ConvertTo_ZaoJia_Property_C233(zzjproperty, xmprodawpf);

            Trans2DBProperty(xmprodawpf, zzjproperty);

            // The totals are set explicitly after the reflection copy, so they hold the source's
            // values whatever that copy did.
            zzjproperty.Zzj = xmprodawpf.Zzj;
            zzjproperty.Zlje = xmprodawpf.Zlje;
            zzjproperty.Zgj = xmprodawpf.Zgj;

            // Each collection is emptied and rebuilt with new current-model objects copied by
            // property name, so no source object ends up in the result.
            zzjproperty.dwgc_data.gGchz.gDicDwhz.Clear();

            foreach (var item in xmprodawpf.dwgc_data.gGchz.gDicDwhz)
            {
                ZaoJia_GC_Dwhz hz = new ZaoJia_GC_Dwhz();
              
                Trans2DBProperty(item, hz);
                zzjproperty.dwgc_data.gGchz.gDicDwhz.Add(hz);
            }

            zzjproperty.dwgc_data.gZhys.gDicFbfx.Clear();
            foreach (var item in xmprodawpf.dwgc_data.gZhys.gDicFbfx)
            {
                CostRecord hz = new CostRecord();
                Trans2DBProperty(item, hz);
                zzjproperty.dwgc_data.gZhys.gDicFbfx.Add(hz);
            }
            // The three `CostRecord` lists get their parent and child links rebuilt from level 0.
            // The `Dwhz`, `RcjHz` and `Qtxm` lists are added without relinking.
            Dwgc_Data.ResetChildAndParent(0, zzjproperty.dwgc_data.gZhys.gDicFbfx);

            zzjproperty.dwgc_data.gZhys.gDicZjCsxm.Clear();
            foreach (var item in xmprodawpf.dwgc_data.gZhys.gDicZjCsxm)
            {
                CostRecord hz = new CostRecord();
                Trans2DBProperty(item, hz);
                zzjproperty.dwgc_data.gZhys.gDicZjCsxm.Add(hz);
            }
            Dwgc_Data.ResetChildAndParent(0, zzjproperty.dwgc_data.gZhys.gDicZjCsxm);

            zzjproperty.dwgc_data.gZhys.gDicDjCsxm.Clear();
            foreach (var item in xmprodawpf.dwgc_data.gZhys.gDicDjCsxm)
            {
                CostRecord hz = new CostRecord();
                Trans2DBProperty(item, hz);
                zzjproperty.dwgc_data.gZhys.gDicDjCsxm.Add(hz);
            }
            Dwgc_Data.ResetChildAndParent(0, zzjproperty.dwgc_data.gZhys.gDicDjCsxm);

            zzjproperty.dwgc_data.gGchz.gDicRcjHz.Clear();
            foreach (var item in xmprodawpf.dwgc_data.gGchz.gDicRcjHz)
            {
                ZaoJia_GC_RcjHz hz = new ZaoJia_GC_RcjHz();
                Trans2DBProperty(item, hz);
                zzjproperty.dwgc_data.gGchz.gDicRcjHz.Add(hz);
            }

            zzjproperty.dwgc_data.gQtxm.gDicQtxm.Clear();
            foreach (var item in xmprodawpf.dwgc_data.gQtxm.gDicQtxm)
            {
                ZaoJia_GC_Qtxm hz = new ZaoJia_GC_Qtxm();
                Trans2DBProperty(item, hz);
                zzjproperty.dwgc_data.gQtxm.gDicQtxm.Add(hz);
            }

            return zzjproperty;
        }

        /// <summary>
        /// 把wpf版本工程属性转换为当前版本的工程属性
        /// </summary>
        /// <param name="xmprodawpf"></param>
        /// <returns></returns>
        public ZaoJia_Property wintowin(WpfModels.ZaoJia_Property xmprodawpf)
        {
            // Same steps as the Win overload, except the provisional sum in `Zlje` comes from the
            // source's other-item rows.
            string filename = DirHelper.DataDir + "_Data//ProKK.gczb";
            XmProject_Data xmpro = new XmProject_Data(true);
            GcOpenSaveInterface bb = new GcOpenSaveInterface();

            //造价文件
            if (!GcOpenSave.DeserializeXmProject(filename, ref xmpro, true, true, null))
            {
                return null;
            }

            ZaoJia_Property zzjproperty = xmpro.gGcList[2];

            if (!GcOpenSave.DeserializeDWGC(zzjproperty, false, false, true))
            {
                return null;
            }

            zzjproperty.GcGuid = xmprodawpf.GcGuid;

            zzjproperty.Lb = 3;

            ConvertTo_ZaoJia_Property_C233(zzjproperty, xmprodawpf);

            Trans2DBProperty(xmprodawpf, zzjproperty);

            zzjproperty.Zzj = xmprodawpf.Zzj;
            // The provisional sum is the total `Je` of `Qtxm` rows whose `Xmlb` is "暂列金额". Rows of
            // 1000 and 500 give 1500, and none gives 0.
            zzjproperty.Zlje = xmprodawpf.dwgc_data.gQtxm.gDicQtxm.Where(h => h.Xmlb == "暂列金额").Sum(h => h.Je);
            zzjproperty.Zgj = xmprodawpf.Zgj;

            zzjproperty.dwgc_data.gGchz.gDicDwhz.Clear();

            foreach (var item in xmprodawpf.dwgc_data.gGchz.gDicDwhz)
            {
                ZaoJia_GC_Dwhz hz = new ZaoJia_GC_Dwhz();

                Trans2DBProperty(item, hz);
                zzjproperty.dwgc_data.gGchz.gDicDwhz.Add(hz);
            }

            zzjproperty.dwgc_data.gZhys.gDicFbfx.Clear();
            foreach (var item in xmprodawpf.dwgc_data.gZhys.gDicFbfx)
            {
                CostRecord hz = new CostRecord();
                Trans2DBProperty(item, hz);
                zzjproperty.dwgc_data.gZhys.gDicFbfx.Add(hz);
            }
            Dwgc_Data.ResetChildAndParent(0, zzjproperty.dwgc_data.gZhys.gDicFbfx);

            zzjproperty.dwgc_data.gZhys.gDicZjCsxm.Clear();
            foreach (var item in xmprodawpf.dwgc_data.gZhys.gDicZjCsxm)
            {
                CostRecord hz = new CostRecord();
                Trans2DBProperty(item, hz);
                zzjproperty.dwgc_data.gZhys.gDicZjCsxm.Add(hz);
            }
            Dwgc_Data.ResetChildAndParent(0, zzjproperty.dwgc_data.gZhys.gDicZjCsxm);

            zzjproperty.dwgc_data.gZhys.gDicDjCsxm.Clear();
            foreach (var item in xmprodawpf.dwgc_data.gZhys.gDicDjCsxm)
            {
                CostRecord hz = new CostRecord();
                Trans2DBProperty(item, hz);
                zzjproperty.dwgc_data.gZhys.gDicDjCsxm.Add(hz);
            }
            Dwgc_Data.ResetChildAndParent(0, zzjproperty.dwgc_data.gZhys.gDicDjCsxm);

            zzjproperty.dwgc_data.gGchz.gDicRcjHz.Clear();
            foreach (var item in xmprodawpf.dwgc_data.gGchz.gDicRcjHz)
            {
                ZaoJia_GC_RcjHz hz = new ZaoJia_GC_RcjHz();
                Trans2DBProperty(item, hz);
                zzjproperty.dwgc_data.gGchz.gDicRcjHz.Add(hz);
            }

            zzjproperty.dwgc_data.gQtxm.gDicQtxm.Clear();
            foreach (var item in xmprodawpf.dwgc_data.gQtxm.gDicQtxm)
            {
                ZaoJia_GC_Qtxm hz = new ZaoJia_GC_Qtxm();
                Trans2DBProperty(item, hz);
                zzjproperty.dwgc_data.gQtxm.gDicQtxm.Add(hz);
            }

            return zzjproperty;
        }

        /// <summary>
        /// 按同名属性复制值
        /// </summary>
        /// <param name="oSource"></param>
        /// <param name="newSource"></param>
        private void Trans2DBProperty<T1, T2>(T1 oSource, T2 newSource)
        {
            // Matches the public properties of both types by name, skips targets without a setter,
            // and passes each value through `SetValue` as a string.
            string tempSource = string.Empty;
            System.Reflection.PropertyInfo[] propsOne = typeof(T2).GetProperties();
            System.Reflection.PropertyInfo[] propsTwo = typeof(T1).GetProperties();

            var newEntityInfo = from c1 in propsOne
                                join c2 in propsTwo on new { c1.Name } equals new { c2.Name }
                                select new { c1, c2 };// 只返回相同属性名的对象

            foreach (var item in newEntityInfo.ToList())
            {
                if (!item.c1.CanWrite) { continue; }
                tempSource = "";
                // A null source value becomes "". For a numeric, date or bool target the `Convert`
                // call in `SetValue` then throws `FormatException`, which reaches the caller.
                if (item.c2.GetValue(oSource, null) != null)
                {
                    // Values go through `ToString` and back through `Convert`, both using the
                    // current culture. For example, decimal 12.5 becomes "12.5" and then 12.5
                    // again.
                    tempSource = item.c2.GetValue(oSource, null).ToString();
                }
                SetValue(newSource, item.c1, tempSource);
            }
        }

        /// <summary>
        /// 根据属性的类型来赋值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="entity"></param>
        /// <param name="pi"></param>
        /// <param name="Value"></param>
        public void SetValue<T>(T entity, PropertyInfo pi, string Value)
        {
            // Picks the conversion from the full type name of the target property. Each branch
            // also accepts a second name taken from the string table, and a type matching no
            // branch leaves the target unchanged.
            string valueType = pi.PropertyType.ToString();

            if (valueType == "System.String")
            {
                pi.SetValue(entity, Convert.ToString(Value), null); //字符串类型
            }
            else if (valueType == "System.Int32" || valueType == StringTable.StringLookup.GetString(7584))
            {
                pi.SetValue(entity, Convert.ToInt32(Value), null); //整数类型
            }
            else if (valueType == "System.Decimal" || valueType == StringTable.StringLookup.GetString(7972))
            {
                pi.SetValue(entity, Convert.ToDecimal(Value), null); //浮点数类型(带小数点)
            }
            else if (valueType == "System.DateTime" || valueType == StringTable.StringLookup.GetString(7390))
            {
                pi.SetValue(entity, Convert.ToDateTime(Value), null); //日期型
            }
            else if (valueType == "System.Boolean" || valueType == StringTable.StringLookup.GetString(8172))
            {
                pi.SetValue(entity, Convert.ToBoolean(Value), null); //Bool型
            }
            else if (valueType == "System.Int16" || valueType == StringTable.StringLookup.GetString(7490))
            {
                pi.SetValue(entity, Convert.ToInt16(Value), null); //短整数型
            }
            else if (valueType == "System.Int64" || valueType == StringTable.StringLookup.GetString(7678))
            {
                pi.SetValue(entity, Convert.ToInt64(Value), null); //长整数型
            }
            else if (valueType == "System.UInt64" || valueType == StringTable.StringLookup.GetString(7774))
            {
                pi.SetValue(entity, Convert.ToUInt64(Value), null); //正长整数型
            }
            else if (valueType == "System.Double" || valueType == StringTable.StringLookup.GetString(8072))
            {
                pi.SetValue(entity, Convert.ToDouble(Value), null); //浮点数型
            }
            else if (valueType == "System.Single" || valueType == StringTable.StringLookup.GetString(8382))
            {
                pi.SetValue(entity, Convert.ToSingle(Value), null); //单精度浮点型
            }
            else if (valueType == "System.Byte[]" || valueType == StringTable.StringLookup.GetString(7872))
            {
                pi.SetValue(entity, Convert.FromBase64String(Value), null); //字节数组
            }
            else if (valueType == "System.Drawing.Font")
            {
                pi.SetValue(entity, (FontStyle)Enum.Parse(typeof(FontStyle), Value, true), null); //字体类型
            }
            else if (valueType == "System.Drawing.Color")
            {
                // A Color is read from four comma-separated numbers in A,R,G,B order. For example,
                // "255,10,20,30" gives alpha 255 and red 10, green 20, blue 30.
                string[] v = Value.Split(',');
                if (v.Count() == 4)
                {
                    pi.SetValue(entity, Color.FromArgb(Convert.ToByte(v[0]), Convert.ToByte(v[1]), Convert.ToByte(v[2]), Convert.ToByte(v[3])), null);
                }
                else
                {
                    pi.SetValue(entity, Value ?? "", null);
                }
                //颜色类型
            }
            else if (valueType == "C1.Win.C1Input.Enums.Visibility")
            {
                // Only "MyDataFormat" and "TimeSpan" map to their own members. Any other text,
                // including "", sets `Normal`.
                if (Value == "MyDataFormat") { pi.SetValue(entity, C1.Win.C1Input.Enums.Visibility.MyDataFormat, null); }
                else if (Value == "TimeSpan") { pi.SetValue(entity, C1.Win.C1Input.Enums.Visibility.TimeSpan, null); }
                else { pi.SetValue(entity, C1.Win.C1Input.Enums.Visibility.Normal, null); }
            }
        }

        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closes without touching `isConfirmed`, so the caller sees the dialog as not
            // confirmed.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            // The context menu and the image list were created with `components`, so disposing it
            // releases them.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires the grid's `AfterEdit`, `OwnerDrawCell`, `Click` and
        /// `MouseUp` events. The grid's column layout and styles are read from the form's
        /// resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NewXm));
            this.btnOk = new Button();
            this.btnHidden = new Button();
            this.lblHint = new Label();
            this.contextMenuStrip3 = new ContextMenuStrip(this.components);
            this.menuItemClear = new ToolStripMenuItem();
            this.panelBottom = new Panel();
            this.checkBox1 = new CheckBox();
            this.btnClose = new Button();
            this.gridFiles = new C1FlexGrid();
            this.imageListFile = new ImageList(this.components);
            this.contextMenuStrip3.SuspendLayout();
            this.panelBottom.SuspendLayout();
            ((ISupportInitialize)this.gridFiles).BeginInit();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOk.FlatAppearance.BorderColor = Color.White;
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnOk.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnOk.Location = new Point(671, 11);
            this.btnOk.Name = StringTable.StringLookup.GetString(20874);
            this.btnOk.Size = new Size(98, 32);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = StringTable.StringLookup.GetString(20888);
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnHidden
            // 
            this.btnHidden.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnHidden.FlatAppearance.BorderColor = Color.White;
            this.btnHidden.FlatAppearance.BorderSize = 0;
            this.btnHidden.FlatAppearance.MouseDownBackColor = Color.White;
            this.btnHidden.FlatAppearance.MouseOverBackColor = Color.White;
            this.btnHidden.Location = new Point(393, 11);
            this.btnHidden.Name = StringTable.StringLookup.GetString(31230);
            this.btnHidden.Size = new Size(101, 33);
            this.btnHidden.TabIndex = 1;
            this.btnHidden.Text = StringTable.StringLookup.GetString(11488);
            this.btnHidden.UseVisualStyleBackColor = true;
            this.btnHidden.Visible = false;
            // 
            // lblHint
            // 
            this.lblHint.AutoSize = true;
            this.lblHint.ForeColor = Color.DodgerBlue;
            this.lblHint.Location = new Point(10, 32);
            this.lblHint.Name = StringTable.StringLookup.GetString(17330);
            this.lblHint.Size = new Size(377, 12);
            this.lblHint.TabIndex = 3;
            this.lblHint.Text = StringTable.StringLookup.GetString(31254);
            // 
            // contextMenuStrip3
            // 
            this.contextMenuStrip3.ImageScalingSize = new Size(20, 20);
            this.contextMenuStrip3.Items.AddRange(new ToolStripItem[] { this.menuItemClear });
            this.contextMenuStrip3.Name = StringTable.StringLookup.GetString(31320);
            this.contextMenuStrip3.Size = new Size(165, 30);
            // 
            // menuItemClear
            // 
            this.menuItemClear.Image = Properties.Resources.Delete;
            this.menuItemClear.Name = StringTable.StringLookup.GetString(31358);
            this.menuItemClear.Size = new Size(164, 26);
            this.menuItemClear.Text = StringTable.StringLookup.GetString(31390);
            this.menuItemClear.Click += new EventHandler(this.menuItemClear_Click);
            // 
            // panelBottom
            // 
            this.panelBottom.Controls.Add(this.checkBox1);
            this.panelBottom.Controls.Add(this.btnClose);
            this.panelBottom.Controls.Add(this.lblHint);
            this.panelBottom.Controls.Add(this.btnOk);
            this.panelBottom.Controls.Add(this.btnHidden);
            this.panelBottom.Dock = DockStyle.Bottom;
            this.panelBottom.Location = new Point(0, 297);
            this.panelBottom.Name = StringTable.StringLookup.GetString(16498);
            this.panelBottom.Size = new Size(901, 59);
            this.panelBottom.TabIndex = 4;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = CheckState.Checked;
            this.checkBox1.Location = new Point(12, 6);
            this.checkBox1.Name = StringTable.StringLookup.GetString(31408);
            this.checkBox1.Size = new Size(252, 16);
            this.checkBox1.TabIndex = 6;
            this.checkBox1.Text = StringTable.StringLookup.GetString(31428);
            this.checkBox1.UseVisualStyleBackColor = true;
            // 
            // btnClose
            // 
            this.btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnClose.Location = new Point(791, 11);
            this.btnClose.Name = StringTable.StringLookup.GetString(22296);
            this.btnClose.Size = new Size(98, 32);
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = StringTable.StringLookup.GetString(21850);
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // gridFiles
            // 
            this.gridFiles.ColumnInfo = resources.GetString(StringTable.StringLookup.GetString(31470));
            this.gridFiles.Dock = DockStyle.Fill;
            this.gridFiles.DrawMode = DrawModeEnum.OwnerDraw;
            this.gridFiles.Location = new Point(0, 0);
            this.gridFiles.Name = StringTable.StringLookup.GetString(31508);
            this.gridFiles.Rows.DefaultSize = 20;
            this.gridFiles.Size = new Size(901, 297);
            this.gridFiles.StyleInfo = resources.GetString(StringTable.StringLookup.GetString(31524));
            this.gridFiles.TabIndex = 0;
            this.gridFiles.AfterEdit += new RowColEventHandler(this.gridFiles_AfterEdit);
            this.gridFiles.OwnerDrawCell += new OwnerDrawCellEventHandler(this.gridFiles_OwnerDrawCell);
            this.gridFiles.Click += new EventHandler(this.gridFiles_Click);
            this.gridFiles.MouseUp += new MouseEventHandler(this.gridFiles_MouseUp);
            // 
            // imageListFile
            // 
            this.imageListFile.Images.Add(new Bitmap(16, 16)); // the file icon: a blank placeholder, as the program's other images
            this.imageListFile.TransparentColor = Color.Red;
            this.imageListFile.Images.SetKeyName(0, StringTable.StringLookup.GetString(30412));
            // 
            // NewXm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundColor = Color.White;
            this.ClientSize = new Size(901, 356);
            this.Controls.Add(this.gridFiles);
            this.Controls.Add(this.panelBottom);
            this.Name = StringTable.StringLookup.GetString(31602);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = StringTable.StringLookup.GetString(31616);
            this.contextMenuStrip3.ResumeLayout(false);
            this.panelBottom.ResumeLayout(false);
            this.panelBottom.PerformLayout();
            ((ISupportInitialize)this.gridFiles).EndInit();
            this.ResumeLayout(false);
        }

    }
}
