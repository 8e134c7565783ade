/*
 * Lets the user choose which ColSet items are visible, set the result font, recolour five numbered
 * levels plus one extra 建设其它费 entry in either background or text mode, and edit a version note.
 * The constructor stores the caller's list and settings objects. Load then calls
 * XianShiJMSZStatue, which fills the item grid and builds ListColor and ListFontColor from
 * GlobalZaoJia.gSet.UserDef.Colors, keeping each loaded colour as valueTemp. RefreshColors redraws
 * the colour grid from whichever list the back-colour radio button selects. SetMoRen and
 * SaveColorSetting index those lists by position, so they need Load to have run first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.IO;
using C1.Win.C1FlexGrid;
using BeldeDor.Win.ZaoJiaDb.Common;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJia.GcDatas;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// Settings window that shows or hides report items, sets the result font, edits per-level
    /// background or text colours and a custom version note. Edits go straight into the objects
    /// passed to the constructor and into ListColor and ListFontColor; only SaveColorSetting writes
    /// to disk.
    /// </summary>
    public class ColorSettingForm : C1.Win.C1Ribbon.C1RibbonForm
    {
        private FrmMain _frmMain=null;
        /// <summary>
        /// Each entry is "display name;UserDef_Colors property name", split on ';'. The constructor
        /// adds entries before Load. CreateColorModel turns each entry into an extra colour row,
        /// and SaveColorSetting writes each entry back under the property name.
        /// </summary>
        private List<string> listYssColorText = new List<string>();

        #region "变量和常量定义"
        /// <summary>
        /// Held by reference, so visibility edits change the caller's ColSet objects directly. Grid
        /// row i of m_fgLeftIndex shows item i - 1.
        /// </summary>
        private List<ColSet> lstQdxm_Page { get; set; }

        /// <summary>
        /// 用户默认设置
        /// </summary>
        private UserDefBasic m_basic { get; set; }

        /// <summary>
        /// 结果字体样式
        /// </summary>
        private UserDef_FontStyle m_userdef_FontStyle { get; set; }

 

        /// <summary>
        /// 是否已经更新了分部分项序列项目
        /// </summary>
        public bool m_isUpdateFbfxCsxm { get; set; }

        /// <summary>
        /// 颜色列表
        /// </summary>
        public List<YssColor> ListColor { get; set; }


        /// <summary>
        /// 颜色列表
        /// </summary>
        public List<YssColor> ListFontColor { get; set; }

        /// <summary>
        /// 颜色设置网格
        /// </summary>
        public C1.Win.C1FlexGrid.C1FlexGrid m_fg_SetColor
        {
            // RefreshColors draws through this property, so it always targets m_fgResultSetColor.
            get { return m_fgResultSetColor; }
        }

     


        #endregion

        #region "界面控件"

        private System.ComponentModel.IContainer components = null;
        private C1.Win.C1Input.C1Label m_lbResultFont;
        private C1.Win.C1Input.C1Button m_btResultFontSetting;
        private C1.Win.C1Input.C1Label m_lbResultFontSetType;
        private System.Windows.Forms.Panel m_pnlMain;
        private C1.Win.C1Command.C1DockingTab m_dtSetting;
        private C1.Win.C1Command.C1DockingTabPage m_tpLeftIndex;
        private C1.Win.C1FlexGrid.C1FlexGrid m_fgLeftIndex;
        private C1.Win.C1Command.C1DockingTabPage m_tpResultLsfy;
        private C1.Win.C1FlexGrid.C1FlexGrid m_fgResultLsfy;
        private C1.Win.C1Command.C1DockingTabPage m_tpSetColor;
        private System.Windows.Forms.RadioButton m_rbYssFontColor;
        private System.Windows.Forms.RadioButton m_rbYssBackColor;
        private C1.Win.C1FlexGrid.C1FlexGrid m_fgResultSetColor;
        private C1.Win.C1Command.C1DockingTabPage m_tpZdyVersion;
        private System.Windows.Forms.GroupBox m_gbZdyVersion;
        private C1.Win.C1Input.C1TextBox m_tbZdyVersionInput;
        private C1.Win.C1Input.C1CheckBox m_cbZdyVersion;
        private System.Windows.Forms.Panel m_pnlTop;
        private System.Windows.Forms.Panel m_pnlColorMode;
        private C1.Win.C1Input.C1Button m_refxYssAllMorenSz;

        #endregion

        /// <summary>
        /// 界面初始化
        /// </summary>
        public ColorSettingForm(FrmMain frmMain, List<ColSet> lstQdxm, UserDefBasic basic, UserDef_FontStyle yssFont)
        {    
            // Must run before anything below, because the later steps register events on the
            // controls and style the grids it creates.
            InitializeComponent();

            _frmMain = frmMain;
            this.lstQdxm_Page=lstQdxm;


            this.m_basic = basic;
            this.m_userdef_FontStyle = yssFont;
            // Starts false. Only the two AfterEdit handlers set it to true, and nothing here
            // resets it, so after the form closes a caller can read it to learn whether any
            // visibility checkbox was edited.
            this.m_isUpdateFbfxCsxm = false;

            //颜色分类
            this.listYssColorText.Add("建设其它费;ColorMbGj");


            //注册事件
            this.m_rbYssBackColor.Click += new EventHandler(m_rbYssBackColor_Click);
            // Both radio buttons end in m_rbYssColorMode_Click. That method reads only the
            // back-colour button's Checked state, so clicking either button gives the same result
            // for the same selection.
            this.m_rbYssFontColor.Click += new EventHandler(m_rbYssFontColor_Click);


            //初始化网格
            ClsQiTa.SetGridDefault(m_fgLeftIndex,SelectionModeEnum.Row);
            // All three grids get the same default look with whole-row selection.
            ClsQiTa.SetGridDefault(m_fgResultLsfy,SelectionModeEnum.Row);
            ClsQiTa.SetGridDefault(m_fgResultSetColor,SelectionModeEnum.Row);
            // Only the button caption changes here; its click handler stays the same.
            if (GlobalZaoJia.gSet.Version.IntSoft == 2)
            {
                m_refxYssAllMorenSz.Text = "应用";
            }
        }


        /// <summary>
        /// 界面加载
        /// </summary>
        private void frmLsfyLeftIndex_Load(object sender, EventArgs e)
        {
            // Form-wide styling runs first so that the grid filling afterwards is not restyled.
            WYSIWYG();
            // This builds ListColor and ListFontColor, so nothing that indexes those lists can run
            // before the form has loaded.
            XianShiJMSZStatue(this.lstQdxm_Page, this.m_basic, this.m_userdef_FontStyle);
        }

       
        /// <summary>
        /// 列表数据点击
        /// </summary>
        private void FgResultSetColor_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Row 0 is the header row, so edits there are ignored.
            if (e.Row < 1)
                return;

            // This handler is wired to m_fgLeftIndex, whose rows are filled by XianShiJsqtfOneRow.
            C1.Win.C1FlexGrid.C1FlexGrid fg = sender as C1.Win.C1FlexGrid.C1FlexGrid;

            // Only the visibility checkbox column updates the model; edits to other columns leave
            // ColSet alone.
            if (fg.Cols["col_colCheck"].Name == fg.Cols[fg.Col].Name)
            {
                // col_colSet holds the ColSet object itself, so the row carries its own model. A
                // cell holding anything else yields null, and the edit is ignored.
                ColSet colSet = fg.Rows[e.Row]["col_colSet"] as ColSet;
                if (colSet != null)
                {
                    // The check column holds a bool, so this cast throws if that cell is ever
                    // empty.
                    colSet.Visible = (bool)fg.GetData(e.Row, "col_colCheck");
                    this.m_isUpdateFbfxCsxm = true;
                }
            }
        }
        /// <summary>
        /// 显隐修改
        /// </summary>
        private void m_fgResultSetColor_AfterEdit(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // This handler is wired to m_fgResultLsfy, whose tab starts hidden.
            C1.Win.C1FlexGrid.C1FlexGrid fg = sender as C1.Win.C1FlexGrid.C1FlexGrid;

            if (fg.Cols["col_colCheck"].Name == fg.Cols[fg.Col].Name)
            {
                // Grid rows are offset by one for the header, so row r maps to lstQdxm_Page[r -
                // 1].
                if (e.Row - 1 >= 0 && e.Row - 1 < lstQdxm_Page.Count)
                {
#region code

                    // Only the flag changes here. No ColSet is touched.
                    this.m_isUpdateFbfxCsxm = true;

#endregion code
                }

            }
        }
      

        #region "项目说明"

        /// <summary>
        /// 填写项目说明，看是不是修改表里面的正常设置
        /// </summary>
        private void CbZdyVersion_Click(object sender, EventArgs e)
        {
            // Click fires after the checkbox has toggled, so Checked already holds the new state.
            this.m_basic.IsZdyVersion = this.m_cbZdyVersion.Checked;
        }
        /// <summary>
        /// 说明输入完毕
        /// </summary>
        private void TbZdyVersionInput_TextChanged(object sender, EventArgs e)
        {
            // Runs on every keystroke, so the stored note always matches the box, minus leading
            // and trailing spaces.
            this.m_basic.ZdyVersion = this.m_tbZdyVersionInput.Text.Trim();
        }
        #endregion

        #region "结果字体修改"

        /// <summary>
        /// Applies the chosen font to the sample label and copies its six fields into the shared
        /// UserDef_FontStyle only when the dialog returns OK. Cancel leaves both unchanged.
        /// </summary>
        private void BtResultFontSetting_Click(object sender, EventArgs e)
        {
            // Show the font dialog.
            FontDialog fontDialog = new FontDialog();

            // Colour and effects options are turned off in the dialog. Underline and Strikeout are
            // still read back from the returned Font.
            fontDialog.ShowColor = false;
            fontDialog.ShowEffects = false;
            // Opens the dialog on the currently stored style rather than the default font.
            fontDialog.Font = GetFont(this.m_userdef_FontStyle);

            if (DialogResult.OK == fontDialog.ShowDialog())
            {
                // The sample label shows the new font at once, without waiting for a save.
                this.m_lbResultFontSetType.Font = fontDialog.Font;
                this.m_userdef_FontStyle.Name = fontDialog.Font.Name;
                this.m_userdef_FontStyle.Size = fontDialog.Font.Size;
                this.m_userdef_FontStyle.Bold = fontDialog.Font.Bold;
                this.m_userdef_FontStyle.Underline = fontDialog.Font.Underline;
                this.m_userdef_FontStyle.Italic = fontDialog.Font.Italic;
                this.m_userdef_FontStyle.Strikeout = fontDialog.Font.Strikeout;



            }
            // The dialog is disposed whether or not OK was pressed.
            fontDialog.Dispose();
            fontDialog = null;

        }
        #endregion
        #region "颜色设置"

        /// <summary>
        /// 点击颜色按钮修改颜色
        /// </summary>
        private void m_FgYssSetColor_CellButtonClick(object sender, C1.Win.C1FlexGrid.RowColEventArgs e)
        {
            // Reads the grid's current row rather than e.Row, so the header row (0) is skipped
            // here.
            if (this.m_fgResultSetColor.Row < 1)
                return;

            // In this grid col_colSet holds a YssColor. Any other value casts to null, and the
            // click does nothing.
            YssColor colorModel = this.m_fgResultSetColor.Rows[this.m_fgResultSetColor.Row]["col_colSet"] as YssColor;
            if (colorModel != null)
            {
                // Color is a value type, so the picker edits a local copy. The model changes only
                // when it is assigned back below.
                Color color = colorModel.value;
                // On a false return the model keeps its colour and the grid is not redrawn.
                bool flag= GcFuctionHelper.GetElseColor(ref color);
                if (!flag) return;

                colorModel.value = color;
                //更新列表
                RefreshColors();
            }

           
        }

        private void m_rbYssBackColor_Click(object sender, EventArgs e)
        {
            m_rbYssColorMode_Click();
        }

        private void m_rbYssFontColor_Click(object sender, EventArgs e)
        {
            m_rbYssColorMode_Click();
        }

        /// <summary>
        /// 颜色模式设置，设置字体颜色是否起作用
        /// </summary>
        private void m_rbYssColorMode_Click()
        {
            // m_basic mirrors the radio state, so the chosen mode travels back to the caller's
            // object.
            this.m_basic.IsYssBackColorMode = this.m_rbYssBackColor.Checked;
            // The reset button only resets ListColor, so it is shown only in background mode.
            this.m_refxYssAllMorenSz.Visible = this.m_rbYssBackColor.Checked;

            //更新列表
            RefreshColors();
        }

        #endregion
 

        #region "方法函数"

        /// <summary>
        /// 显示结果
        /// </summary>
        public void XianShiJMSZStatue(List<ColSet> lstQdxm, UserDefBasic basic, UserDef_FontStyle yssFont)
        {
            
#region code


            //解决标题文字的效果
            m_lbResultFontSetType.Font = this.GetFont(yssFont);

            //******************************************************
            //分部分项的显示项目设置
            XianShiJsqtfProjProc<ColSet>(m_fgLeftIndex, lstQdxm, XianShiJsqtfOneRow);

            //颜色列表: the five levels (and 建设其它费) from the current colours, as SetMoRen and RefreshColors index them
            this.ListColor = new List<YssColor>();
            // With prefix "ColorL", the loop reads ColorL1 to ColorL5, and the extra 建设其它费 entry
            // makes six items in total.
            CreateColorModel(this.ListColor, "ColorL");
            this.ListFontColor = new List<YssColor>();
            // isTreeAll is false here, so ListFontColor holds only the five ColorFontL1 to
            // ColorFontL5 entries.
            CreateColorModel(this.ListFontColor, "ColorFontL", false);
            // SetColor has to come before RefreshColors, because RefreshColors chooses its list
            // from the radio state that SetColor sets.
            SetColor();
            RefreshColors();


 
 #endregion code

        }

        /// <summary>
        /// 显示一行项目
        /// </summary>
        private void XianShiJsqtfOneRow(C1.Win.C1FlexGrid.C1FlexGrid grid, int row, ColSet colSet)
        {
            // The model object is stored in the row itself, which lets FgResultSetColor_AfterEdit
            // reach it from the row alone.
            grid.SetData(row, "col_colSet", colSet);
            grid.SetData(row, "col_colKey", GetNumKey(colSet.Key));
            // Known internal column names are shown in Chinese. Any other ReportName is shown
            // unchanged.
            grid.SetData(row, "col_colReportName", CheckSetColorIsOrZd(colSet.ReportName));
            grid.SetData(row, "col_colName", colSet.Name);
            // The check column gets a bool. The AfterEdit handler unboxes this value.
            grid.SetData(row, "col_colCheck", colSet.Visible);
            // A key starting with "-" hides the row but still fills it, so row i stays paired with
            // list item i - 1.
            if (colSet.Key.StartsWith("-"))
            {
                grid.Rows[row].Visible = false;
            }
        }

        /// <summary>
        /// 把列名转换为中文说明
        /// </summary>
        /// <param name="sjxmText">数据项目文字</param>
        private string CheckSetColorIsOrZd(string sjxmText)
        {
            // Matches exact, case-sensitive strings. A value not listed here falls through to the
            // default and comes back as passed in.
            string colName = sjxmText;
            switch (colName)
            {
                case "colIsReport":
                    return "报表打印";
                case "colIsJmmb":
                    return "绿色模板";
                case "colIsCueBidQd":
                    return "招投标清单";
                case "colType":
                    return "类型";
                case "colKey":
                    return "序号";
                case "colKeyCode":
                    return "系统序号";
                case "colName":
                    return "项目名称";
                case "colCheck":
                    return "显隐";
                case "colReportName":
                    return "报表名字";
                default:
                    return sjxmText;
            }
        }

        /// <summary>
        /// 得到所在层数
        /// </summary>
        /// <param name="curKey">当前序号</param>
        /// <returns></returns>
        private string GetNumKey(string curKey)
        {
            // Only the last character of the key sets the level. A negative value yields an empty
            // cell, 0 yields the 建设其它费 label, and any other digit is prefixed with 费用.
            string lastKey = curKey.Right(1);
            if (lastKey.StringToInt() < 0) return "";

            string header = string.Empty;
            if (lastKey.StringToInt() == 0) //建设其它费
            {
                return "建设其它费";
            }
            else
            {
                return "费用" + lastKey.GetChineseString();
            }
        }


        /// <summary>
        /// 设置颜色
        /// </summary>
        ///<param name="isTreeAll">是不是都是三层列表，现在用一层列表</param>
        private void CreateColorModel(List<YssColor> _listColor, string YssColorText, bool isTreeAll = true)
        {

            YssColor ssModel;
            // Mc takes the single character at position i of this template. For example, i = 0
            // gives "[-：空间合计" and i = 3 gives "0-：空间合计".
            string yssDefaultHeader = "[{{0}}级颜色]-[{1}级标题] [{2}级结果] [{3}级空行]";

            //添加设置
            for (int i = 0; i < 5; i++)
            {
                ssModel = new YssColor();
                ssModel.SelColor = "自定义";
                ssModel.Bh = "";

                if (i < yssDefaultHeader.Length) ssModel.Mc = yssDefaultHeader[i] + "-：空间合计";
                else ssModel.Mc = "－-：空间合计";


                // Fbcch runs from 1 to 5 in loop order. RefreshColors turns it into the tree
                // level.
                ssModel.Fbcch = i+1;
                // The property name is built from the prefix, e.g. prefix "ColorX" and i = 2 give
                // "ColorX3". A missing property makes GetProperty return null, and the next line
                // throws.
                var typeColor = typeof(UserDef_Colors).GetProperty(YssColorText + (i + 1));
                // The unboxing cast requires the property to be of type Color.
                ssModel.value = (Color)typeColor.GetValue(GlobalZaoJia.gSet.UserDef.Colors, null);
                // valueTemp keeps the loaded colour as a baseline. SaveColorSetting compares
                // against it to decide whether anything changed.
                ssModel.valueTemp = (Color)typeColor.GetValue(GlobalZaoJia.gSet.UserDef.Colors, null);
                _listColor.Add(ssModel);

     
            }
            // When false, only the five numbered levels are built. SetMoRen and SaveColorSetting
            // rely on ListFontColor having exactly those five.
            if (isTreeAll)
            {
                //建设其它费；费用X;预备费;预留费
                foreach (var item in this.listYssColorText)
                {
                    ssModel = new YssColor();
                    ssModel.SelColor = "自定义";
                    ssModel.Bh = "";
                    // The part before ';' becomes Mc. SaveColorSetting finds this entry again by
                    // matching that text.
                    ssModel.Mc = item.Split(';')[0];
                    // Level 6 is shown one step below the five numbered levels (tree level 5 after
                    // RefreshColors subtracts one).
                    ssModel.Fbcch = 6;
                    // The part after ';' names the UserDef_Colors property that supplies the
                    // colour.
                    var typeColor = typeof(UserDef_Colors).GetProperty(item.Split(';')[1]);
                    ssModel.value = (Color)typeColor.GetValue(GlobalZaoJia.gSet.UserDef.Colors, null);
                    ssModel.valueTemp = (Color)typeColor.GetValue(GlobalZaoJia.gSet.UserDef.Colors, null);
                    _listColor.Add(ssModel);
                }
            }
 

        }

        /// <summary>
        /// 设置颜色
        /// </summary>
        private void SetColor()
        {

            // Setting Checked in code raises CheckedChanged, not Click, so this does not run
            // m_rbYssColorMode_Click. Callers must redraw on their own, as XianShiJMSZStatue does.
            m_rbYssBackColor.Checked = this.m_basic.IsYssBackColorMode;
            m_rbYssFontColor.Checked = !this.m_basic.IsYssBackColorMode;
            // The reset button is visible only in background mode, matching
            // m_rbYssColorMode_Click.
            this.m_refxYssAllMorenSz.Visible = this.m_rbYssBackColor.Checked;

      
        }

        /// <summary>
        /// 设置颜色默认颜色
        /// </summary>
        public void SetMoRen(UserDef_Colors color)
        {
            // Syncs the radio buttons with m_basic first, so RefreshColors later picks the
            // matching list.
            SetColor();

            //结果显示
            this.ListColor[0].value = color.ColorL1;
            // Only value changes and valueTemp keeps the loaded baseline, so after a reset to
            // defaults SaveColorSetting sees a difference. The grid is not redrawn here.
            this.ListColor[1].value = color.ColorL2;
            this.ListColor[2].value = color.ColorL3;
            this.ListColor[3].value = color.ColorL4;
            this.ListColor[4].value = color.ColorL5;
            // Index 5 assumes ListColor was built with the extra 建设其它费 entry (5 levels + 1).
            // ListFontColor needs only 5.
            this.ListColor[5].value= color.ColorMbGj;

            //结果显示
            this.ListFontColor[0].value = color.ColorFontL1;
            // Font colours use indexes 0 to 4 only.
            this.ListFontColor[1].value = color.ColorFontL2;
            this.ListFontColor[2].value = color.ColorFontL3;
            this.ListFontColor[3].value = color.ColorFontL4;
            this.ListFontColor[4].value = color.ColorFontL5;
        }

        /// <summary>
        /// 保存当前的颜色设置
        /// </summary>
        public bool SaveColorSetting()
        {
            // The result is true only when at least one colour in either list differs from its
            // baseline.
            bool isButtonFontSet = false;
            // When nothing differs from the loaded baseline, the method returns false and the file
            // is not opened or written.
            if (this.ListColor.Any(h => !h.value.Equals(h.valueTemp))|| this.ListFontColor.Any(h => !h.value.Equals(h.valueTemp)))
            {
                isButtonFontSet = true;
            }
            else
            {
                return isButtonFontSet;
            }

            

            //保存最后的设置
            string configFileName = Path.Combine(DirHelper.DataDir, "colorSetting.config");
            // All three loops below edit this same in-memory document.
            XmlHelper xh = new XmlHelper(configFileName, false);

            //颜色定义-需要加结果的荧光笔颜色
            for (int j = 0; j < 5; j++)
            {
                // Element and property names match, for example j = 0 targets "ColorL1" in both
                // the XML and UserDef_Colors.
                string strColName = "ColorL" + (j + 1);
                // Colours are written as "#AARRGGBB", e.g. FromArgb(255, 240, 180, 180) becomes
                // "#FFF0B4B4".
                string strValue = string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", ListColor[j].value.A, ListColor[j].value.R, ListColor[j].value.G, ListColor[j].value.B);
                // Looks only at direct children of UserDef and takes the first element with the
                // matching name.
                XElement xpColor = xh.XElement("UserDef").Elements().Where(o => o.Name.ToString() == strColName).FirstOrDefault();
                // A missing element is skipped in the file, but the in-memory setting on the next
                // line is still updated.
                if (xpColor != null)
                {
                    xpColor.SetAttributeValue("value", strValue);
                }
                // The global colour object gets the same hex string, so the new colour takes
                // effect in memory even when the XML element is missing.
                EntityHelper.SetValue(GlobalZaoJia.gSet.UserDef.Colors, typeof(UserDef_Colors).GetProperty(strColName), strValue);
            }
            //建设其费设置
            foreach (var item in this.listYssColorText)
            {
                // Entries are matched by display name, so renaming Mc in CreateColorModel breaks
                // this lookup.
                YssColor colorModel = ListColor.FirstOrDefault(h => h.Mc == item.Split(';')[0]);
                // Null when no ListColor entry carries this display name, and then that property
                // is neither written nor set.
                if (colorModel != null)
                {
                    string strColName = item.Split(';')[1];
                    string strValue = string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", colorModel.value.A, colorModel.value.R, colorModel.value.G, colorModel.value.B);

                    XElement xpColor = xh.XElement("UserDef").Elements().Where(o => o.Name.ToString() == strColName).FirstOrDefault();
                    if (xpColor != null)
                    {
                        xpColor.SetAttributeValue("value", strValue);
                    }
                    EntityHelper.SetValue(GlobalZaoJia.gSet.UserDef.Colors, typeof(UserDef_Colors).GetProperty(strColName), strValue);
                }
            }

            //字体颜色
            for (int i = 0; i < 5; i++)
            {
                // Mirrors the background loop with the ColorFontL names and ListFontColor indexes
                // 0 to 4.
                string strColName = "ColorFontL" + (i + 1);
                string strValue = string.Format("#{0:X2}{1:X2}{2:X2}{3:X2}", ListFontColor[i].value.A, ListFontColor[i].value.R, ListFontColor[i].value.G, ListFontColor[i].value.B);
                XElement xpColor = xh.XElement("UserDef").Elements().Where(o => o.Name.ToString() == strColName).FirstOrDefault();
                if (xpColor != null)
                {
                    xpColor.SetAttributeValue("value", strValue);
                }
                EntityHelper.SetValue(GlobalZaoJia.gSet.UserDef.Colors, typeof(UserDef_Colors).GetProperty(strColName), strValue);
            }

            // The file is saved once, after all background, extra and font colours are applied.
            xh.save(true);


            // Always true at this point, since the no-change case returned earlier.
            return isButtonFontSet;
        }


        /// <summary>
        /// 结果：设置颜色
        /// </summary>
        public void RefreshColors()
        {
            // The colour grid is drawn from ListColor in background mode and from ListFontColor in
            // font mode.
            C1.Win.C1FlexGrid.C1FlexGrid grid = m_fg_SetColor;
            List<YssColor> listYssColor = null;
            if (this.m_rbYssBackColor.Checked)
            {
                listYssColor = this.ListColor;
                
            }
            else
            {
                listYssColor = this.ListFontColor;
            }

            // One row more than the list to keep the header row at 0. Resizing also drops rows
            // left over from a longer list in the other mode.
            grid.Rows.Count = listYssColor.Count + 1;
            // i counts grid rows starting at 1, so list item k is drawn on row k + 1.
            int i = 0;
            foreach (YssColor colorModel in listYssColor)
            {
                i++;
                C1.Win.C1FlexGrid.Row rowYssColor = grid.Rows[i];
                // The helper fills the row's cells from the model.
                GcFuctionHelper.XianshiOneRow(grid, rowYssColor, colorModel);
                // Turning each row into a node lets Node.Level indent it in the tree column set up
                // in InitializeComponent.
                rowYssColor.IsNode = true;
                // Fbcch 1..5 becomes tree levels 0..4, and the extra entry (Fbcch 6) becomes level
                // 5.
                rowYssColor.Node.Level = colorModel.Fbcch - 1;

                // Clearing first stops a row from keeping the back colour after switching to font
                // mode, or the reverse.
                rowYssColor.StyleNew.Clear();
                if (this.m_rbYssBackColor.Checked)
                {
                    rowYssColor.StyleNew.BackColor = colorModel.value;
                }
                else
                {
                    rowYssColor.StyleNew.ForeColor = colorModel.value;
                }
            }
            
        }


        #endregion

        #region "界面设置"


        /// <summary>
        /// 所见即所得界面规范化
        /// </summary>
        private void WYSIWYG()
        {
            // Applies the shared control styling to this form.
            OperateView.SetFormControlsStyle(this);
        }

        #endregion

        /// <summary>
        /// 结果：分部分项序列项目
        /// </summary>
        private void XianShiJsqtfProjProc<T>(C1.Win.C1FlexGrid.C1FlexGrid grid, List<T> _source, Action<C1.Win.C1FlexGrid.C1FlexGrid, int, T> _action)
        {
            // Sizes the grid once and fills rows 1..Count; the callback gets the 1-based grid row
            // and the matching item.
            grid.Rows.Count = _source.Count + 1;
            // An empty source leaves just the header row, and the callback is never called.
            for (int i = 1; i <= _source.Count; i++)
            {
                _action(grid, i, _source[i - 1]);
            }
        }

        #region code


        /// <summary>
        /// 设置当前的字体样式
        /// </summary>
        /// <param name="curretFontStyle"></param>
        public Font GetFont(UserDef_FontStyle curretFontStyle)
        {
            // Style flags are OR-ed, so any mix of bold, italic, underline and strikeout is kept.
            FontStyle newFontStyle = FontStyle.Regular;
            // For example, Bold and Italic both true give FontStyle.Bold | FontStyle.Italic.
            if (curretFontStyle.Bold)
            {
                newFontStyle = newFontStyle | FontStyle.Bold;
            }
            if (curretFontStyle.Italic)
            {
                newFontStyle = newFontStyle | FontStyle.Italic;
            }
            if (curretFontStyle.Underline)
            {
                newFontStyle = newFontStyle | FontStyle.Underline;
            }
            if (curretFontStyle.Strikeout)
            {
                newFontStyle = newFontStyle | FontStyle.Strikeout;
            }
            // Returns a new Font on each call.
            return new Font(curretFontStyle.Name, curretFontStyle.Size, newFontStyle);
        }
        #endregion code

        /// <summary>
        /// Resets only ListColor. Font colours stay as they are, and valueTemp is untouched, so
        /// SaveColorSetting still detects the reset as a change.
        /// </summary>
        private void m_refxYssAllMorenSz_Click(object sender, EventArgs e)
        {

            // Only the first five entries get fixed defaults; later entries keep their colour
            // unless their Mc matches the text below.
            for (int i = 1; i <= ListColor.Count; i++)
            {
                //荧光笔颜色
                YssColor colorModel = ListColor[i - 1];
                // i is 1-based, so case 1 sets ListColor[0], the level-1 entry.
                switch (i)
                {
                    case 1:
                        colorModel.value = Color.FromArgb(255, 240, 180, 180);//荧光笔
                        break;
                    case 2:
                        colorModel.value = Color.FromArgb(255, 100, 230, 201);//荧光笔
                        break;
                    case 3:
                        colorModel.value = Color.FromArgb(255, 215, 180, 240);//荧光笔
                        break;
                    case 4:
                        colorModel.value = Color.FromArgb(255, 160, 210, 210);//荧光笔
                        break;
                    case 5:
                        colorModel.value = Color.FromArgb(255, 180, 240, 180);//荧光笔
                        break;
                    default:
                        break;

                }

                // The match is on exact display text, independent of position in the list.
                if (colorModel.Mc == "－：空间合计")
                    colorModel.value = Color.FromArgb(255, 192, 220, 192);//荧光笔
            }
            //刷新结果显示
            RefreshColors();
        }

        #region "界面布局"

        /// <summary>
        /// 清理所有正在使用的资源
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only on an explicit dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. Of the four tabs only 显示项目 starts visible, because the other three
        /// have TabVisible set to false. The colour grid draws its tree in column 1. The AfterEdit,
        /// CellButtonClick, Click, TextChanged and Load handlers above are wired here, except the
        /// radio buttons, which the constructor wires.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorSettingForm));
            this.m_lbResultFont = new C1.Win.C1Input.C1Label();
            this.m_btResultFontSetting = new C1.Win.C1Input.C1Button();
            this.m_lbResultFontSetType = new C1.Win.C1Input.C1Label();
            this.m_pnlMain = new System.Windows.Forms.Panel();
            this.m_dtSetting = new C1.Win.C1Command.C1DockingTab();
            this.m_tpLeftIndex = new C1.Win.C1Command.C1DockingTabPage();
            this.m_fgLeftIndex = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.m_tpResultLsfy = new C1.Win.C1Command.C1DockingTabPage();
            this.m_fgResultLsfy = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.m_tpSetColor = new C1.Win.C1Command.C1DockingTabPage();
            this.m_fgResultSetColor = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.m_pnlColorMode = new System.Windows.Forms.Panel();
            this.m_refxYssAllMorenSz = new C1.Win.C1Input.C1Button();
            this.m_rbYssBackColor = new System.Windows.Forms.RadioButton();
            this.m_rbYssFontColor = new System.Windows.Forms.RadioButton();
            this.m_tpZdyVersion = new C1.Win.C1Command.C1DockingTabPage();
            this.m_gbZdyVersion = new System.Windows.Forms.GroupBox();
            this.m_tbZdyVersionInput = new C1.Win.C1Input.C1TextBox();
            this.m_cbZdyVersion = new C1.Win.C1Input.C1CheckBox();
            this.m_pnlTop = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.m_lbResultFont)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btResultFontSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_lbResultFontSetType)).BeginInit();
            this.m_pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_dtSetting)).BeginInit();
            this.m_dtSetting.SuspendLayout();
            this.m_tpLeftIndex.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_fgLeftIndex)).BeginInit();
            this.m_tpResultLsfy.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_fgResultLsfy)).BeginInit();
            this.m_tpSetColor.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_fgResultSetColor)).BeginInit();
            this.m_pnlColorMode.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_refxYssAllMorenSz)).BeginInit();
            this.m_tpZdyVersion.SuspendLayout();
            this.m_gbZdyVersion.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_tbZdyVersionInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cbZdyVersion)).BeginInit();
            this.m_pnlTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lbResultFont
            // 
            this.m_lbResultFont.AutoSize = true;
            this.m_lbResultFont.BackColor = System.Drawing.Color.Transparent;
            this.m_lbResultFont.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_lbResultFont.ForeColor = System.Drawing.Color.Black;
            this.m_lbResultFont.Location = new System.Drawing.Point(13, 18);
            this.m_lbResultFont.Name = "m_lbResultFont";
            this.m_lbResultFont.Size = new System.Drawing.Size(65, 12);
            this.m_lbResultFont.TabIndex = 0;
            this.m_lbResultFont.Tag = null;
            this.m_lbResultFont.Text = "结果字体：";
            this.m_lbResultFont.TextDetached = true;
            // 
            // m_btResultFontSetting
            // 
            this.m_btResultFontSetting.Location = new System.Drawing.Point(78, 13);
            this.m_btResultFontSetting.Name = "m_btResultFontSetting";
            this.m_btResultFontSetting.Size = new System.Drawing.Size(75, 23);
            this.m_btResultFontSetting.TabIndex = 1;
            this.m_btResultFontSetting.Text = "字体设置";
            this.m_btResultFontSetting.UseVisualStyleBackColor = true;
            this.m_btResultFontSetting.Click += new System.EventHandler(this.BtResultFontSetting_Click);
            // 
            // m_lbResultFontSetType
            // 
            this.m_lbResultFontSetType.AutoSize = true;
            this.m_lbResultFontSetType.BackColor = System.Drawing.Color.Transparent;
            this.m_lbResultFontSetType.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_lbResultFontSetType.ForeColor = System.Drawing.Color.Black;
            this.m_lbResultFontSetType.Location = new System.Drawing.Point(159, 18);
            this.m_lbResultFontSetType.Name = "m_lbResultFontSetType";
            this.m_lbResultFontSetType.Size = new System.Drawing.Size(185, 12);
            this.m_lbResultFontSetType.TabIndex = 0;
            this.m_lbResultFontSetType.Tag = null;
            this.m_lbResultFontSetType.Text = "结果字体样式示例";
            this.m_lbResultFontSetType.TextDetached = true;
            // 
            // m_pnlMain
            // 
            this.m_pnlMain.Controls.Add(this.m_dtSetting);
            this.m_pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pnlMain.Location = new System.Drawing.Point(0, 50);
            this.m_pnlMain.Name = "m_pnlMain";
            this.m_pnlMain.Padding = new System.Windows.Forms.Padding(5);
            this.m_pnlMain.Size = new System.Drawing.Size(552, 348);
            this.m_pnlMain.TabIndex = 3;
            // 
            // m_dtSetting
            // 
            this.m_dtSetting.Controls.Add(this.m_tpLeftIndex);
            this.m_dtSetting.Controls.Add(this.m_tpResultLsfy);
            this.m_dtSetting.Controls.Add(this.m_tpSetColor);
            this.m_dtSetting.Controls.Add(this.m_tpZdyVersion);
            this.m_dtSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_dtSetting.Location = new System.Drawing.Point(5, 5);
            this.m_dtSetting.Name = "m_dtSetting";
            this.m_dtSetting.Size = new System.Drawing.Size(542, 338);
            this.m_dtSetting.TabIndex = 0;
            this.m_dtSetting.TabsSpacing = 5;
            this.m_dtSetting.TabStyle = C1.Win.C1Command.TabStyleEnum.Office2010;
            this.m_dtSetting.VisualStyle = C1.Win.C1Command.VisualStyle.Office2010Blue;
            this.m_dtSetting.VisualStyleBase = C1.Win.C1Command.VisualStyle.Office2010Blue;
            // 
            // m_tpLeftIndex
            // 
            this.m_tpLeftIndex.Controls.Add(this.m_fgLeftIndex);
            this.m_tpLeftIndex.Location = new System.Drawing.Point(1, 25);
            this.m_tpLeftIndex.Name = "m_tpLeftIndex";
            this.m_tpLeftIndex.Padding = new System.Windows.Forms.Padding(3);
            this.m_tpLeftIndex.Size = new System.Drawing.Size(540, 312);
            this.m_tpLeftIndex.TabIndex = 0;
            this.m_tpLeftIndex.Text = "显示项目";
            // 
            // m_fgLeftIndex
            // 
            this.m_fgLeftIndex.ColumnInfo = resources.GetString("m_fgLeftIndex.ColumnInfo");
            this.m_fgLeftIndex.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_fgLeftIndex.Location = new System.Drawing.Point(3, 3);
            this.m_fgLeftIndex.Name = "m_fgLeftIndex";
            this.m_fgLeftIndex.Rows.DefaultSize = 20;
            this.m_fgLeftIndex.Size = new System.Drawing.Size(534, 306);
            this.m_fgLeftIndex.StyleInfo = resources.GetString("m_fgLeftIndex.StyleInfo");
            this.m_fgLeftIndex.TabIndex = 0;
            this.m_fgLeftIndex.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.FgResultSetColor_AfterEdit);
            // 
            // m_tpResultLsfy
            // 
            this.m_tpResultLsfy.Controls.Add(this.m_fgResultLsfy);
            this.m_tpResultLsfy.Location = new System.Drawing.Point(1, 25);
            this.m_tpResultLsfy.Name = "m_tpResultLsfy";
            this.m_tpResultLsfy.Padding = new System.Windows.Forms.Padding(3);
            this.m_tpResultLsfy.Size = new System.Drawing.Size(540, 312);
            this.m_tpResultLsfy.TabIndex = 1;
            this.m_tpResultLsfy.TabVisible = false;
            this.m_tpResultLsfy.Text = "临时费用";
            // 
            // m_fgResultLsfy
            // 
            this.m_fgResultLsfy.ColumnInfo = resources.GetString("m_fgResultLsfy.ColumnInfo");
            this.m_fgResultLsfy.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_fgResultLsfy.Location = new System.Drawing.Point(3, 3);
            this.m_fgResultLsfy.Name = "m_fgResultLsfy";
            this.m_fgResultLsfy.Rows.DefaultSize = 20;
            this.m_fgResultLsfy.Size = new System.Drawing.Size(534, 306);
            this.m_fgResultLsfy.StyleInfo = resources.GetString("m_fgResultLsfy.StyleInfo");
            this.m_fgResultLsfy.TabIndex = 0;
            this.m_fgResultLsfy.AfterEdit += new C1.Win.C1FlexGrid.RowColEventHandler(this.m_fgResultSetColor_AfterEdit);
            // 
            // m_tpSetColor
            // 
            this.m_tpSetColor.Controls.Add(this.m_fgResultSetColor);
            this.m_tpSetColor.Controls.Add(this.m_pnlColorMode);
            this.m_tpSetColor.Location = new System.Drawing.Point(1, 25);
            this.m_tpSetColor.Name = "m_tpSetColor";
            this.m_tpSetColor.Padding = new System.Windows.Forms.Padding(3);
            this.m_tpSetColor.Size = new System.Drawing.Size(540, 312);
            this.m_tpSetColor.TabIndex = 2;
            this.m_tpSetColor.TabVisible = false;
            this.m_tpSetColor.Text = "颜色设置";
            // 
            // m_fgResultSetColor
            // 
            this.m_fgResultSetColor.ColumnInfo = resources.GetString("m_fgResultSetColor.ColumnInfo");
            this.m_fgResultSetColor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_fgResultSetColor.Location = new System.Drawing.Point(3, 39);
            this.m_fgResultSetColor.Name = "m_fgResultSetColor";
            this.m_fgResultSetColor.Rows.DefaultSize = 20;
            this.m_fgResultSetColor.Size = new System.Drawing.Size(534, 270);
            this.m_fgResultSetColor.StyleInfo = resources.GetString("m_fgResultSetColor.StyleInfo");
            this.m_fgResultSetColor.TabIndex = 0;
            this.m_fgResultSetColor.Tree.Column = 1;
            this.m_fgResultSetColor.CellButtonClick += new C1.Win.C1FlexGrid.RowColEventHandler(this.m_FgYssSetColor_CellButtonClick);
            // 
            // m_pnlColorMode
            // 
            this.m_pnlColorMode.Controls.Add(this.m_refxYssAllMorenSz);
            this.m_pnlColorMode.Controls.Add(this.m_rbYssBackColor);
            this.m_pnlColorMode.Controls.Add(this.m_rbYssFontColor);
            this.m_pnlColorMode.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pnlColorMode.Location = new System.Drawing.Point(3, 3);
            this.m_pnlColorMode.Name = "m_pnlColorMode";
            this.m_pnlColorMode.Padding = new System.Windows.Forms.Padding(6);
            this.m_pnlColorMode.Size = new System.Drawing.Size(534, 36);
            this.m_pnlColorMode.TabIndex = 5;
            // 
            // m_refxYssAllMorenSz
            // 
            this.m_refxYssAllMorenSz.Dock = System.Windows.Forms.DockStyle.Right;
            this.m_refxYssAllMorenSz.Location = new System.Drawing.Point(402, 6);
            this.m_refxYssAllMorenSz.Name = "m_refxYssAllMorenSz";
            this.m_refxYssAllMorenSz.Size = new System.Drawing.Size(126, 24);
            this.m_refxYssAllMorenSz.TabIndex = 5;
            this.m_refxYssAllMorenSz.Text = "恢复默认颜色";
            this.m_refxYssAllMorenSz.UseVisualStyleBackColor = true;
            this.m_refxYssAllMorenSz.Click += new System.EventHandler(this.m_refxYssAllMorenSz_Click);
            // 
            // m_rbYssBackColor
            // 
            this.m_rbYssBackColor.AutoSize = true;
            this.m_rbYssBackColor.BackColor = System.Drawing.Color.Transparent;
            this.m_rbYssBackColor.Checked = true;
            this.m_rbYssBackColor.Location = new System.Drawing.Point(4, 9);
            this.m_rbYssBackColor.Name = "m_rbYssBackColor";
            this.m_rbYssBackColor.Size = new System.Drawing.Size(119, 16);
            this.m_rbYssBackColor.TabIndex = 4;
            this.m_rbYssBackColor.TabStop = true;
            this.m_rbYssBackColor.Text = "背景颜色模式";
            this.m_rbYssBackColor.UseVisualStyleBackColor = false;
            // 
            // m_rbYssFontColor
            // 
            this.m_rbYssFontColor.AutoSize = true;
            this.m_rbYssFontColor.BackColor = System.Drawing.Color.Transparent;
            this.m_rbYssFontColor.Location = new System.Drawing.Point(128, 9);
            this.m_rbYssFontColor.Name = "m_rbYssFontColor";
            this.m_rbYssFontColor.Size = new System.Drawing.Size(119, 16);
            this.m_rbYssFontColor.TabIndex = 4;
            this.m_rbYssFontColor.Text = "字体颜色模式";
            this.m_rbYssFontColor.UseVisualStyleBackColor = false;
            // 
            // m_tpZdyVersion
            // 
            this.m_tpZdyVersion.Controls.Add(this.m_gbZdyVersion);
            this.m_tpZdyVersion.Location = new System.Drawing.Point(1, 25);
            this.m_tpZdyVersion.Name = "m_tpZdyVersion";
            this.m_tpZdyVersion.Padding = new System.Windows.Forms.Padding(3);
            this.m_tpZdyVersion.Size = new System.Drawing.Size(540, 312);
            this.m_tpZdyVersion.TabIndex = 3;
            this.m_tpZdyVersion.TabVisible = false;
            this.m_tpZdyVersion.Text = "项目说明";
            // 
            // m_gbZdyVersion
            // 
            this.m_gbZdyVersion.Controls.Add(this.m_tbZdyVersionInput);
            this.m_gbZdyVersion.Controls.Add(this.m_cbZdyVersion);
            this.m_gbZdyVersion.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_gbZdyVersion.Location = new System.Drawing.Point(3, 3);
            this.m_gbZdyVersion.Name = "m_gbZdyVersion";
            this.m_gbZdyVersion.Size = new System.Drawing.Size(534, 90);
            this.m_gbZdyVersion.TabIndex = 0;
            this.m_gbZdyVersion.TabStop = false;
            this.m_gbZdyVersion.Text = "项目说明";
            // 
            // m_tbZdyVersionInput
            // 
            this.m_tbZdyVersionInput.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_tbZdyVersionInput.Location = new System.Drawing.Point(137, 35);
            this.m_tbZdyVersionInput.Name = "m_tbZdyVersionInput";
            this.m_tbZdyVersionInput.Size = new System.Drawing.Size(123, 19);
            this.m_tbZdyVersionInput.TabIndex = 1;
            this.m_tbZdyVersionInput.Tag = null;
            this.m_tbZdyVersionInput.TextDetached = true;
            this.m_tbZdyVersionInput.TextChanged += new System.EventHandler(this.TbZdyVersionInput_TextChanged);
            // 
            // m_cbZdyVersion
            // 
            this.m_cbZdyVersion.BackColor = System.Drawing.Color.Transparent;
            this.m_cbZdyVersion.BorderColor = System.Drawing.Color.Transparent;
            this.m_cbZdyVersion.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.m_cbZdyVersion.ForeColor = System.Drawing.Color.Black;
            this.m_cbZdyVersion.Location = new System.Drawing.Point(7, 33);
            this.m_cbZdyVersion.Name = "m_cbZdyVersion";
            this.m_cbZdyVersion.Padding = new System.Windows.Forms.Padding(1);
            this.m_cbZdyVersion.Size = new System.Drawing.Size(124, 24);
            this.m_cbZdyVersion.TabIndex = 0;
            this.m_cbZdyVersion.Text = "自定义版本说明";
            this.m_cbZdyVersion.UseVisualStyleBackColor = true;
            this.m_cbZdyVersion.Value = null;
            this.m_cbZdyVersion.Click += new System.EventHandler(this.CbZdyVersion_Click);
            // 
            // m_pnlTop
            // 
            this.m_pnlTop.Controls.Add(this.m_lbResultFont);
            this.m_pnlTop.Controls.Add(this.m_lbResultFontSetType);
            this.m_pnlTop.Controls.Add(this.m_btResultFontSetting);
            this.m_pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.m_pnlTop.Location = new System.Drawing.Point(0, 0);
            this.m_pnlTop.Name = "m_pnlTop";
            this.m_pnlTop.Size = new System.Drawing.Size(552, 50);
            this.m_pnlTop.TabIndex = 4;
            // 
            // ColorSettingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(552, 398);
            this.Controls.Add(this.m_pnlMain);
            this.Controls.Add(this.m_pnlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ColorSettingForm";
            this.Text = "ColorSettingForm";
            this.Load += new System.EventHandler(this.frmLsfyLeftIndex_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_lbResultFont)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_btResultFontSetting)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_lbResultFontSetType)).EndInit();
            this.m_pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_dtSetting)).EndInit();
            this.m_dtSetting.ResumeLayout(false);
            this.m_tpLeftIndex.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_fgLeftIndex)).EndInit();
            this.m_tpResultLsfy.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_fgResultLsfy)).EndInit();
            this.m_tpSetColor.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_fgResultSetColor)).EndInit();
            this.m_pnlColorMode.ResumeLayout(false);
            this.m_pnlColorMode.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_refxYssAllMorenSz)).EndInit();
            this.m_tpZdyVersion.ResumeLayout(false);
            this.m_gbZdyVersion.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_tbZdyVersionInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_cbZdyVersion)).EndInit();
            this.m_pnlTop.ResumeLayout(false);
            this.m_pnlTop.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
