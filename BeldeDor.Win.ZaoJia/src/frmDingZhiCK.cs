/*
 * Builds query strings from the dialog's combo boxes and two numeric text boxes and passes them to
 * the owning document view through SelectFfxMx, or asks that view to show everything. On load it
 * fills the project-type list from the view's file list, selects the first item in each list, and
 * then restores the last choices from zaojia.ini next to the executable. Closing the form writes
 * those choices back to the file. Two read-only boxes show a year picked from the selected index
 * of cmbczyear and cmbmonth. The view reference is dropped once the form has closed, so every
 * handler that uses it works only while the dialog is open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Text;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.Win.ZaoJia.OperateViews;
using C1.Win.C1Ribbon;



namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 清单查询对话框
    /// 建立清单库精简版,清单查询;
    /// </summary>
    public class frmDingZhiCK : C1RibbonForm
    {
        /// <summary>
        /// The document view that every query and refresh goes to; it is set once in the
        /// constructor and cleared in FormClosed.
        /// </summary>
        private Frm2018Document mGCView;
        /// <summary>
        /// Public and writable from outside; inside this class it is set only in the constructor
        /// and in FormClosed.
        /// </summary>
        public  bool m_IsShow;

        /// <summary>
        /// InitializeComponent runs first so that the controls exist before the form is passed to
        /// the two OperateView calls.
        /// </summary>
        public frmDingZhiCK(Frm2018Document gongchengView)
        {
            InitializeComponent();
            // m_IsShow is true only from the end of construction until the form has closed.
            m_IsShow = false;
            
            mGCView = gongchengView;
            OperateView.SetFormIco(this);
            //窗体样式设置
            OperateView.SetFormControlsStyle(this);

            m_IsShow = true;
        }

        /// <summary>
        /// Wired to Resize but has an empty body, so resizing does nothing beyond the default
        /// layout.
        /// </summary>
        private void frmDingZhiCK_Resize(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Runs once before the first show; it reads mGCView.filelist, so the view passed to the
        /// constructor must already hold its file list.
        /// </summary>
        private void frmDingZhiCK_Load(object sender, EventArgs e)
        {
            cmbxmlx.Items.Clear();

            // Each project type is added once, in first-seen order, and entries with xmcz set are
            // skipped. The designer items are replaced.
            foreach (fileinfo t in mGCView.filelist)
            {
                if (!t.xmcz)
                {
                    if (!cmbxmlx.Items.Contains(t.xmlx))
                    {
                        cmbxmlx.Items.Add(t.xmlx);
                    }
                }
            }

            // The first project type is selected when there is one. With no file entry with xmcz
            // false, the list is empty and nothing is selected.
            if (cmbxmlx.Items.Count > 0)
                cmbxmlx.SelectedIndex = 0;
            cmbjhyear.SelectedIndex = 0;
            // cmbtzyear and cmbszstype each hold three items and have no change handler, so this
            // only sets the selection.
            cmbtzyear.SelectedIndex = 0;
            cmbszstype.SelectedIndex = 0;
            // The index starts at -1, so this change raises cmbczyear_SelectedIndexChanged, which
            // writes "2005" to Year.
            cmbczyear.SelectedIndex = 0;

            // In the same way this raises cmbmonth_SelectedIndexChanged, which sets oneyear to
            // "2005".
            cmbmonth.SelectedIndex = 0;

            // This must run after the SelectedIndex = 0 defaults. A missing key returns the empty
            // default, so that control keeps its first item. When a saved text matches an item,
            // setting Text selects it and the SelectedIndexChanged handlers refresh Year and
            // oneyear.
            loadTextFromFile();
        }


        /// <summary>
        /// 关闭查询对话框
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Close raises FormClosing and then FormClosed, so the settings are saved before
            // mGCView is cleared.
            this.Close();
        }


        /// <summary>
        /// 关闭前
        /// </summary>
        private void frmGongChengSearch_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close path saves here: Cancel, Escape and btResearch. This runs before
            // FormClosed clears mGCView.
            saveTextToFile();

        }

        /// <summary>
        /// 关闭后
        /// </summary>
        private void frmGongChengSearch_FormClosed(object sender, FormClosedEventArgs e)
        {
            // After this, any handler that reaches mGCView would throw.
            mGCView = null;
            // Set after mGCView is cleared, so a caller that sees false can also expect the view
            // link to be gone.
            m_IsShow = false;
        }



        /// <summary>
        /// 工程查询第2年选项更改
        /// </summary>
        private void cmbczyear_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Indexes 0 to 3 map to 2005, 2006, 2008 and 2010. cmbczyear and cmbmonth hold the
            // same four items, so both handlers use this mapping. Any other index leaves the text
            // as it is.
            switch (cmbczyear.SelectedIndex)
            {
                case 0:
                    {
                        Year.Text = "2005";
                        break;
                    }
                case 1:
                    {
                        Year.Text = "2006";
                        break;
                    }
                case 2:
                    {
                        Year.Text = "2008";
                        break;
                    }
                case 3:
                    {
                        Year.Text = "2010";
                        break;
                    }
            }
        }

        /// <summary>
        /// 工程查询第1年选项更改
        /// </summary>
        private void cmbmonth_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Example: choosing the third item sets oneyear to "2008", the same text Year gets for
            // the third item of cmbczyear.
            switch (cmbmonth.SelectedIndex)
            {
                case 0:
                    {
                        oneyear.Text = "2005";
                        break;
                    }
                case 1:
                    {
                        oneyear.Text = "2006";
                        break;
                    }
                case 2:
                    {
                        oneyear.Text = "2008";
                        break;
                    }
                case 3:
                    {
                        oneyear.Text = "2010";
                        break;
                    }
            }
        }

        /// <summary>
        /// 工程查询月份选项选中更改
        /// </summary>
        private void cmbjhyear_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 puts "第1月" in tbxmonth and index 1 puts "上年项目" there; any other index leaves
            // the designer text in place.
            switch (cmbjhyear.SelectedIndex)
            {
                case 0:
                    {
                        tbxmonth.Text = "第1月";
                        break;
                    }
                case 1:
                    {
                        tbxmonth.Text = "上年项目";
                        break;
                    }

            }
        }

        /// <summary>
        /// 上年审减系数输入检测
        /// </summary>
        private void jshjx_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits, '.' and Backspace (8) are accepted; any other key is dropped by marking
            // it handled. This is shared by tbxmoney and tbjhyjsh.
            if (((e.KeyChar < '0') || (e.KeyChar > '9')) && e.KeyChar != 8 && e.KeyChar != '.')
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Wired to the form's Activated event; its body is empty, so activation changes nothing.
        /// </summary>
        private void tbxyjsh_Enter(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// 工程查询
        /// </summary>
        private void btGCSearch_Click(object sender, EventArgs e)
        {
            // Both boxes must be filled even though this query sends only tbxmoney. Because of
            // Trim, text that is only spaces counts as blank.
            if (tbxmoney.Text.Trim() == "" || tbjhyjsh.Text.Trim() == "")
            {
                // The form is the owner of the message box, and no query is sent.
                MessageBox.Show(this, "标准价输入有误，请重新输入！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                string s = "";
                // The query is five fields joined by '.', for example "A.B.C.D.120". A decimal
                // point in the price adds one more '.'.
                s += cmbxmlx.SelectedItem.ToString() + ".";
                s += cmbjhyear.SelectedItem.ToString() + ".";
                s += cmbtzyear.SelectedItem.ToString() + ".";
                s += cmbczyear.SelectedItem.ToString() + ".";
                s += tbxmoney.Text.Trim();

                // The dialog stays open after the query, so the fields can be changed and the
                // query sent again.
                mGCView.SelectFfxMx(s);

            }
      
        }

        /// <summary>
        /// 施工措施系统查询
        /// </summary>
        private void btSZCSSearch_Click(object sender, EventArgs e)
        {
            // The same check as the project query; here both values are used.
            if (tbxmoney.Text.Trim() == "" || tbjhyjsh.Text.Trim() == "")
            {
                MessageBox.Show(this, "标准价输入有误，请重新输入！", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else
            {
                string s = "";
                s += cmbxmlx.SelectedItem.ToString() + ".";
                s += cmbjhyear.SelectedItem.ToString() + ".";
                s += cmbtzyear.SelectedItem.ToString() + ".";
                s += cmbczyear.SelectedItem.ToString() + ".";
                s += tbxmoney.Text.Trim();

                string s1 = "";
                // The item text of each combo is sent, not the year shown in Year or oneyear.
                s1 += cmbszstype.SelectedItem.ToString() + ".";
                s1 += cmbmonth.SelectedItem.ToString() + ".";
                s1 += tbjhyjsh.Text.Trim();

                // This sends eight dot-joined fields: the five from the project query, then type,
                // year choice and coefficient, for example "A.B.C.D.120.E.F.0.9".
                mGCView.SelectFfxMx(s + "." + s1);
            }

        }

        /// <summary>
        /// 全部查询
        /// </summary>
        private void btAllSearch_Click(object sender, EventArgs e)
        {
            // Needs no input, so the empty-field check is skipped.
            mGCView.ChaXunShowAll();

        }

        /// <summary>
        /// Handles the form's KeyDown event.
        /// </summary>
        private void FTFrmfind_KeyDown(object sender, KeyEventArgs e)
        {
            // This works from any focused control because KeyPreview is set on the form.
            if (e.KeyCode == Keys.Escape)
            {
                this.Close();
            }
        }

        private void btResearch_Click(object sender, EventArgs e)
        {
            this.Close();

        }
        /// <summary>
        /// Reads six keys from section "1zao". Each read reuses one 255-character buffer and passes
        /// an empty default. A value that is empty or missing leaves the control as Load left it.
        /// </summary>
        private void loadTextFromFile()
        {
            string returnValue = string.Empty;
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(255);
            // The ini keys do not match the control names ("ecyear" holds cmbtzyear, "tzyear"
            // holds cmbszstype, "jhyear" holds cmbczyear, "cciji" holds cmbmonth). Each key must
            // stay paired with the same control as in saveTextToFile, or saved values come back
            // into the wrong box.
            DllAPIHelp.GetPrivateProfileString("1zao", "ecyear", "",stringBuilder, 255, AppDomain.CurrentDomain.BaseDirectory + "zaojia.ini");
            returnValue = stringBuilder.ToString();
            // A key saved as empty text counts the same as a missing key, so the control keeps its
            // first item.
            if (!string.IsNullOrEmpty(returnValue))
                cmbtzyear.Text = returnValue;
            DllAPIHelp.GetPrivateProfileString("1zao", "tzyear", "", stringBuilder, 255, AppDomain.CurrentDomain.BaseDirectory + "zaojia.ini");
            returnValue = stringBuilder.ToString();
            if (!string.IsNullOrEmpty(returnValue))
                cmbszstype.Text = returnValue;
            DllAPIHelp.GetPrivateProfileString("1zao", "jhyear", "", stringBuilder, 255, AppDomain.CurrentDomain.BaseDirectory + "zaojia.ini");
            returnValue = stringBuilder.ToString();
            if (!string.IsNullOrEmpty(returnValue))
                cmbczyear.Text = returnValue;
            DllAPIHelp.GetPrivateProfileString("1zao", "cciji", "", stringBuilder, 255, AppDomain.CurrentDomain.BaseDirectory + "zaojia.ini");
            returnValue = stringBuilder.ToString();
            if (!string.IsNullOrEmpty(returnValue))
                cmbmonth.Text = returnValue;
            DllAPIHelp.GetPrivateProfileString("1zao", "ffmoney", "", stringBuilder, 255, AppDomain.CurrentDomain.BaseDirectory + "zaojia.ini");
            returnValue = stringBuilder.ToString();
            // A number restored here skips the KeyPress filter, so it is put into the box exactly
            // as stored.
            if (!string.IsNullOrEmpty(returnValue))
                tbxmoney.Text = returnValue;
            DllAPIHelp.GetPrivateProfileString("1zao", "fjxajhyear", "", stringBuilder, 255, AppDomain.CurrentDomain.BaseDirectory + "zaojia.ini");
            returnValue = stringBuilder.ToString();
            if (!string.IsNullOrEmpty(returnValue))
                tbjhyjsh.Text = returnValue;
            stringBuilder = null;
        }

        /// <summary>
        /// Called by FormClosing and by the save button. The current text is written even when it
        /// is empty. Example: if tbxmoney is blank on close, "ffmoney" is saved empty, and the next
        /// load keeps the designer's starting text.
        /// </summary>
        private void saveTextToFile()
        {
            // Keys and controls here must mirror loadTextFromFile one for one. The file sits next
            // to the executable because BaseDirectory already ends with a separator.
            DllAPIHelp.WritePrivateProfileString("1zao", "ecyear", cmbtzyear.Text, AppDomain.CurrentDomain.BaseDirectory + "zaojia.ini");
            DllAPIHelp.WritePrivateProfileString("1zao", "tzyear", cmbszstype.Text, AppDomain.CurrentDomain.BaseDirectory + "zaojia.ini");
            DllAPIHelp.WritePrivateProfileString("1zao", "jhyear", cmbczyear.Text, AppDomain.CurrentDomain.BaseDirectory + "zaojia.ini");
            DllAPIHelp.WritePrivateProfileString("1zao", "cciji", cmbmonth.Text, AppDomain.CurrentDomain.BaseDirectory + "zaojia.ini");
            DllAPIHelp.WritePrivateProfileString("1zao", "ffmoney", tbxmoney.Text, AppDomain.CurrentDomain.BaseDirectory + "zaojia.ini");
            DllAPIHelp.WritePrivateProfileString("1zao", "fjxajhyear", tbjhyjsh.Text, AppDomain.CurrentDomain.BaseDirectory + "zaojia.ini");

        }

        /// <summary>
        /// Saves and refreshes the document view; the dialog stays open.
        /// </summary>
        private void 保存并关闭_Click(object sender, EventArgs e)
        {
            // The settings are written first, so they are already saved even if one of the view
            // refreshes below throws.
            saveTextToFile();

            mGCView.ChaXunShowAll();
            mGCView.LoadFormGc();
        }

        /// <summary>
        /// Frees the designer components container only when called from Dispose(true) and the
        /// container exists; the base form handles the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// InitializeComponent never assigns this, so it stays null and Dispose skips it.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TextBox tbxmonth2;
        private System.Windows.Forms.Button btResearch;
        private System.Windows.Forms.TextBox tbjhyjsh;
        /// <summary>
        /// Year and oneyear are read-only and are written only by the two year handlers. tbxmonth
        /// and tbxmonth2 are read-only and keep their designer text unless the cmbjhyear mapping
        /// sets tbxmonth.
        /// </summary>
        private System.Windows.Forms.TextBox oneyear;
        private System.Windows.Forms.ComboBox cmbmonth;
        private System.Windows.Forms.ComboBox cmbszstype;
        private System.Windows.Forms.TextBox tbxmonth;
        private System.Windows.Forms.Button btGCSearch;
        private System.Windows.Forms.TextBox tbxmoney;
        private System.Windows.Forms.TextBox Year;
        private System.Windows.Forms.ComboBox cmbczyear;
        private System.Windows.Forms.ComboBox cmbtzyear;
        private System.Windows.Forms.ComboBox cmbjhyear;
        private System.Windows.Forms.ComboBox cmbxmlx;
        private System.Windows.Forms.Button btSZCSSearch;
        private System.Windows.Forms.Button btAllSearch;
        private System.Windows.Forms.Button btSaveClose;

        /// <summary>
        /// Creates and places the controls and wires their events; KeyPreview lets the form's
        /// KeyDown see Escape from any focused control. Most names and texts come from
        /// StringTable.StringLookup by number. cmbczyear and cmbmonth get the same four entries,
        /// cmbtzyear and cmbszstype the same three, and tbxmoney and tbjhyjsh the same starting
        /// text. Only the year and read-only boxes have literal text.
        /// </summary>
        private void InitializeComponent()
        {
            this.tbxmonth2 = new System.Windows.Forms.TextBox();
            this.btResearch = new System.Windows.Forms.Button();
            this.tbjhyjsh = new System.Windows.Forms.TextBox();
            this.oneyear = new System.Windows.Forms.TextBox();
            this.cmbmonth = new System.Windows.Forms.ComboBox();
            this.cmbszstype = new System.Windows.Forms.ComboBox();
            this.tbxmonth = new System.Windows.Forms.TextBox();
            this.btGCSearch = new System.Windows.Forms.Button();
            this.tbxmoney = new System.Windows.Forms.TextBox();
            this.Year = new System.Windows.Forms.TextBox();
            this.cmbczyear = new System.Windows.Forms.ComboBox();
            this.cmbtzyear = new System.Windows.Forms.ComboBox();
            this.cmbjhyear = new System.Windows.Forms.ComboBox();
            this.cmbxmlx = new System.Windows.Forms.ComboBox();
            this.btSZCSSearch = new System.Windows.Forms.Button();
            this.btAllSearch = new System.Windows.Forms.Button();
            this.btSaveClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbxmonth2
            // 
            this.tbxmonth2.Font = new System.Drawing.Font(StringTable.StringLookup.GetString(10920), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.tbxmonth2.Location = new System.Drawing.Point(282, 95);
            this.tbxmonth2.Name = StringTable.StringLookup.GetString(20184);
            this.tbxmonth2.ReadOnly = true;
            this.tbxmonth2.Size = new System.Drawing.Size(24, 21);
            this.tbxmonth2.TabIndex = 41;
            this.tbxmonth2.Text = "上年项目";
            this.tbxmonth2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btResearch
            // 
            this.btResearch.Location = new System.Drawing.Point(6, 136);
            this.btResearch.Name = StringTable.StringLookup.GetString(16472);
            this.btResearch.Size = new System.Drawing.Size(98, 30);
            this.btResearch.TabIndex = 40;
            this.btResearch.Text = StringTable.StringLookup.GetString(20204);
            this.btResearch.UseVisualStyleBackColor = true;
            this.btResearch.Click += new System.EventHandler(this.btResearch_Click);
            // 
            // tbjhyjsh
            // 
            this.tbjhyjsh.Location = new System.Drawing.Point(219, 95);
            this.tbjhyjsh.Name = StringTable.StringLookup.GetString(20222);
            this.tbjhyjsh.Size = new System.Drawing.Size(61, 21);
            this.tbjhyjsh.TabIndex = 39;
            this.tbjhyjsh.Text = StringTable.StringLookup.GetString(20244);
            this.tbjhyjsh.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.jshjx_KeyPress);
            // 
            // oneyear
            // 
            this.oneyear.Font = new System.Drawing.Font(StringTable.StringLookup.GetString(10920), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            this.oneyear.Location = new System.Drawing.Point(193, 95);
            this.oneyear.Name = StringTable.StringLookup.GetString(20252);
            this.oneyear.ReadOnly = true;
            this.oneyear.Size = new System.Drawing.Size(24, 21);
            this.oneyear.TabIndex = 38;
            this.oneyear.Text = "2005";
            this.oneyear.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // cmbmonth
            // 
            this.cmbmonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbmonth.FormattingEnabled = true;
            this.cmbmonth.Items.AddRange(new object[] {
            StringTable.StringLookup.GetString(20272),
            StringTable.StringLookup.GetString(20280),
            StringTable.StringLookup.GetString(20288),
            StringTable.StringLookup.GetString(20302)});
            this.cmbmonth.Location = new System.Drawing.Point(87, 96);
            this.cmbmonth.Name = StringTable.StringLookup.GetString(20310);
            this.cmbmonth.Size = new System.Drawing.Size(100, 20);
            this.cmbmonth.TabIndex = 37;
            this.cmbmonth.SelectedIndexChanged += new System.EventHandler(this.cmbmonth_SelectedIndexChanged);
            // 
            // cmbszstype
            // 
            this.cmbszstype.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbszstype.FormattingEnabled = true;
            this.cmbszstype.Items.AddRange(new object[] {
            StringTable.StringLookup.GetString(20328),
            StringTable.StringLookup.GetString(20338),
            StringTable.StringLookup.GetString(20350)});
            this.cmbszstype.Location = new System.Drawing.Point(3, 96);
            this.cmbszstype.Name = StringTable.StringLookup.GetString(20362);
            this.cmbszstype.Size = new System.Drawing.Size(78, 20);
            this.cmbszstype.TabIndex = 36;
            // 
            // tbxmonth
            // 
            this.tbxmonth.Font = new System.Drawing.Font(StringTable.StringLookup.GetString(10920), 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 134);
            this.tbxmonth.Location = new System.Drawing.Point(282, 59);
            this.tbxmonth.Name = StringTable.StringLookup.GetString(20382);
            this.tbxmonth.ReadOnly = true;
            this.tbxmonth.Size = new System.Drawing.Size(24, 21);
            this.tbxmonth.TabIndex = 34;
            this.tbxmonth.Text = "上年项目";
            this.tbxmonth.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btGCSearch
            // 
            this.btGCSearch.Location = new System.Drawing.Point(323, 51);
            this.btGCSearch.Name = StringTable.StringLookup.GetString(20402);
            this.btGCSearch.Size = new System.Drawing.Size(90, 34);
            this.btGCSearch.TabIndex = 33;
            this.btGCSearch.Text = StringTable.StringLookup.GetString(20424);
            this.btGCSearch.UseVisualStyleBackColor = true;
            this.btGCSearch.Click += new System.EventHandler(this.btGCSearch_Click);
            // 
            // tbxmoney
            // 
            this.tbxmoney.Location = new System.Drawing.Point(219, 59);
            this.tbxmoney.Name = StringTable.StringLookup.GetString(20432);
            this.tbxmoney.Size = new System.Drawing.Size(61, 21);
            this.tbxmoney.TabIndex = 32;
            this.tbxmoney.Text = StringTable.StringLookup.GetString(20244);
            this.tbxmoney.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.jshjx_KeyPress);
            // 
            // Year
            // 
            this.Year.Font = new System.Drawing.Font(StringTable.StringLookup.GetString(10920), 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 134);
            this.Year.Location = new System.Drawing.Point(193, 59);
            this.Year.Name = StringTable.StringLookup.GetString(20452);
            this.Year.ReadOnly = true;
            this.Year.Size = new System.Drawing.Size(24, 21);
            this.Year.TabIndex = 31;
            this.Year.Text = "2005";
            this.Year.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // cmbczyear
            // 
            this.cmbczyear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbczyear.FormattingEnabled = true;
            this.cmbczyear.Items.AddRange(new object[] {
            StringTable.StringLookup.GetString(20272),
            StringTable.StringLookup.GetString(20280),
            StringTable.StringLookup.GetString(20288),
            StringTable.StringLookup.GetString(20302)});
            this.cmbczyear.Location = new System.Drawing.Point(87, 59);
            this.cmbczyear.Name = StringTable.StringLookup.GetString(20472);
            this.cmbczyear.Size = new System.Drawing.Size(100, 20);
            this.cmbczyear.TabIndex = 30;
            this.cmbczyear.SelectedIndexChanged += new System.EventHandler(this.cmbczyear_SelectedIndexChanged);
            // 
            // cmbtzyear
            // 
            this.cmbtzyear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbtzyear.FormattingEnabled = true;
            this.cmbtzyear.Items.AddRange(new object[] {
            StringTable.StringLookup.GetString(20328),
            StringTable.StringLookup.GetString(20338),
            StringTable.StringLookup.GetString(20350)});
            this.cmbtzyear.Location = new System.Drawing.Point(3, 59);
            this.cmbtzyear.Name = StringTable.StringLookup.GetString(20488);
            this.cmbtzyear.Size = new System.Drawing.Size(78, 20);
            this.cmbtzyear.TabIndex = 29;
            // 
            // cmbjhyear
            // 
            this.cmbjhyear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbjhyear.FormattingEnabled = true;
            this.cmbjhyear.Items.AddRange(new object[] {
            StringTable.StringLookup.GetString(20506)});
            this.cmbjhyear.Location = new System.Drawing.Point(193, 12);
            this.cmbjhyear.Name = StringTable.StringLookup.GetString(20516);
            this.cmbjhyear.Size = new System.Drawing.Size(87, 20);
            this.cmbjhyear.TabIndex = 28;
            // 
            // cmbxmlx
            // 
            this.cmbxmlx.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbxmlx.FormattingEnabled = true;
            this.cmbxmlx.Items.AddRange(new object[] {
            StringTable.StringLookup.GetString(20542),
            StringTable.StringLookup.GetString(20554),
            StringTable.StringLookup.GetString(20566),
            StringTable.StringLookup.GetString(20578),
            StringTable.StringLookup.GetString(20590)});
            this.cmbxmlx.Location = new System.Drawing.Point(3, 12);
            this.cmbxmlx.Name = StringTable.StringLookup.GetString(20602);
            this.cmbxmlx.Size = new System.Drawing.Size(184, 20);
            this.cmbxmlx.TabIndex = 27;
            // 
            // btSZCSSearch
            // 
            this.btSZCSSearch.Location = new System.Drawing.Point(322, 91);
            this.btSZCSSearch.Name = StringTable.StringLookup.GetString(20622);
            this.btSZCSSearch.Size = new System.Drawing.Size(91, 34);
            this.btSZCSSearch.TabIndex = 42;
            this.btSZCSSearch.Text = StringTable.StringLookup.GetString(20648);
            this.btSZCSSearch.UseVisualStyleBackColor = true;
            this.btSZCSSearch.Click += new System.EventHandler(this.btSZCSSearch_Click);
            // 
            // btAllSearch
            // 
            this.btAllSearch.Location = new System.Drawing.Point(322, 132);
            this.btAllSearch.Name = StringTable.StringLookup.GetString(20660);
            this.btAllSearch.Size = new System.Drawing.Size(91, 34);
            this.btAllSearch.TabIndex = 43;
            this.btAllSearch.Text = StringTable.StringLookup.GetString(20684);
            this.btAllSearch.UseVisualStyleBackColor = true;
            this.btAllSearch.Click += new System.EventHandler(this.btAllSearch_Click);
            // 
            // btSaveClose
            // 
            this.btSaveClose.Location = new System.Drawing.Point(322, 4);
            this.btSaveClose.Name = StringTable.StringLookup.GetString(20696);
            this.btSaveClose.Size = new System.Drawing.Size(91, 34);
            this.btSaveClose.TabIndex = 44;
            this.btSaveClose.Text = StringTable.StringLookup.GetString(20720);
            this.btSaveClose.UseVisualStyleBackColor = true;
            this.btSaveClose.Click += new System.EventHandler(this.保存并关闭_Click);
            // 
            // frmDingZhiCK
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(425, 178);
            this.Controls.Add(this.btSaveClose);
            this.Controls.Add(this.btAllSearch);
            this.Controls.Add(this.btSZCSSearch);
            this.Controls.Add(this.tbxmonth2);
            this.Controls.Add(this.btResearch);
            this.Controls.Add(this.tbjhyjsh);
            this.Controls.Add(this.oneyear);
            this.Controls.Add(this.cmbmonth);
            this.Controls.Add(this.cmbszstype);
            this.Controls.Add(this.tbxmonth);
            this.Controls.Add(this.btGCSearch);
            this.Controls.Add(this.tbxmoney);
            this.Controls.Add(this.Year);
            this.Controls.Add(this.cmbczyear);
            this.Controls.Add(this.cmbtzyear);
            this.Controls.Add(this.cmbjhyear);
            this.Controls.Add(this.cmbxmlx);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringTable.StringLookup.GetString(20736);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = StringTable.StringLookup.GetString(20764);
            this.Activated += new System.EventHandler(this.tbxyjsh_Enter);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmGongChengSearch_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmGongChengSearch_FormClosed);
            this.Load += new System.EventHandler(this.frmDingZhiCK_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FTFrmfind_KeyDown);
            this.Resize += new System.EventHandler(this.frmDingZhiCK_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
