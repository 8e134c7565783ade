/*
 * Lets the user pick one project, or tick several in a tree grid, from the project data's list.
 * The constructor sets up the grid for mode 1 (single) or mode 2 (multiple) and loads the saved
 * "import to unit" choice from ZaoJiaSet.ini. On load, gcList gets one wrapper per project, and
 * BindData paints the grid from it. Every tick handler changes the IsSelected flags in gcList and
 * then calls BindData again, so the grid always shows that list. Confirming sets Confirmed, copies
 * chkImportDx into m_IsImportDx, saves that choice back to the ini file and closes; in mode 1 it
 * also fills strGcGuid.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using BeldeDor.Win.ZaoJia.OperateViews;
using Utils = BeldeDor.Win.ZaoJiaDb.Common.ClsQiTa;
using DllAPI = BeldeDor.WPF.ZaoJia.Common.DllAPI.DllAPIHelp;

using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
namespace BeldeDor.Win.ZaoJia
{
    public partial class GcSelectForm : C1RibbonForm
    {
        /// <summary>
        /// Source data whose gGcList fills gcList; the form only reads it.
        /// </summary>
        private XmProject_Data m_XmProjectData;
        /// <summary>
        /// Stays null until the Load event runs. After that, its index i always matches grid row i
        /// + 1, because row 0 is the header.
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> gcList;
        /// <summary>
        /// 选中的工程GUID
        /// </summary>
        public string strGcGuid = "";
        /// <summary>
        /// 1选择单工程2选择多个工程
        /// </summary>
        private int m_Intlx = 1;
        /// <summary>
        /// 确定
        /// </summary>
        public bool Confirmed = false;
        /// <summary>
        /// 是否导入到单位 true导入 false不导入
        /// </summary>
        public bool m_IsImportDx = false;
        public GcSelectForm(XmProject_Data _XmProjectData,int _Intlx=1)
        {
            // InitializeComponent must run first, because every following line touches the
            // controls it creates.
            InitializeComponent();
            m_XmProjectData = _XmProjectData;
            m_Intlx = _Intlx;
            //设置图标
            OperateView.SetFormIco(this);
            //设置控件样式
            OperateView.SetFormControlsStyle(this);
            // Row selection is the default. Mode 2 calls SetGridDefault again below with ListBox
            // mode, which replaces this setting.
            Utils.SetGridDefault(gridProjects, C1.Win.C1FlexGrid.SelectionModeEnum.Row);
            //设置名称列宽度
            gridProjects.Cols["PRO_NM"].MinWidth = 200;
            gridProjects.Cols["PRO_NM"].StarWidth = "1*100";
            // Multi-select mode shows the tick column, the two tick buttons and the import option.
            if (m_Intlx == 2)
            {
                //设置Grid选择行
                Utils.SetGridDefault(gridProjects, C1.Win.C1FlexGrid.SelectionModeEnum.ListBox);
                btnCheckSelected.Visible = true;
                btnClearAll.Visible = true;
                gridProjects.Cols["IS_SEL"].Visible = true;
                chkImportDx.Visible = true;
                // The tick buttons take the place of the refresh option, which only single selection reads.
                chkRefreshReport.Visible = false;
            }

            // 不能编辑名称、子目名称
            gridProjects.Cols["PRO_NM"].AllowEditing = false;
            gridProjects.Cols["ZZJ_LBL"].AllowEditing = false;
            // Loaded in both modes, even though chkImportDx stays hidden in mode 1, and
            // SelectProject reads it either way.
            ReadImportDxSetting();
        }
        /// <summary>
        /// 界面加载
        /// </summary>
        private void GcSelectForm_Load(object sender, EventArgs e)
        {
            gcList = new ObservableCollection<ZaoJia_Property_Xz>();
            LoadProjectList();
            BindData();
        }
        /// <summary>
        /// 添加工程列表
        /// </summary>
        private void LoadProjectList()
        {
            // One wrapper per project, all unticked, kept in the same order as gGcList.
            foreach (ZaoJia_Property property in m_XmProjectData.gGcList)
            {
                ZaoJia_Property_Xz model = new ZaoJia_Property_Xz();
                model.IsSelected = false;
                model.ZaoJiaProperty = property;
                gcList.Add(model);
            }
        }
        /// <summary>
        /// 绑定数据
        /// </summary>
        private void BindData()
        {
            int rowCount = gcList.Count;
            // One extra row for the header. For example, 3 projects give Rows.Count 4, filled from
            // rows 1 to 3.
            gridProjects.Rows.Count = rowCount + 1;
            for(int i=1;i<=rowCount;i++)
            {
                gridProjects.SetData(i, "IS_SEL", gcList[i - 1].IsSelected);
                gridProjects.SetData(i, "PRO_NM", gcList[i - 1].ZaoJiaProperty.Mc);
                gridProjects.SetData(i, "ZZJ_LBL", gcList[i - 1].ZaoJiaProperty.Zzj);
                // Lb chooses the icon and back colour: 3 gets the project icon and ColorDw, 2 gets
                // ColorDx, and any other value gets ColorXm.
                if (gcList[i - 1].ZaoJiaProperty.Lb == 3)
                {
                    gridProjects.SetCellImage(i, gridProjects.Cols["PRO_NM"].Index, Properties.Resources.工程);
                    gridProjects.Rows[i].StyleNew.BackColor = GlobalZaoJia.gSet.UserDef.Colors.ColorDw;
                }
                else if (gcList[i - 1].ZaoJiaProperty.Lb == 2)
                {
                    gridProjects.SetCellImage(i, gridProjects.Cols["PRO_NM"].Index, Properties.Resources.项目_1);
                    gridProjects.Rows[i].StyleNew.BackColor = GlobalZaoJia.gSet.UserDef.Colors.ColorDx;
                }
                else
                {
                    gridProjects.SetCellImage(i, gridProjects.Cols["PRO_NM"].Index, Properties.Resources.项目_1);
                    gridProjects.Rows[i].StyleNew.BackColor = GlobalZaoJia.gSet.UserDef.Colors.ColorXm;
                }
                // 设置节点
                gridProjects.Rows[i].IsNode = true;
                // The tree depth is Lb minus one, so Lb 1, 2 and 3 become levels 0, 1 and 2 under
                // the tree column.
                gridProjects.Rows[i].Node.Level = int.Parse(gcList[i - 1].ZaoJiaProperty.Lb.ToString()) - 1;
            }
            // grid调整为自适应高度,解决换行显示被截取
            gridProjects.AutoSizeRows(1, 2, rowCount, 2,
                                    C1.Win.C1FlexGrid.AutoSizeFlags.IgnoreHidden,
                                    5);
        }
        /// <summary>
        /// 选中
        /// </summary>
        private void btnCheckSelected_Click(object sender, EventArgs e)
        {
            int row;
            row = gridProjects.Row;
            // Returns when there is no current data row, for example when the cursor is on the
            // header.
            if (row < 1) return;
            for (int i = 0; i < gridProjects.Rows.Selected.Count; i++)
            {
                // The header row can be part of the selection, and it has no entry in gcList.
                if (gridProjects.Rows.Selected[i].Index == 0)
                {
                    continue;
                }    
                else
                    gcList[gridProjects.Rows.Selected[i].Index - 1].IsSelected = true;
            }
            this.BindData();
        }
        /// <summary>
        /// 全部取消选择
        /// </summary>
        private void btnClearAll_Click(object sender, EventArgs e)
        {
            // An empty list has nothing to clear or redraw.
            if (gcList.Count == 0)
                return;
            //遍历所有工程列表项并取消选中
            foreach (ZaoJia_Property_Xz item in gcList)
            {
                item.IsSelected = false;
            }
            this.BindData();
        }
        /// <summary>
        /// 选择
        /// </summary>
        private void btnSelect_Click(object sender, EventArgs e)
        {
            SelectProject();
        }
        /// <summary>
        /// 关闭
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Closing this way leaves Confirmed false, so the caller can see that nothing was
            // chosen.
            strGcGuid = "";
            this.Close();
        }
        /// <summary>
        /// 双击
        /// </summary>
        private void gridProjects_DoubleClick(object sender, EventArgs e)
        {
            C1FlexGrid grid = sender as C1FlexGrid;
            // Row 0 is the header and has no node or project.
            if (grid.Row < 1) return;
            grid.Rows[grid.Row].Node.Collapsed = !grid.Rows[grid.Row].Node.Collapsed;
            // In mode 2 a double-click only expands or collapses the node. In mode 1 it also
            // confirms the row.
            if (m_Intlx == 2) return;
            SelectProject();
        }
        /// <summary>
        /// 工程选择
        /// </summary>
        private void SelectProject()
        {
            // The current grid row maps to gcList[row - 1].
            if (gridProjects.Row < 1) return;
            ZaoJia_Property_Xz xz = gcList[gridProjects.Row - 1];
            if (xz == null) return;
            // Mode 1 refuses rows with Lb 1 or 2 and accepts any other level. Mode 2 returns no
            // GUID; the caller reads the ticks in gcList.
            if (m_Intlx == 1)
            {
                if (xz.ZaoJiaProperty.Lb == 1)
                {
                    MessageBox.Show("请选择工程！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                if (xz.ZaoJiaProperty.Lb == 2)
                {
                    MessageBox.Show("请选择工程！", "提示信息", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                strGcGuid = xz.ZaoJiaProperty.GcGuid;
                xz.IsSelected = true;
            }
            Confirmed = true;
            // The import option is copied and saved in both modes.
            m_IsImportDx = chkImportDx.Checked;
            SaveImportDxSetting();
            this.Close();
        }    
        /// <summary>
        /// 编辑事件
        /// </summary>
        private void gridProjects_AfterEdit(object sender, RowColEventArgs e)
        {
            // The edited cell's value is read as text, then turned into the new tick state for
            // every row that changes below.
            string value =gridProjects.GetData(e.Row, e.Col).ToString();
            if (e.Row < gridProjects.Rows.Count && e.Row > 0)
            {
                if (e.Col < gridProjects.Cols.Count && e.Col > 0)
                {
                    // The project is found through the grid's current row.
                    ZaoJia_Property_Xz xz = gcList[gridProjects.Row - 1];
                    if (xz == null) return;
                    // A level-3 row changes only its own tick, so no redraw happens.
                    if (xz.ZaoJiaProperty.Lb == 3)
                    {
                        xz.IsSelected = value.StringToBool();
                        return;
                    }
                    // A level-1 row applies its tick to every entry in gcList.
                    if (xz.ZaoJiaProperty.Lb == 1)
                    {
                        //遍历所有工程列表项并设置选中状态
                        foreach (ZaoJia_Property_Xz item in gcList)
                        {
                            item.IsSelected = value.StringToBool();
                        }
                    }
                    // A level-2 row ticks itself and each of its Items that is found in gcList
                    // with ==. Items that are not found are skipped.
                    if (xz.ZaoJiaProperty.Lb == 2)
                    {
                        xz.IsSelected =value.StringToBool();
                        //遍历下级工程并设置选中状态
                        foreach (ZaoJia_Property item in xz.ZaoJiaProperty.Items)
                        {
                            ZaoJia_Property_Xz gc= gcList.FirstOrDefault(h =>h.ZaoJiaProperty==item);
                            if (gc != null)
                            {
                                gc.IsSelected = value.StringToBool();
                            }
                        }
                    }
                }
            }
            // Redraws from gcList so that the cascaded ticks become visible.
            BindData();
        }
        /// <summary>
        /// 列宽改变
        /// </summary> 
        private void gridProjects_AfterResizeColumn(object sender, RowColEventArgs e)
        {
            // A new column width changes how the text wraps, so the height of rows 1 to the last
            // is fitted again to column 2.
            gridProjects.AutoSizeRows(1, 2, gridProjects.Rows.Count - 1, 2,
                                           C1.Win.C1FlexGrid.AutoSizeFlags.IgnoreHidden,
                                           5);
        }
        /// <summary>
        /// 读取导入到单位INI文件
        /// </summary>
        private void ReadImportDxSetting()
        {
            string returnValue = string.Empty;
            System.Text.StringBuilder temp = new System.Text.StringBuilder(255);
            // Reads key IsImport in section DW of ZaoJiaSet.ini in the application folder, with a
            // buffer of at most 255 characters and an empty default.
            DllAPI.GetPrivateProfileString("DW", "IsImport", "", temp, 255, AppDomain.CurrentDomain.BaseDirectory + "ZaoJiaSet.ini");
            returnValue = temp.ToString();
            // A missing or empty value keeps the designer default of unticked.
            if (!string.IsNullOrEmpty(returnValue))
            {
                chkImportDx.Checked = returnValue.StringToBool();
            }
            temp = null;
        }
        /// <summary>
        /// 保存导入到单位INI文件
        /// </summary>
        private void SaveImportDxSetting()
        {
            
            // Writes bool.ToString(), so the stored value is "True" or "False".
            DllAPI.WritePrivateProfileString("DW", "IsImport", chkImportDx.Checked.ToString(), AppDomain.CurrentDomain.BaseDirectory + "ZaoJiaSet.ini");

        }
        /// <summary>
        /// 绘制前单元格行号
        /// </summary>
        private void gridProjects_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            //行头特殊处理 中间进行删除操作后导致编号问题
            if (e.Row == 0) return;
            C1FlexGrid grid = sender as C1FlexGrid;
            // Column 0 is rewritten only when it doesn't hold the row's own index. For example,
            // row 5 that still shows 6 is changed to 5, so the numbers always follow the rows'
            // positions.
            if (grid.Rows[e.Row][0] == null || grid.Rows[e.Row][0].ToString().StringToInt() != e.Row)
            {
                grid.Rows[e.Row][0] = e.Row;
            }
        }
    }
}
