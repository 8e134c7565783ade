/*
 * Lets the user edit settings on private copies and writes them to the global settings only when
 * OK is pressed. The constructor deep-copies the global basic, save, column and font settings. A
 * page form for the chosen index is created on its first visit with references to those copies and
 * embedded in the group box, so each page's edits land on the copies. Restore reloads part of the
 * copies from UserDef.xml, chosen by the current page. OK copies everything back, saves it and
 * notifies the main form; Cancel just closes, which discards the copies.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Xml;

using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
using BeldeDor.Win.ZaoJiaDb.Models;

using C1.Win.C1Command;
using BeldeDor.Win.ZaoJia.OperateViews;

namespace BeldeDor.Win.ZaoJia
{
    public partial class frmSettings : C1.Win.C1Ribbon.C1RibbonForm
    {
        /// <summary>
        /// Index of the current page: 0 is window settings, 1 is backup/log and 2 is the column,
        /// font and colour page. Handlers also set 3 and 4, but those show no page and restore
        /// nothing.
        /// </summary>
        private int _intFrmType;

        private FrmMain _frmMain;

        /// <summary>
        /// The page forms are kept after their first creation, so switching away and back reuses
        /// the same instance and its unsaved edits.
        /// </summary>
        private OptionsForm _frmCZSZ;

        private BackupSettingsForm _frmBCSZ;

        private ColorSettingForm _frmJMSZ;

        /// <summary>
        /// Set in btnOk_Click when the back-colour mode changed, and then triggers a
        /// SettingChanged(3) notification to the main form.
        /// </summary>
        private bool _IsRefrush;
        /// <summary>
        /// 基础设置
        /// </summary>
        private UserDefBasic _basicOld { get; set; }

        /// <summary>
        /// 日志设置
        /// </summary>
        private UserDef_Save _saveOld { get; set; }

        /// <summary>
        /// 静盟列显示设置
        /// </summary>
        private List<ColSet> _jmColSetOld { get; set; }

        /// <summary>
        /// 字体设置
        /// </summary>
        private UserDef_FontStyle _fontOld { get; set; }

        /// <summary>
        /// 设置菜单
        /// </summary>
        /// <param name="frmMain"></param>
        /// <param name="intFrmType">显示窗体类型</param>
        public frmSettings(FrmMain frmMain, int intFrmType)
        {
            InitializeComponent();
            OperateView.SetFormIco(this);
            this._frmMain = frmMain;
            this._intFrmType = intFrmType;
            // Deep copies keep page edits away from GlobalZaoJia.gSet until OK; without them
            // Cancel could not discard anything.
            this._basicOld = EntityHelper.DeepCopyObject(GlobalZaoJia.gSet.UserDef.Basic);
            this._saveOld = EntityHelper.DeepCopyObject(GlobalZaoJia.gSet.UserDef.Save);
            // Each column setting is copied one by one so that visibility toggles do not touch the
            // global list's objects.
            this._jmColSetOld = new List<ColSet>();
            foreach (var item in GlobalZaoJia.gSet.UserDef.QdxmColSet)
            {
                this._jmColSetOld.Add(EntityHelper.DeepCopyObject(item));
            }
            this._fontOld = EntityHelper.DeepCopyObject(GlobalZaoJia.gSet.UserDef.Fonts.YssFont);
        }

        #region 窗体事件与方法属性

        /// <summary>
        /// Style is applied before the first page is embedded, so the page picked by the
        /// constructor argument appears on load.
        /// </summary>
        private void frmSettings_Load(object sender, EventArgs e)
        {
            SetFormStyle();
            RefrushForm(_intFrmType);
        }

        private void SetFormStyle()
        {
            OperateView.SetFormControlsStyle(this);
        }

        #endregion

        #region 功能菜单事件

        /// <summary>
        /// 窗口设置
        /// </summary>
        private void BtnDefaultInfo_Click(object sender, ClickEventArgs e)
        {
            _intFrmType = 0;
            RefrushForm(_intFrmType);
        }

        /// <summary>
        /// 备份日志
        /// </summary>
        private void BtnCYCD_Info_Click(object sender, ClickEventArgs e)
        {
            _intFrmType = 1;
            RefrushForm(_intFrmType);
        }

        /// <summary>
        /// 静盟设置
        /// </summary>
        private void BtnBCSZ_Rst_Click(object sender, ClickEventArgs e)
        {
            _intFrmType = 2;
            RefrushForm(_intFrmType);
        }

        private void BtnSJSZ_Info_Click(object sender, ClickEventArgs e)
        {
            _intFrmType = 3;
            RefrushForm(_intFrmType);
        }

        private void BtnJmSet_Info_Click(object sender, ClickEventArgs e)
        {
            _intFrmType = 4;
            RefrushForm(_intFrmType);
        }
        #endregion
        /// <summary>
        /// 初始备份日志设置
        /// </summary>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            // The working copies are reloaded from UserDef.xml in DataDir. Only the fields owned
            // by the current page are reset, and the page is then redrawn.
            string path = Path.Combine(DirHelper.DataDir, "UserDef.xml");
            XmlHelper xml = new XmlHelper(path, false);
            switch (this._intFrmType)
            {
                case 0:
                    {
                        // Keeps the current values so that fields belonging to other pages can be
                        // put back after the bulk overwrite below.
                        UserDefBasic basic_old = EntityHelper.DeepCopyObject(this._basicOld);

                        UserDefBasic basic = xml.ElementsToProp<UserDefBasic>(xml.XElement("CzSzd").Elements(), "Basic");

                        // Copies into the existing _basicOld object instead of replacing it,
                        // because the page forms hold references to that instance.
                        EntityHelper.DeepCopyObject(basic, this._basicOld);

                        // Version, back-colour mode and undo/redo count are edited on other pages,
                        // so resetting the window page must leave them as they were.
                        this._basicOld.IsZdyVersion = basic_old.IsZdyVersion;
                        this._basicOld.ZdyVersion = basic_old.ZdyVersion;

                        this._basicOld.IsYssBackColorMode = basic_old.IsYssBackColorMode;

                        this._basicOld.UndoRedos = basic_old.UndoRedos;

                        this._frmCZSZ.XianShiCZStatus(this._basicOld);
                    }
                    break;
                case 1:
                    {
                        // From the Basic section this page takes only UndoRedos; the rest of the
                        // Basic settings keep their current values.
                        UserDefBasic basic = xml.ElementsToProp<UserDefBasic>(xml.XElement("CzSzd").Elements(), "Basic");

                        this._basicOld.UndoRedos = basic.UndoRedos;

                        // Unlike _basicOld, _saveOld is replaced by a new object, which is then
                        // passed to the page explicitly.
                        this._saveOld = xml.ElementsToProp<UserDef_Save>(xml.XElement("Save"));

                        this._frmBCSZ.XianShiBCSZStatue(this._basicOld, this._saveOld);
                    }
                    break;
                case 2:
                    {
                        // Each column returns to its Default visibility flag. The list is edited
                        // in place, so the page's reference stays valid.
                        foreach (ColSet _one in this._jmColSetOld)
                        {
                            _one.Visible = _one.Default;
                        }

                        UserDefBasic basic = xml.ElementsToProp<UserDefBasic>(xml.XElement("CzSzd").Elements(), "Basic");

                        this._basicOld.IsZdyVersion = basic.IsZdyVersion;
                        this._basicOld.ZdyVersion = basic.ZdyVersion;

                        //初始化字体
                        XmlNode node_YssFont = xml.GetNode("YssFont");
                        // YssFont must exist and carry all six attributes; a missing node or
                        // attribute throws, and Convert throws on text it cannot parse.
                        this._fontOld.Name = node_YssFont.Attributes["Name"].Value;
                        this._fontOld.Size = Convert.ToSingle(node_YssFont.Attributes["Size"].Value);
                        this._fontOld.Bold = Convert.ToBoolean(node_YssFont.Attributes["Bold"].Value);
                        this._fontOld.Underline = Convert.ToBoolean(node_YssFont.Attributes["Underline"].Value);
                        this._fontOld.Italic = Convert.ToBoolean(node_YssFont.Attributes["Italic"].Value);
                        this._fontOld.Strikeout = Convert.ToBoolean(node_YssFont.Attributes["Strikeout"].Value);

                        this._frmJMSZ.XianShiJMSZStatue(this._jmColSetOld, this._basicOld, this._fontOld);

                        //初始化背景色
                        UserDef_Colors userDef_Colors = xml.ElementsToProp<UserDef_Colors>(xml.XElement("YssColors").Elements(), "Basic");

                        // Back-colour mode is reset alongside the colour values that SetMoRen and
                        // RefreshColors apply next.
                        this._basicOld.IsYssBackColorMode = basic.IsYssBackColorMode;

                        this._frmJMSZ.SetMoRen(userDef_Colors);

                        this._frmJMSZ.RefreshColors();
                    }
                    break;
            }
        }
        /// <summary>
        /// 确定
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            // Compared before the copy below, because the copy would overwrite the global value
            // being compared.
            if (GlobalZaoJia.gSet.UserDef.Basic.IsYssBackColorMode != this._basicOld.IsYssBackColorMode)
            {
                this._IsRefrush = true;
            }

            // The copy goes into the existing global object, so code holding references to it sees
            // the new values.
            EntityHelper.DeepCopyObject(this._basicOld, GlobalZaoJia.gSet.UserDef.Basic);

            // Only these four Save fields are copied back; any other Save fields in the global
            // settings keep their values.
            GlobalZaoJia.gSet.UserDef.Save.BackupNum = this._saveOld.BackupNum;
            GlobalZaoJia.gSet.UserDef.Save.BackupTime = this._saveOld.BackupTime;

            GlobalZaoJia.gSet.UserDef.Save.SavePath = this._saveOld.SavePath;
            GlobalZaoJia.gSet.UserDef.Save.SaveTime = this._saveOld.SaveTime;

            ColSet _jm_colset_tmp = null;
            foreach (var _jm_colset_old in this._jmColSetOld)
            {
                // Columns are matched on ReportName plus Key. A working column with no global
                // match is skipped, and the first match wins if there are duplicates.
                _jm_colset_tmp = GlobalZaoJia.gSet.UserDef.QdxmColSet.FirstOrDefault(h => h.ReportName == _jm_colset_old.ReportName && h.Key == _jm_colset_old.Key);

                if (_jm_colset_tmp != null)
                {
                    if (_jm_colset_tmp.Visible != _jm_colset_old.Visible)
                    {
                        _jm_colset_tmp.Visible = _jm_colset_old.Visible;
                    }
                }
            }

            // All six font properties are compared before the copy, for the same ordering reason
            // as the back-colour check.
            bool isChangeFount = false;
            //字体样式
            if (this._fontOld.Bold != GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Bold || this._fontOld.Italic != GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Italic || this._fontOld.Size != GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Size)
            {
                isChangeFount = true;
            }
            if (this._fontOld.Underline != GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Underline || this._fontOld.Strikeout != GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Strikeout || this._fontOld.Name != GlobalZaoJia.gSet.UserDef.Fonts.YssFont.Name)
            {
                isChangeFount = true;
            }


            EntityHelper.DeepCopyObject(this._fontOld, GlobalZaoJia.gSet.UserDef.Fonts.YssFont);

            // Persists all committed changes in one save, before the main form is notified.
            Settings.getInstance().SaveConfigUserDef();

            // The page is null if the column page was never opened, so its update flag cannot
            // apply.
            if (this._frmJMSZ != null)
            {
                //静盟设置
                if (this._frmJMSZ.m_isUpdateFbfxCsxm)
                {
                    //分表分析指标
                    if (Application.OpenForms.OfType<Frm2018Document>().Any())
                    {
                        this._frmMain.SettingChanged(3);
                    }
                }
            }

            // A font change refreshes the fonts (1) and then runs notification 3.
            // SettingChanged(3) may run up to three times in one OK.
            if (isChangeFount)
            {
                //更新字体
                this._frmMain.SettingChanged(1);

                //分表分析指标
                this._frmMain.SettingChanged(3);

            }

            if (this._IsRefrush)
            {
                //分表分析指标
                this._frmMain.SettingChanged(3);
            }

            this.Close();
        }
        /// <summary>
        /// 取消
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing without copying leaves the global settings untouched.
            this.Close();
        }
        private void RefrushForm(int intFrmType)
        {
            // Clears every toolbar command's pressed state so that exactly one page button is
            // highlighted after the switch.
            foreach (C1CommandLink _one in toolBarMenu.CommandLinks)
            {
                _one.Command.Pressed = false;
            }
            Form display = null;

            // The restore button is shown for every page case. Any index outside 0 to 2 leaves
            // display null, so the group box keeps its previous content.
            switch (intFrmType)
            {
                case 0:
                    this.BtnDefaultInfo.Pressed = true;

                    btnRestore.Visible = true;

                    this.groupBoxContent.Text = "窗口设置";
                    if (this._frmCZSZ == null) this._frmCZSZ = new OptionsForm(this._frmMain, this._basicOld);
                    display = this._frmCZSZ;
                    break;
                case 1:
                    this.BtnCYCD_Info.Pressed = true;

                    btnRestore.Visible = true;

                    this.groupBoxContent.Text = "备份日志";
                    if (this._frmBCSZ == null) this._frmBCSZ = new BackupSettingsForm(this._frmMain, this._basicOld, this._saveOld);
                    display = this._frmBCSZ;
                    break;
                case 2:
                    this.BtnJmSet_Info.Pressed = true;

                    btnRestore.Visible = true;

                    this.groupBoxContent.Text = "静盟设置";
                    if (this._frmJMSZ == null) this._frmJMSZ = new ColorSettingForm(this._frmMain, this._jmColSetOld, this._basicOld, this._fontOld);
                    display = this._frmJMSZ;
                    break;
            }

            if (display != null)
            {
                // A Form must be non-top-level before it can be hosted as a child control inside
                // the group box.
                display.TopLevel = false;
                display.Dock = DockStyle.Fill;
                // Removes the previous page from the group box without disposing it, so the cached
                // instance can be shown again later.
                groupBoxContent.Controls.Clear();
                groupBoxContent.Controls.Add(display);
                display.Show();
                groupBoxContent.Focus();
            }
        }
    }
}
