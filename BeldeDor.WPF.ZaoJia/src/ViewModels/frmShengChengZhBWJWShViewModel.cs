/*
 * Backs a WPF form that gathers unit projects from one or more project files into a grid and
 * exports them as one tender XML document, which is then checked against an XSD schema. The
 * constructor wires the form's buttons and menus to handlers and fills DwgcList from the form's
 * own project; SelFile appends units from a further project file, and DelDwgc, MoveUp and MoveDown
 * reshape the list. Each of those ends with ResetXh and a reassignment of DwgcList so the grid
 * redraws. The move code treats a row with Lb 2 as a header that owns the rows after it with a
 * larger Lb, and keeps such blocks together. BtnCreatZb runs CheckDwgc and CheckXmxx, asks for a
 * target path, builds the header through CreateZbAttributes, appends each Lb 3 unit's data and a
 * JGHF list, saves the file and then validates it.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using Beldedor.Lock;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 生成招标文件视图模型
    /// </summary>
    public class frmShengChengZhBWJWShViewModel : ModelBase
    {
        #region 数据绑定属性
        /// <summary>
        /// 单位工程集合
        /// </summary>
        private ObservableCollection<ZaoJia_Property_Xz> _dwgcList;

        /// <summary>
        /// 生成招标数据视图
        /// </summary>
        private frmShengChengZhBWJWSh ParentView;

        /// <summary>
        /// 所选文件的上级目录
        /// </summary>
        private string strOldParentPath;

        /// <summary>
        /// 招投标过滤条件
        /// </summary>
        private string zbFilter = string.Empty;

        /// <summary>
        /// 招投标过滤关键字
        /// </summary>
        private string ztbKeyword = string.Empty;

        /// <summary>
        /// Loaded once in the constructor from GcFuctionHelper.GetZtbFilters; InitZtbFilter
        /// searches it by keyword to pick the extension stored in zbFilter.
        /// </summary>
        private List<ZtbFilter> ztbFilterList = null;

        /// <summary>
        /// 下一个单位工程编号
        /// </summary>
        private int nextDwgcbh = 1;

        #endregion

        #region 构造方法
        /// <summary>
        /// 生成招标数据视图模型构造方法
        /// </summary>
        /// <param name="_frmsczbwj">生成招标数据视图</param>
        public frmShengChengZhBWJWShViewModel(frmShengChengZhBWJWSh _frmsczbwj)
        {
            this.strOldParentPath = string.Empty;           
            // Every handler below reads the grid, text boxes and XmProject through this reference,
            // so the view must already have XmProject set when it is passed in:
            // GenerateDwgcByXmData reads it before the constructor returns.
            this.ParentView = _frmsczbwj;
            // Work that needs the laid-out grid, or that may open the modal update dialog, is put
            // off to Loaded instead of running here.
            this.ParentView.Loaded += ParentView_Loaded;
            // The toolbar button and the context-menu entry call the same method, and MoveUp and
            // MoveDown are paired the same way, so either entry point behaves identically.
            this.ParentView.btnselgc.Click += (s, e) => SelFile();
            this.ParentView.menuselfile.Click += (s, e) => SelFile();
            // Delete is reachable only from the context menu.
            this.ParentView.menudelete.Click += (s, e) => DelDwgc();
            this.ParentView.btnMoveUp.Click += (s, e) => MoveUp();
            this.ParentView.menumoveup.Click += (s, e) => MoveUp();
            this.ParentView.btnMoveDown.Click += (s, e) => MoveDown();
            this.ParentView.menumovedown.Click += (s, e) => MoveDown();
            // Starts the whole validation and export sequence.
            this.ParentView.btnCreat.Click += (s, e) => BtnCreatZb();
            //表格初始化
            this.ParentView.dgZb.SetFgDefault(SelectionMode.RowRange);
            //表格悬停
            this.ParentView.dgZb.CellFactory = new ZtbToolTipCellFactory();
            //单位工程集合
            this.DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            // Must run before InitZtbFilter, which dereferences this list without a null check.
            this.ztbFilterList = GcFuctionHelper.GetZtbFilters();
            // Sets zbFilter, which CheckDwgc later uses to decide whether padded names and codes
            // are rejected or silently trimmed.
            this.InitZtbFilter();
            // Fills the grid from the form's own project, so the list is populated before the
            // window is first shown.
            this.GenerateDwgcByXmData();
        }

        /// <summary>
        /// 初始化招投标过滤条件
        /// </summary>
        private void InitZtbFilter()
        {
            // Sets the window's displayed application name as a side effect of filter setup.
            this.ParentView.ApplicationName = StringTable.StringLookup.GetString(101620);
            this.ztbKeyword = StringTable.StringLookup.GetString(100830);
            // Exact string match on Keyword; when no filter matches, zbFilter keeps its empty
            // initial value and ztbKeyword keeps the looked-up string.
            ZtbFilter ztbFilter = this.ztbFilterList.FirstOrDefault(p => p.Keyword == this.ztbKeyword);
            if (ztbFilter != null)
            {
                // zbFilter holds a file extension that CheckDwgc compares case-insensitively with
                // each row's file extension.
                this.zbFilter = ztbFilter.ZbFilter;
                this.ztbKeyword = ztbFilter.Keyword;
            }
        }

        /// <summary>
        /// 窗体加载完毕
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ParentView_Loaded(object sender, RoutedEventArgs e)
        {
            // Rows were added in the constructor, before layout, so their heights are fitted here
            // once the grid exists on screen.
            this.ParentView.dgZb.AutoSizeRows(this.ParentView.dgZb.Rows, 5);
            // Fills the project number and name boxes and may open the modal dialog for missing
            // project fields.
            this.CreateBaseInfo();
        }

        /// <summary>
        /// 单位工程集合
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get { return _dwgcList; }
            set
            {
                // Raising PropertyChanged only when the reference changes means that handlers
                // reassigning DwgcList refresh the grid binding only if they hand over a different
                // collection instance.
                if (_dwgcList != value)
                {
                    _dwgcList = value;
                    OnPropertyChanged("DwgcList");
                }
            }
        }
        #endregion

        #region 公共方法
        /// <summary>
        /// 招标文件基础数据
        /// </summary>
        private void CreateBaseInfo()
        {
            //项目编号
            this.ParentView.txtbdbh.Text = this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49654));
            //项目名称
            this.ParentView.txtxmmc.Text = this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49642));
            // Maps each required field's lookup key to the lookup name of the section it is stored
            // under; GetValue later receives them as (section, key).
            Dictionary<string, string> zbwjDic = new Dictionary<string, string>();
            //补充XMXX信息
            zbwjDic.Add(StringTable.StringLookup.GetString(64480), StringTable.StringLookup.GetString(31476));
            // Dictionary.Add throws ArgumentException if two lookups return the same key, so every
            // key in this block has to be distinct.
            zbwjDic.Add(StringTable.StringLookup.GetString(64504), StringTable.StringLookup.GetString(31476));
            zbwjDic.Add(StringTable.StringLookup.GetString(82080), StringTable.StringLookup.GetString(31476));
            zbwjDic.Add(StringTable.StringLookup.GetString(82334), StringTable.StringLookup.GetString(31476));
            zbwjDic.Add(StringTable.StringLookup.GetString(64528), StringTable.StringLookup.GetString(31476));
            zbwjDic.Add(StringTable.StringLookup.GetString(64552), StringTable.StringLookup.GetString(31476));
            zbwjDic.Add(StringTable.StringLookup.GetString(82280), StringTable.StringLookup.GetString(31476));
            zbwjDic.Add(StringTable.StringLookup.GetString(82384), StringTable.StringLookup.GetString(31476));
            zbwjDic.Add(StringTable.StringLookup.GetString(64576), StringTable.StringLookup.GetString(31476));
            zbwjDic.Add(StringTable.StringLookup.GetString(81472), StringTable.StringLookup.GetString(31476));
            zbwjDic.Add(StringTable.StringLookup.GetString(64596), StringTable.StringLookup.GetString(31476));
            zbwjDic.Add(StringTable.StringLookup.GetString(81520), StringTable.StringLookup.GetString(31476));
            // The last three entries live under a different section from the twelve above.
            zbwjDic.Add(StringTable.StringLookup.GetString(65840), StringTable.StringLookup.GetString(13006));
            zbwjDic.Add(StringTable.StringLookup.GetString(81284), StringTable.StringLookup.GetString(13006));
            zbwjDic.Add(StringTable.StringLookup.GetString(49228), StringTable.StringLookup.GetString(13006));

            // Keeps only the fields whose stored value on the first gGcList entry of
            // GlobalZaoJia.gActiveXm is null or empty; if all are filled the dictionary ends up
            // empty and no dialog opens.
            zbwjDic = zbwjDic.Where(c => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(c.Value, c.Key))).ToDictionary(p => p.Key, o => o.Value);
            if (zbwjDic.Any())
            {
                //单位工程数据补充窗体
                frmXmxxUpdate frmUpdate = new frmXmxxUpdate(GlobalZaoJia.gActiveXm, zbwjDic);
                // Owning the dialog ties it to this form, and ShowDialog blocks until the user
                // closes it.
                frmUpdate.Owner = this.ParentView;
                // The dialog receives the same project object and the missing fields, so any
                // values entered are written to that object before the check below runs again.
                frmUpdate.ShowDialog();
            }

            // Re-evaluates the same filter after the dialog, so only the fields still blank
            // remain; for example, 3 missing before and 2 filled in leaves 1.
            zbwjDic = zbwjDic.Where(c => string.IsNullOrEmpty(GlobalZaoJia.gActiveXm.gGcList[0].GetValue(c.Value, c.Key))).ToDictionary(p => p.Key, o => o.Value);
            if (zbwjDic.Any())
            {
                // Informational only: the form stays open and BtnCreatZb does not repeat this
                // check.
                MessageBox.Show("您输入的项目缺少招标文件需要的基本信息，请先在项目信息里补充并保存后，再生成招标文件。", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// 根据项目数据生成单位工程集合
        /// </summary>
        private void GenerateDwgcByXmData()
        {
            // Clearing does not reset nextDwgcbh, so the unit codes continue from the counter's
            // current value.
            this.DwgcList.Clear();
            // Only entries with Lb 3 become rows; the other gGcList entries are skipped.
            foreach (var item in this.ParentView.XmProject.gGcList.Where(p => p.Lb == 3))
            {
                this.CreateZbWjBasicInfo(item, this.ParentView.XmProject);
            }
            // Numbers the new rows; header rows stay unnumbered.
            this.ResetXh();
        }

        /// <summary>
        /// 根据项目数据生成招标文件
        /// </summary>
        /// <param name="item">单位工程对象</param>
        /// <param name="xmProjectData">项目数据缓存</param>        
        private void CreateZbWjBasicInfo(ZaoJia_Property item, XmProject_Data xmProjectData)
        {
            // Header rows (Lb 2) read their code and name from a different section than unit rows
            // and do not consume a number from nextDwgcbh.
            if (item.Lb == 2)
            {
                ZaoJia_Property_Xz zaoJia_Property_Xz = new ZaoJia_Property_Xz();
                // A fresh GUID per row is what CheckDwgc uses to tell a row apart from its
                // duplicates, even when two rows wrap the same unit.
                zaoJia_Property_Xz.StrGcGuid = Guid.NewGuid().ToString();
                zaoJia_Property_Xz.UnitProjectCode = item.GetValue(StringTable.StringLookup.GetString(31542), StringTable.StringLookup.GetString(81328));
                zaoJia_Property_Xz.UnitProjectName = item.GetValue(StringTable.StringLookup.GetString(31542), StringTable.StringLookup.GetString(81344));
                zaoJia_Property_Xz.ProjectName = item.GetValue(StringTable.StringLookup.GetString(31542), StringTable.StringLookup.GetString(81344));               
                // Header rows record the form's own project path, not the path of the file they
                // came from.
                zaoJia_Property_Xz.FilePath = this.ParentView.XmProject.m_path;
                zaoJia_Property_Xz.ZaoJiaProperty = item;
                this.DwgcList.Add(zaoJia_Property_Xz);
            }
            else
            {
                //判断单位工程是否已存在
                if (this.DwgcList.Any(h => h.FilePath == xmProjectData.m_path && h.ZaoJiaProperty.GcGuid == item.GcGuid))
                {
                    MessageBox.Show("项目下的所属单位工程：" + item.Mc + "已存在！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                else
                {
                    ZaoJia_Property_Xz zaoJia_Property_Xz = new ZaoJia_Property_Xz();
                    zaoJia_Property_Xz.StrGcGuid = Guid.NewGuid().ToString();
                    // The code is the running counter, not a stored value: the first three units
                    // become "1", "2" and "3", and a file loaded later continues with "4".
                    zaoJia_Property_Xz.UnitProjectCode = this.nextDwgcbh.ToString();

                    if (zaoJia_Property_Xz.UnitProjectCode == "")
                    {
                        if (this.DwgcList.All(h => h.UnitProjectCode != this.PadCode((this.DwgcList.Where(p => p.ZaoJiaProperty.Lb == 3).ToList().Count + 1).ToString())))
                        {
                            zaoJia_Property_Xz.UnitProjectCode = this.PadCode((this.DwgcList.Where(p => p.ZaoJiaProperty.Lb == 3).ToList().Count + 1).ToString());
                        }
                    }
                    // Unit name and project name are both filled from the same stored value; only
                    // UnitProjectName is later written back and exported.
                    zaoJia_Property_Xz.UnitProjectName = item.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(23770));
                    zaoJia_Property_Xz.ProjectName = item.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(23770));
                    // The source file path drives both the duplicate test above and the extension
                    // test in CheckDwgc.
                    zaoJia_Property_Xz.FilePath = xmProjectData.m_path;

                    // Keeping the original object lets the export load and dispose that unit's
                    // data, and lets CheckXmxx write edits back to it.
                    zaoJia_Property_Xz.ZaoJiaProperty = item;
                    this.DwgcList.Add(zaoJia_Property_Xz);
                    // The counter advances only when a row is actually added; skipped duplicates
                    // and later deletions do not return numbers, so codes keep rising.
                    this.nextDwgcbh = this.nextDwgcbh + 1;
                }
            }
        }

        /// <summary>
        /// 生成3位数Wbs编码
        /// </summary>
        /// <param name="v"></param>
        /// <returns></returns>
        private string PadCode(string v)
        {
            string str = string.Empty;
            str = v;
            // Pads by input length: "7" becomes "0" + "7" = "07", a two-character input gets a
            // looked-up prefix, and three or more characters are returned unchanged.
            if (v.Length == 1)
            {
                str = "0" + v;
            }
            if (v.Length == 2)
            {
                str = StringTable.StringLookup.GetString(15304) + v;
            }
            if (v.Length == 3)
            {
                str = v;
            }
            return str;
        }

        #endregion

        /// <summary>
        /// 选择文件
        /// </summary>
        public void SelFile()
        {
            //弹出选择文件对话框
            OpenFileDialog openFileDialog = new OpenFileDialog();
            // Starting from an empty FileName is what lets the check below detect a cancelled
            // dialog, because ShowDialog's result is not inspected.
            openFileDialog.FileName = "";
            // The filter string is built from looked-up labels around the configured unit-file and
            // project-file extensions.
            openFileDialog.Filter = StringTable.StringLookup.GetString(96964) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + StringTable.StringLookup.GetString(23444) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + StringTable.StringLookup.GetString(23454) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + StringTable.StringLookup.GetString(23444) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;

            // FilterIndex is 1-based, so the second entry in the filter string is preselected.
            openFileDialog.FilterIndex = 2;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            // The return value is ignored; cancellation leaves FileName empty and is caught below.
            openFileDialog.ShowDialog();

            if (openFileDialog.FileName == "")
            {
                return;
            }
            // Keeps the chosen file's folder in strOldParentPath.
            this.strOldParentPath = System.IO.Path.GetDirectoryName(openFileDialog.FileName);
            //文件后缀
            string filecode = "";
            //单位文件空白项
            string dwgcKbx = ""; 
            //获取文件后缀
            string DwgcOrXmFileExtction = (System.IO.Path.GetExtension(openFileDialog.FileName));
            //项目数据容器
            XmProject_Data xmProject_Data = null;
            //单位工程数据容器
            ZaoJia_Property dwgcProject_Data = null;
            //在内存中取项目数据
            var singleXmProject = GlobalZaoJia.LstXm.FirstOrDefault(h => h.m_path == openFileDialog.FileName);
            // A project already held in GlobalZaoJia.LstXm under exactly this path is reused, so
            // its in-memory state is read instead of the file on disk.
            if (singleXmProject != null)
            {
                xmProject_Data = singleXmProject;
            }
            else
            {
                //如果不存在的时候 就从磁盘读取
                bool bIsOk = GcOpenSave.DeserializeXmProject(openFileDialog.FileName, ref xmProject_Data, false, true, false);
                // On a failed read nothing is added to the list and the grid is left as it was.
                if (bIsOk == false)
                {
                    //提示读取数据失败
                    MessageBox.Show("文件读取失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }

            // Each Lb 3 unit goes through CreateZbWjBasicInfo, which skips units already listed
            // and numbers the new ones from nextDwgcbh.
            foreach (var item in xmProject_Data.gGcList.Where(p => p.Lb == 3))
            {
                this.CreateZbWjBasicInfo(item, xmProject_Data);
            }
            // New rows are appended at the end, so their serial numbers follow on from the
            // existing ones.
            this.ResetXh();
            // Fits the heights of rows that were added after the initial layout.
            this.ParentView.dgZb.AutoSizeRows(this.ParentView.dgZb.Rows, 5);
        }

        /// <summary>
        /// 从新设置序号
        /// </summary>
        private void ResetXh()
        {
            // Serial numbers count only non-header rows in list order: [header, unit, unit,
            // header, unit] becomes "", "1", "2", "", "3".
            int iXh = 1;
            foreach (var item in this.DwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    item.SerialNo = "";
                }
                else
                {
                    item.SerialNo = (iXh++).ToString();
                }
            }
        }

        /// <summary>
        /// 实例化单位工程
        /// </summary>
        /// <param name="dwgcbh"></param>
        /// <param name="sDwgcmc"></param>
        /// <param name="sTzgsmc"></param>
        /// <param name="sDwgcPath"></param>
        /// <param name="sFileTempPath"></param>
        /// <param name="iLb"></param>
        /// <returns></returns>
        private ZaoJia_Property_Xz CreateDwgc(string dwgcbh, string sDwgcmc, string sTzgsmc, string sDwgcPath, string sFileTempPath, int iLb)
        {
            //初始化打开的单位工程
            ZaoJia_Property_Xz dwgc = new ZaoJia_Property_Xz();
            dwgc.StrGcGuid = Guid.NewGuid().ToString();
            dwgc.UnitProjectCode = dwgcbh;
            if (dwgc.UnitProjectCode == "")
            {
                if (this.DwgcList.All(h => h.UnitProjectCode != PadCode(dwgc.SerialNo)))
                {
                    dwgc.UnitProjectCode = PadCode(dwgc.SerialNo);
                }
            }

            dwgc.UnitProjectName = sDwgcmc;
            dwgc.ProjectName = sDwgcmc;
            dwgc.FilePath = sDwgcPath;
            dwgc.FileTempPath = sFileTempPath;
            dwgc.FileType = "dwgc";
            dwgc.Specialty = "建筑";
            if (iLb == 3)
            {
                dwgc.ZyMark = sTzgsmc;
                string zy = GcDataInitial.GetZYLBById(sTzgsmc.StringToInt());
                dwgc.Specialty = zy;
            }

            ZaoJia_Property xzwj = new ZaoJia_Property();
            xzwj.Lb = iLb;
            dwgc.ZaoJiaProperty = xzwj;
            return dwgc;
        }

        #region  DataGrid 右键中 插入,添加行，删除行按钮，移动行的方法
        /// <summary>
        /// 删除工程项
        /// </summary>
        public void DelDwgc()
        {
            // A negative row index means nothing is selected.
            if (this.ParentView.dgZb.Selection.Row < 0)
                return;
            if (MessageBox.Show("是否确认要删除选中的单位工程？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                return;
            //选中的项目集合
            List<ZaoJia_Property_Xz> listRemove = this.ParentView.dgZb.SelectedItems.Cast<ZaoJia_Property_Xz>().Select(item => item).ToList();
            //将符合要求的工程项从DwgcList移除
            foreach (ZaoJia_Property_Xz g in listRemove)
            {
                DwgcList.Remove(g);
            }
            // Closes the gaps left by removed rows, so the remaining units are numbered 1..n
            // again.
            this.ResetXh();

            //保存当前的选中行位置
            int row = this.ParentView.dgZb.Selection.Row;
            int col = this.ParentView.dgZb.Selection.Column;

            // Replacing the collection through the setter rebinds the grid; the saved row and
            // column are reapplied straight after.
            DwgcList = DwgcList.ToObservableCollection();
            this.ParentView.dgZb.Select(row, col);
            // Resizes the rows after the rebind.
            this.ParentView.dgZb.AutoSizeRows(this.ParentView.dgZb.Rows, 5);
        }

        /// <summary>
        /// 将工程项向上移动一行
        /// </summary>
        public void MoveUp()
        {
            //判断是否有选中元素
            if (this.ParentView.dgZb.Selection.Row < 0)
                return;

            // Row indexes match DwgcList indexes here, because the grid is bound directly to that
            // collection.
            int iRow = this.ParentView.dgZb.Selection.Row;

            //当选中项为第一个元素的时候返回
            if (iRow == 0)
                return;

            // Assumes every grid row is bound to a ZaoJia_Property_Xz; any other item type would
            // make selGc null.
            ZaoJia_Property_Xz selGc = this.ParentView.dgZb.Rows[iRow].DataItem as ZaoJia_Property_Xz;
            // A header moves together with its children as one block, and the selection then
            // follows the header to its new index.
            if (selGc.ZaoJiaProperty.Lb == 2)
            {
                List<ZaoJia_Property_Xz> listGcljss = new List<ZaoJia_Property_Xz>();
                this.CollectWithChildren(selGc, listGcljss);
                //上移扩展方法
                this.MoveBlock(true, listGcljss, selGc, DwgcList);

                this.ParentView.dgZb.Select(DwgcList.IndexOf(selGc), this.ParentView.dgZb.Selection.Column);
            }
            else if (selGc.ZaoJiaProperty.Lb == 3)
            {
                // A single unit row swaps with the row above: with [A, B, C] and C at 2, Insert(1,
                // C) gives [A, C, B, C] and RemoveAt(3) gives [A, C, B].
                int rowIndex = iRow;
                //向上移动一位
                DwgcList.Insert(rowIndex - 1, selGc);
                DwgcList.RemoveAt(rowIndex + 1);
                // Moves the selection along with the row.
                this.ParentView.dgZb.Select(rowIndex - 1, this.ParentView.dgZb.Selection.Column);
            }
            // Serial numbers depend on order, so they are recomputed after every move.
            this.ResetXh();

            //保存当前的选中行位置
            int row = this.ParentView.dgZb.Selection.Row;
            int col = this.ParentView.dgZb.Selection.Column;

            // Same rebind-and-reselect sequence as in DelDwgc, so the grid reflects the new order.
            DwgcList = DwgcList.ToObservableCollection();
            this.ParentView.dgZb.Select(row, col);
            this.ParentView.dgZb.AutoSizeRows(this.ParentView.dgZb.Rows, 5);
        }

        /// <summary>
        /// 收集选中的工程项及其子工程项
        /// </summary>
        /// <param name="selGc">当前的选中的工程项</param>
        /// <param name="listGcljss">收集结果</param>
        private void CollectWithChildren(ZaoJia_Property_Xz selGc, List<ZaoJia_Property_Xz> listGcljss)
        {
            // The block is the selected row plus the run of following rows whose Lb is greater
            // than its own; it stops at the first row with an equal or smaller Lb, or at the end
            // of the list.
            listGcljss.Add(selGc);
            for (int i = DwgcList.IndexOf(selGc) + 1; i < DwgcList.Count; i++)
            {
                if (DwgcList[i].ZaoJiaProperty.Lb <= selGc.ZaoJiaProperty.Lb)
                {
                    break;
                }
                else
                {
                    listGcljss.Add(DwgcList[i]);
                }
            }
        }

        /// <summary>
        /// 将选中的多项整体上移或下移一个位置,此方法与UI无关
        /// </summary>
        /// <param name="a">是否上移</param>
        /// <param name="listMoveGc"></param>
        /// <param name="b">选中的工程项</param>
        /// <param name="listGc"></param>
        /// <returns></returns>
        private bool MoveBlock(bool a, List<ZaoJia_Property_Xz> listMoveGc, ZaoJia_Property_Xz b, ObservableCollection<ZaoJia_Property_Xz> listGc)
        {
            //插入的位置
            int num = -1;
            //移动的层级最终的下标位置
            int indexLCJBylb = -1;
            // a set to false moves the block down past the next sibling block; a set to true moves
            // it up before the previous one.
            if (!a)
            {
                //选中元素的位置
                indexLCJBylb = listGc.IndexOf(b);
                // The row just after the block, for example index 0 plus a block of 2 gives index
                // 2.
                indexLCJBylb = indexLCJBylb + listMoveGc.Count;
                // The block is already last, so nothing moves; this still reports true.
                if (indexLCJBylb >= listGc.Count)
                    return true;
                // If the next row is a header, the target becomes its last child, so the moving
                // block lands after that whole block.
                if (listGc[indexLCJBylb].ZaoJiaProperty.Lb == 2)
                {
                    //交换项带有子项时 需要将交换项的长度扩大
                    indexLCJBylb = indexLCJBylb + this.CountChildren(listGc[indexLCJBylb]);
                }
                // The target row is captured before removal, because removing the block shifts
                // every later index.
                ZaoJia_Property_Xz gdfehuyh = listGc[indexLCJBylb];
                listMoveGc.ForEach(o => listGc.Remove(o));
                // Insertion point just after the target: [P1, u1, P2, u2, u3] moving P1 down gives
                // target u3, [P2, u2, u3] after removal, num 3, result [P2, u2, u3, P1, u1].
                num = listGc.IndexOf(gdfehuyh) + 1;
            }
            else
            {
                //选中元素的位置
                indexLCJBylb = listGc.IndexOf(b);
                // The first row cannot move up.
                if (indexLCJBylb <= 0)
                    return true;
                indexLCJBylb--;
                // If the row above is a unit, it belongs to a previous block, and the insertion
                // point becomes that block's header.
                if (listGc[indexLCJBylb].ZaoJiaProperty.Lb == 3)
                {
                    // A unit with no header above it stops the move, so a block never jumps above
                    // loose unit rows.
                    if (this.FindParent(listGc[indexLCJBylb]) == null)
                    {
                        return true;
                    }
                    indexLCJBylb = listGc.IndexOf(this.FindParent(listGc[indexLCJBylb]));
                }
                // The insertion index lies before the block, so removing the block afterwards does
                // not shift it: [P1, u1, P2, u2] moving P2 gives num 0 and the result [P2, u2, P1,
                // u1].
                num = indexLCJBylb;
                listMoveGc.ForEach(o => listGc.Remove(o));
            }
            // Reinserts the block at consecutive positions, which keeps its internal order.
            listMoveGc.ForEach(o =>
            {
                listGc.Insert(num, o);
                num++;
            });
            // Every path returns true, so callers cannot tell a moved block from one left in
            // place.
            return true;
        }

        /// <summary>
        /// 查找工程项的上级工程项
        /// </summary>
        /// <param name="gd"></param>
        /// <returns></returns>
        private ZaoJia_Property_Xz FindParent(ZaoJia_Property_Xz gd)
        {
            ZaoJia_Property_Xz item = null;

            // Walks backwards from the row and returns the nearest earlier row with a smaller Lb,
            // or null when none exists.
            for (int i = DwgcList.IndexOf(gd) - 1; i >= 0; i--)
            {
                if (DwgcList[i].ZaoJiaProperty.Lb < gd.ZaoJiaProperty.Lb)
                {
                    item = DwgcList[i];
                    break;
                }
            }
            return item;
        }

        /// <summary>
        /// 计算某个工程项下子工程项的个数
        /// </summary>
        /// <param name="selGc">当前的选中的工程项</param>
        /// <returns></returns>
        public int CountChildren(ZaoJia_Property_Xz selGc)
        {
            int nCountChild = 0;
            // Uses the same stopping rule as CollectWithChildren but only counts: with [P1, u1,
            // u2, P2], P1 has 2 children.
            for (int i = DwgcList.IndexOf(selGc) + 1; i < DwgcList.Count; i++)
            {
                if (DwgcList[i].ZaoJiaProperty.Lb <= selGc.ZaoJiaProperty.Lb)
                {
                    break;
                }
                else
                {
                    nCountChild++;
                }
            }
            return nCountChild;
        }

        // 将工程项向下移动一行
        public void MoveDown()
        {
            //判断是否有选中元素
            if (this.ParentView.dgZb.Selection.Row < 0)
                return;
            //判断是否是最后一个元素 如果是就不允许移动了
            if (this.ParentView.dgZb.Rows.Count - 1 == this.ParentView.dgZb.Selection.Row)
                return;
            int iRow = this.ParentView.dgZb.Selection.Row;
            ZaoJia_Property_Xz selGc = this.ParentView.dgZb.Rows[iRow].DataItem as ZaoJia_Property_Xz;
            // Headers move with their children, as in MoveUp.
            if (selGc.ZaoJiaProperty.Lb == 2)
            {
                List<ZaoJia_Property_Xz> listGcljss = new List<ZaoJia_Property_Xz>();
                this.CollectWithChildren(selGc, listGcljss);
                this.MoveBlock(false, listGcljss, selGc, DwgcList);

                this.ParentView.dgZb.Select(DwgcList.IndexOf(selGc), this.ParentView.dgZb.Selection.Column);
            }
            else if (selGc.ZaoJiaProperty.Lb == 3)
            {
                // Inserting two places ahead and then removing the original moves the row down by
                // one: [A, B, C] with A at 0 gives [A, B, A, C], then [B, A, C].
                DwgcList.Insert(iRow + 2, selGc);
                DwgcList.RemoveAt(iRow);
                // Moves the selection along with the row.
                this.ParentView.dgZb.Select(iRow + 1, this.ParentView.dgZb.Selection.Column);
            }
            this.ResetXh();

            //保存当前的选中行位置
            int row = this.ParentView.dgZb.Selection.Row;
            int col = this.ParentView.dgZb.Selection.Column;

            // Rebinds and restores the selection, as in DelDwgc.
            DwgcList = DwgcList.ToObservableCollection();
            this.ParentView.dgZb.Select(row, col);
            this.ParentView.dgZb.AutoSizeRows(this.ParentView.dgZb.Rows, 5);
        }
        #endregion

        #region 生成招标文件
        /// <summary>
        /// 生成招标文件
        /// </summary>
        public void BtnCreatZb()
        {
            try
            {
                // At least one unit row (Lb 3) is required; a list of headers only, or an empty
                // list, stops here.
                if (DwgcList.All(h => h.ZaoJiaProperty.Lb != 3))
                {
                    MessageBox.Show("元素或非元素工程编号必须填写单位工程编码！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                // The button is disabled and a wait cursor shown for the long export; the finally
                // block restores both on every exit, including the early returns below.
                this.ParentView.btnCreat.IsEnabled = false;
                this.ParentView.Cursor = System.Windows.Input.Cursors.Wait;
                //检查单位工程名称 和单位工程代号
                if (!this.CheckDwgc())
                {
                    this.ParentView.btnCreat.IsEnabled = true;
                    this.ParentView.Cursor = null;
                    return;
                }
                //检查项目名称和项目编号是否填写完整
                if (!this.CheckXmxx())
                {

                    this.ParentView.btnCreat.IsEnabled = true;
                    this.ParentView.Cursor = null;
                    return;
                }

                bool IsDelTargetCacheFile = true;
                //打开保存文件窗体
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                //最终生成的文件名称
                string fileName = "";
                // The default name is the project name with its file extension removed plus
                // "ztbxx.xml"; for example "Demo.abc" with a path ending ".abc" gives
                // "Demoztbxx.xml".
                saveFileDialog.FileName = this.ParentView.XmProject.m_name.Replace(System.IO.Path.GetExtension(this.ParentView.XmProject.m_path), "") + "ztbxx.xml";
                saveFileDialog.Filter = "招投标文件(*.xml)|*.xml";
                //创建的招标文件默认后缀
                saveFileDialog.DefaultExt = ".xml";
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = true;
                // ShowDialog returns a nullable bool; only an explicit true with a non-empty name
                // continues.
                Nullable<bool> showDialog = saveFileDialog.ShowDialog();

                //选择导出的文件存储的目录 文件夹选择
                if (showDialog != null && showDialog == true && saveFileDialog.FileName != "")
                {
                    //设置显示文本的路径目录
                    fileName = saveFileDialog.FileName;
                }
                else
                {
                    return;
                }

                //生成XML 文档
                XmlDocument _doc = new XmlDocument();
                //构建整个文件的属性
                if (!this.CreateZbAttributes(ref _doc))
                {
                    _doc = null;
                    return;
                }

                string _UID = string.Empty;
                //获取MAC地址
                HardwareInfo clsQiTa = new HardwareInfo();
                // The hardware identifier is tried by WMI first and by a second method only when
                // that returns an empty string.
                _UID = clsQiTa.GetMacAddressByWMI();
                //如果获取的Mac地址为空的时候 换另外一种方法获取
                if (_UID == "")
                {
                    _UID = clsQiTa.GetMacAddressByDos();
                }
                if (_UID == "")
                {

                    // With no identifier at all the user decides whether to go on; continuing uses
                    // a fixed placeholder text.
                    if (MessageBox.Show("用户标识为空，是否继续？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                    {
                        return;
                    }
                    _UID = "NanMac";
                }


                //读取加密锁号码
                string jmsHaoCode = string.Empty;

                // IsDelTargetCacheFile is set to true above, so the lock number is always read.
                if (IsDelTargetCacheFile)
                {
                    //读取锁号
                    jmsHaoCode = LockCheck.ReadSuoHaoFromDog(1901, 40);
                    jmsHaoCode = LockCheck.MoveAwayZeroText(jmsHaoCode);
                }

                //如果加密锁号码为空 就生成GUID编号
                if (jmsHaoCode == "")
                {
                    // When the lock gives no number, a GUID without hyphens, 32 hex characters, is
                    // used instead.
                    jmsHaoCode = Guid.NewGuid().ToString().Replace("-", "");
                }


                //用于获取将工程项目创建为文件的方法
                ClsZhaoTouBiaoXML clsZTB = new ClsZhaoTouBiaoXML(false,true);

                XmlElement _eleZhaoBiaoData = null;

                XmlElement _eleSingle = null;

                XmlElement _eleGlobal = null;

                XmlElement _rootElement = null;

                #region 创建单位工程文件

                // Relies on the node structure that CreateZbAttributes built; if the path matches
                // nothing, _rootElement is null and AppendChild throws into the catch below.
                _rootElement = _doc.SelectSingleNode(@"/ZhaoBiaoTouBiao/ZhaoBiaoLeiBie/GongChengLeiBie") as XmlElement;

                //创建一个<ZhaoBiaoData> 节点  主体 存放的是招标的单位工程集合
                _eleZhaoBiaoData = _doc.CreateElement(@"ZhaoBiaoData");
                //给父节点添加ZhaoBiaoData节点
                _rootElement.AppendChild(_eleZhaoBiaoData);
                //生成单位工程Xml文件
                foreach (var item in this.DwgcList.Where(h => h.ZaoJiaProperty.Lb == 3))
                {
                    //获取文件后缀
                    string DwgcOrXmFileExtction = (System.IO.Path.GetExtension(item.FilePath));
                    //设置单位工程编号
                    clsZTB.ProjectCode2 = item.UnitProjectCode;

                    //设置单位工程名称
                    clsZTB.StrDWGCMC = item.UnitProjectName;
                   
                    //当模型为空的时候先反序列化文件 获取到模型对象
                    if (item.ZaoJiaProperty.dwgc_data == null)
                    {
                        bool bIsOk = GcOpenSave.DeserializeDWGC(item.ZaoJiaProperty, false, false, true);
                        if (bIsOk == false)
                        {
                            ExpMessageBox.Show(this.ParentView, "加载招标文件出现故障", "提示", MessageBoxButton.OK, MessageBoxImage.Information, true, MessageBoxResult.None);
                            return;
                        }
                    }
                    //组装单位工程数据
                    if (!clsZTB.CreateZB(ref _doc, ref _eleZhaoBiaoData, item.ZaoJiaProperty))
                    {
                        return;
                    }
                    //释放未打开的单位工程数据
                    if (!item.ZaoJiaProperty.IsDwgcOpen && item.ZaoJiaProperty.dwgc_data != null)
                    {
                        item.ZaoJiaProperty.dwgc_data.Dispose();
                        item.ZaoJiaProperty.dwgc_data = null;
                    }
                }
                #endregion 创建单位工程文件

                #region 创建工程项目

                // The JGHF list is appended after all the unit data inside the same ZhaoBiaoData
                // node.
                _eleSingle = _doc.CreateElement("JGHF");
                _eleZhaoBiaoData.AppendChild(_eleSingle);
                //序号
                int nSubMaterial = 1;
                //文件集合
                IEnumerable<ZaoJia_Property_Xz> sdfpouf = this.DwgcList.Where(h => h.ZaoJiaProperty.Lb == 3);

                //写入单个项目节点数据
                foreach (var item in sdfpouf)
                {

                    _eleGlobal = _doc.CreateElement("GlobalProject_item");
                    _eleSingle.AppendChild(_eleGlobal);
                    _eleGlobal.SetAttribute("RID", nSubMaterial.ToString());
                    _eleGlobal.SetAttribute("GlobalProject_Name", item.UnitProjectName);
                    _eleGlobal.SetAttribute("IfDraw", StringTable.StringLookup.GetString(15304));
                    // UUID is always written as an empty attribute.
                    _eleGlobal.SetAttribute("UUID", "");
                    nSubMaterial++;
                }
                #endregion 创建工程项目
                //释放内存
                GcFuctionHelper.ReleaseMemory(false);

                //保存xml文件
                _doc.Save(fileName);

                #region 获取XSD文件路径

                //获取招投标文件对应的XSD文件路径
                string XsdFilePath = ClsZhaoTouBiaoXML.GetXsdFilePath(fileName, fileName);
                //如果XSD文件不存在就提示 
                if (XsdFilePath == "")
                {
                    MessageBox.Show("已生成" + fileName + "文件，但文件路径中缺少本项目所使用定额专业的Schema文件，为方便进行文件检查，请将*.xsd文件(来自定额标准更新包)放到程序安装目录下Schema文件夹中后再重新生成。;*根据国家工程建设造价数据标准指导委员会安排，从软件应用角度出发，后续进行开发的从业人员根据需求需要掌握广联达HTML5应用整套技术(Java EE/XSD/JavaScript)！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                #endregion 获取XSD文件路径

                string strResult = string.Empty;

                // Validates the saved file against the schema; strResult receives the error text
                // on failure.
                bool bJyCg = HardwareInfo.JiaoYanXML(fileName, XsdFilePath, ref strResult);

                if (!bJyCg)
                {
                    // The warning wraps the validation message between two looked-up strings.
                    MessageBox.Show(StringTable.StringLookup.GetString(13214) + strResult + StringTable.StringLookup.GetString(99100), "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                else
                {
                    MessageBox.Show("生成文件成功！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    //打开文件存储目录
                    string dirPath = fileName.Substring(0, fileName.LastIndexOf("\\"));
                    // Opens that folder in the shell's explorer view.
                    RWIniHelper.ShellExecute(System.IntPtr.Zero, "explore", dirPath, "", "", RWIniHelper.ShowCommands.SW_SHOWNORMAL);
                }
            }
            catch (Exception ex)
            {
                // Any exception from the checks, XML building, file I/O or shell call ends here
                // with its message between two looked-up strings.
                MessageBox.Show(StringTable.StringLookup.GetString(13214) + ex.Message + StringTable.StringLookup.GetString(99186), "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            finally
            {
                this.ParentView.btnCreat.IsEnabled = true;
                this.ParentView.Cursor = null;
            }
        }

        /// <summary>
        /// 检查单位工程名称、单位工程代码
        /// </summary>
        /// <returns></returns>
        private bool CheckDwgc()
        {
            // First pass: every row needs a name that is not blank after trimming; the message
            // gives the 1-based row number, index + 1.
            foreach (var item in DwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    if (item.UnitProjectName.Trim() == "")
                    {
                        MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "行工程名称为空，请检查！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }
                else
                {
                    if (item.UnitProjectName.Trim() == "")
                    {
                        MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "行工程名称为空，请检查！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                        return false;
                    }
                }
            }
            foreach (var item in this.DwgcList)
            {
                // Second pass: rows from files whose extension equals zbFilter, compared
                // case-insensitively, are rejected when padded; other rows are trimmed in place
                // without a message.
                string DwgcOrXmFileExtction = System.IO.Path.GetExtension(item.FilePath);
                if (DwgcOrXmFileExtction != null && DwgcOrXmFileExtction.ToLower() == this.zbFilter.ToLower())
                {
                    // Header rows have only their name checked; unit rows have their code checked
                    // and then their name.
                    if (item.ZaoJiaProperty.Lb == 2)
                    {
                        if (item.UnitProjectName != item.UnitProjectName.Trim())
                        {
                            MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "行工程名称首尾存在空格，请检查！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                    else
                    {
                        if (item.UnitProjectCode != item.UnitProjectCode.Trim())
                        {
                            MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "行单位工程编码首尾存在空格，请检查！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                        if (item.UnitProjectName != item.UnitProjectName.Trim())
                        {
                            MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "行工程名称首尾存在空格，请检查！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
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
            // Third pass: a header's name may not equal another header's name; a unit row with the
            // same name does not count.
            foreach (var item in DwgcList)
            {
                if (item.ZaoJiaProperty.Lb == 2)
                {
                    var zaoJiaProperty = DwgcList.FirstOrDefault(h => h.StrGcGuid != item.StrGcGuid && h.UnitProjectName == item.UnitProjectName);
                    if (zaoJiaProperty != null)
                    {
                        if (zaoJiaProperty.ZaoJiaProperty.Lb == 2)
                        {
                            MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "行工程名称：与第" + (DwgcList.IndexOf(zaoJiaProperty) + 1).ToString() + "行的工程名称相同，请修改！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }
                    }
                }
            }
            // Fourth pass: among unit rows, codes and names must each be unique, and the first
            // clash found stops the check.
            foreach (var item in DwgcList.Where(l=> l.ZaoJiaProperty.Lb == 3))
            {
                //检查编号和名称是否重复
                ZaoJia_Property_Xz zaoJia_Property_Xz1 = DwgcList.FirstOrDefault(h => h.StrGcGuid != item.StrGcGuid && h.UnitProjectCode == item.UnitProjectCode && h.ZaoJiaProperty.Lb == 3);
                if (zaoJia_Property_Xz1 != null)
                {
                    MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "行工程编号：与第" + (DwgcList.IndexOf(zaoJia_Property_Xz1) + 1).ToString() + "行的工程编号相同！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
                zaoJia_Property_Xz1 = DwgcList.FirstOrDefault(h => h.StrGcGuid != item.StrGcGuid && h.UnitProjectName == item.UnitProjectName && h.ZaoJiaProperty.Lb == 3);
                if (zaoJia_Property_Xz1 != null)
                {
                    MessageBox.Show("第" + (DwgcList.IndexOf(item) + 1).ToString() + "行工程名称：与第" + (DwgcList.IndexOf(zaoJia_Property_Xz1) + 1).ToString() + "行的工程名称相同！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }


                // Unit data not in memory is read from disk so its items can be inspected.
                if (item.ZaoJiaProperty.dwgc_data == null)
                {
                    //先反序列化文件 获取到模型对象
                    bool bIsOk = GcOpenSave.DeserializeDWGC(item.ZaoJiaProperty, false, false, true);
                    if (bIsOk == false)
                    {
                        ExpMessageBox.Show(this.ParentView, "加载招标文件出现故障", "提示", MessageBoxButton.OK, MessageBoxImage.Warning, true, MessageBoxResult.None);
                        return false;
                    }
                }
                // Looks for items with particular Xmlb values in the unit's gDicFbfx; a missing
                // one only shows a warning and does not block the export.
                CostItem3 zaoJia_GC_Zhys = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == StringTable.StringLookup.GetString(21838));
                if (zaoJia_GC_Zhys == null)
                {
                    MessageBox.Show("‘业主：‘中工程名称为空，请补充完整再生成!", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                zaoJia_GC_Zhys = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == StringTable.StringLookup.GetString(21844));
                if (zaoJia_GC_Zhys == null)
                {
                    MessageBox.Show("‘投标人’中工程名称为空，请补充完整再生成!", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                zaoJia_GC_Zhys = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == StringTable.StringLookup.GetString(21850));
                if (zaoJia_GC_Zhys == null)
                {
                    MessageBox.Show("‘工程量清单编号’中工程名称为空，请补充完整再生成!", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                zaoJia_GC_Zhys = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == StringTable.StringLookup.GetString(19158));
                if (zaoJia_GC_Zhys == null)
                {
                    MessageBox.Show("‘清单名称’中工程名称为空，请补充完整再生成!", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                zaoJia_GC_Zhys = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == StringTable.StringLookup.GetString(19164));
                if (zaoJia_GC_Zhys == null)
                {
                    MessageBox.Show("‘工程amp 施工单位名称’中工程名称为空，请补充完整再生成!", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);

                }
                zaoJia_GC_Zhys = item.ZaoJiaProperty.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => h.Xmlb == StringTable.StringLookup.GetString(21856));
                if (zaoJia_GC_Zhys == null)
                {
                    MessageBox.Show("‘工程量清单名称’中工程名称为空，请补充完整再生成!", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                //释放内存
                if (!item.ZaoJiaProperty.IsDwgcOpen && item.ZaoJiaProperty.dwgc_data != null)
                {
                    item.ZaoJiaProperty.dwgc_data.Dispose();
                    item.ZaoJiaProperty.dwgc_data = null;
                }
            }
            //释放内存
            GcFuctionHelper.ReleaseMemory(false);
            return true;
        }

        /// <summary>
        /// 检查项目名称、项目编号并回写到项目信息
        /// </summary>
        /// <returns></returns>
        private bool CheckXmxx()
        {
            // The text boxes are trimmed in place, so the trimmed values are what is stored and
            // exported.
            this.ParentView.txtxmmc.Text = this.ParentView.txtxmmc.Text.Trim();
            if (this.ParentView.txtxmmc.Text == "")
            {
                MessageBox.Show("项目名称为空，请先输入！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                // Focus moves to the empty field so the user can type the missing value directly.
                this.ParentView.txtxmmc.Focus();
                return false;
            }
            else
            {
                this.ParentView.txtbdbh.Text = this.ParentView.txtbdbh.Text.Trim();
                if (this.ParentView.txtbdbh.Text == "")
                {
                    MessageBox.Show("项目编号为空，请先输入！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    this.ParentView.txtbdbh.Focus();
                    return false;
                }
                else
                {
                    // Writes the edited name and number back to the project's first gGcList entry,
                    // from which CreateBaseInfo first read them.
                    this.ParentView.XmProject.gGcList[0].SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49642), this.ParentView.txtxmmc.Text);
                    this.ParentView.XmProject.gGcList[0].SetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49654), this.ParentView.txtbdbh.Text);

                    // Rows whose FileType is "dwgc" are skipped; the others have their grid code
                    // and name written back to the underlying unit object.
                    foreach (var item in this.DwgcList.Where(h => h.FileType.ToLower() != "dwgc"))
                    {
                        // Headers and units store their code and name under different sections and
                        // keys.
                        if (item.ZaoJiaProperty.Lb == 2)
                        {
                            item.ZaoJiaProperty.SetValue(StringTable.StringLookup.GetString(31542), StringTable.StringLookup.GetString(81328), item.UnitProjectCode);
                            item.ZaoJiaProperty.SetValue(StringTable.StringLookup.GetString(31542), StringTable.StringLookup.GetString(81344), item.UnitProjectName);
                        }
                        else
                        {
                            item.ZaoJiaProperty.SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(69886), item.UnitProjectCode);
                            item.ZaoJiaProperty.SetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(96920), item.UnitProjectName);
                        }
                    }
                    //重新保存自身文档文件
                    this.SaveXmFile();
                    return true;
                }
            }
        }

        /// <summary>
        /// 保存项目文件
        /// </summary>
        /// <returns></returns>
        private bool SaveXmFile()
        {
            // Returns true with no other work.
            return true;
        }

        /// <summary>
        ///将文件属性保存到.XML文件中
        /// </summary>
        /// <param name="xmlDoc">文件类型</param>
        private bool CreateZbAttributes(ref XmlDocument xmlDoc)
        {
            try
            {
                //创建 XML 的声明语句
                XmlDeclaration _xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
                // The declaration has to be the first child, ahead of the root element.
                xmlDoc.AppendChild(_xmldecl);

                //创建根节点
                XmlElement _rootElement = xmlDoc.CreateElement("ZhaoBiaoTouBiao");
                xmlDoc.AppendChild(_rootElement);

                //创建工程信息节点
                XmlElement _eGcxx = xmlDoc.CreateElement("GongChengXinXi");

                _rootElement.AppendChild(_eGcxx);

                string inStanNum = string.Empty;
                string aoCaiNum = string.Empty;
                string mingZhengStr = string.Empty;
                string inFoNum1 = string.Empty;

                string ZhiYe = this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(49228));
                // The value is split on '~' into two parts: "X~Y" gives inStanNum "X" and aoCaiNum
                // "Y", while a value with no '~' or with more than one leaves both empty.
                string[] InStandardCode = ZhiYe.Split('~');
                if (InStandardCode.Length == 2)
                {
                    inStanNum = InStandardCode[0];
                    aoCaiNum = InStandardCode[1];
                }
                // Only the first unit with Lb 3 in the project decides the two category codes; if
                // none exists both stay empty.
                ZaoJia_Property firstUnit = this.ParentView.XmProject.gGcList.FirstOrDefault(p => p.Lb == 3);
                if (firstUnit != null)
                {
                    string sZMark = firstUnit.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(81726));
                    // Two-way choice: a match gives one code, and any other value, including
                    // empty, gives the other.
                    if (sZMark == StringTable.StringLookup.GetString(81216))
                    {
                        inFoNum1 = StringTable.StringLookup.GetString(21838);
                    }
                    else
                    {
                        inFoNum1 = StringTable.StringLookup.GetString(21844);
                    }

                    string sZyLb = firstUnit.GetValue(StringTable.StringLookup.GetString(23758), StringTable.StringLookup.GetString(81738));
                    // Several-way mapping; a value that matches none of the listed strings leaves
                    // mingZhengStr empty.
                    if (sZyLb == StringTable.StringLookup.GetString(81204))
                    {
                        mingZhengStr = StringTable.StringLookup.GetString(21838);
                    }
                    else if (sZyLb == StringTable.StringLookup.GetString(81232))
                    {
                        mingZhengStr = StringTable.StringLookup.GetString(21844);
                    }
                    else if (sZyLb == StringTable.StringLookup.GetString(97856) || sZyLb == StringTable.StringLookup.GetString(97868) || sZyLb == StringTable.StringLookup.GetString(81244))
                    {
                        mingZhengStr = StringTable.StringLookup.GetString(21850);
                    }
                    else if (sZyLb == StringTable.StringLookup.GetString(81260))
                    {
                        mingZhengStr = StringTable.StringLookup.GetString(19158);
                    }
                    else if (sZyLb == StringTable.StringLookup.GetString(81272))
                    {
                        mingZhengStr = StringTable.StringLookup.GetString(19164);
                    }
                    else if (sZyLb == StringTable.StringLookup.GetString(101880))
                    {
                        mingZhengStr = StringTable.StringLookup.GetString(21856);
                    }
                    else if (sZyLb == StringTable.StringLookup.GetString(101892))
                    {
                        mingZhengStr = StringTable.StringLookup.GetString(21862);
                    }
                }

                //编制说明内容
                string zsmNr = string.Empty;
                // Takes the first note whose Lb equals either of two looked-up kinds and whose
                // content is not empty; when none exists the attribute is written empty.
                ZaoJia_GC_Zsm zsm = this.ParentView.XmProject.gGcList[0].Zsm.FirstOrDefault(h => (h.Lb == StringTable.StringLookup.GetString(14646) || h.Lb == StringTable.StringLookup.GetString(14662)) && !string.IsNullOrEmpty(h.Nr));
                if (zsm != null)
                {
                    zsmNr = zsm.Nr;
                }

                // Number and name are taken from the text boxes, which CheckXmxx has already
                // trimmed and written back.
                _eGcxx.SetAttribute("BianHao", this.ParentView.txtbdbh.Text.Trim());
                _eGcxx.SetAttribute("Name", this.ParentView.txtxmmc.Text.Trim());
                _eGcxx.SetAttribute("ZhuYaoJianSheNeiRong", this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(65840)));
                _eGcxx.SetAttribute("MoKuaiYi", inStanNum);
                _eGcxx.SetAttribute(StringTable.StringLookup.GetString(64804), aoCaiNum);
                _eGcxx.SetAttribute(StringTable.StringLookup.GetString(64832), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(81296)));
                _eGcxx.SetAttribute(StringTable.StringLookup.GetString(31412), zsmNr);
                _eGcxx.SetAttribute("WeiChengBenBaoFei", inFoNum1);
                _eGcxx.SetAttribute("ShiJiZongFei", mingZhengStr);
                // Converted through StringToDecimal and written in its decimal string form instead
                // of the raw stored text.
                _eGcxx.SetAttribute(StringTable.StringLookup.GetString(64932), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(81308)).StringToDecimal().ToString());
                _eGcxx.SetAttribute(StringTable.StringLookup.GetString(64960), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(13006), StringTable.StringLookup.GetString(81284)));
                _eGcxx.SetAttribute(StringTable.StringLookup.GetString(64988), StringTable.StringLookup.GetString(21838));
                _eGcxx.SetAttribute(StringTable.StringLookup.GetString(100952), StringTable.StringLookup.GetString(21838));
                _eGcxx.SetAttribute(StringTable.StringLookup.GetString(100964), "1.0");
                // A new brace-wrapped GUID on every run, so two exports of the same project differ
                // here.
                _eGcxx.SetAttribute("Guid", @"{" + Guid.NewGuid().ToString() + @"}");

                // These two elements must form the path that BtnCreatZb later looks up to hang the
                // unit data under.
                XmlElement rootLeiBie = xmlDoc.CreateElement(StringTable.StringLookup.GetString(31634));
                _rootElement.AppendChild(rootLeiBie);
                XmlElement rootGcLeiBie = xmlDoc.CreateElement(StringTable.StringLookup.GetString(31582));
                rootLeiBie.AppendChild(rootGcLeiBie);
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(30994), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64480)));
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(87776), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(82080)));
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(87700), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64504)));
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(87796), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(82334)));
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(87728), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64528)));
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(87826), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(82280)));
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(87742), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64552)));
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(87850), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(82384)));
                // Read once, so both timestamp attributes below carry the same instant at
                // millisecond precision.
                DateTime dTime = DateTime.Now;
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(64566), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64576)));
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(81490), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(81472)));
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(81508), dTime.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(64586), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(64596)));
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(81538), this.ParentView.XmProject.gGcList[0].GetValue(StringTable.StringLookup.GetString(31476), StringTable.StringLookup.GetString(81520)));
                rootGcLeiBie.SetAttribute(StringTable.StringLookup.GetString(81556), dTime.ToString("yyyy-MM-dd HH:mm:ss.fff"));
                return true;
            }
            catch (Exception ex)
            {
                // On any error the message is shown here and false is returned, so the caller
                // drops the document without saving.
                MessageBox.Show(ex.Message, "创建招标文件！", MessageBoxButton.OK, MessageBoxImage.Error);
                return false;
            }
        }
        #endregion
    }
}
