/*
 * A search box control that pairs a C1 text box with a C1 search button and shows placeholder text
 * while the box is empty and unfocused. The constructor fills the box with the placeholder. The
 * focus handlers swap the placeholder out on entry and back in on exit when nothing was typed. The
 * color handler keeps the placeholder gray, and the resize handler lays both children out side by
 * side.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;


using System;

namespace BeldeDor.Win.ZaoJia.Controls
{
    /// <summary>
    /// 模拟文本框
    /// </summary>
    public class SearchBox : UserControl
    {
        ///中文文本色
        private Color TextForeColor = Color.Black;
        /// <summary>
        /// Placeholder string; the text box is treated as showing no input whenever its text equals
        /// this exactly.
        /// </summary>
        private string m_BlankText;
        ///模拟文本文本色
        private Color BlankForeColor = Color.Gray;

        private IContainer components = null;
        public string BlankText
        {
            get { return m_BlankText; }
            set { m_BlankText = value; }
        }
        /// <summary>
        /// The text box starts out showing the placeholder.
        /// </summary>
        public SearchBox(string strBlankText = "请输入编号或名称")
        {
            InitializeComponent();
            BlankText = strBlankText;
            this.m_TxtSearch.Text = BlankText;
            this.m_TxtSearch.LostFocus += new EventHandler(m_TxtSearch_LostFocus);
            this.m_TxtSearch.GotFocus += new EventHandler(m_TxtSearch_GotFocus);
        }
        private void m_TxtSearch_GotFocus(object sender, EventArgs e)
        {
            // Clears only when the text equals the placeholder, so typed input survives
            // refocusing; input that happens to match the placeholder is cleared too.
            if (!string.IsNullOrEmpty(this.m_TxtSearch.Text) && (string.Equals(this.m_TxtSearch.Text, this.BlankText)))
            {
                this.m_TxtSearch.Text = "";
                this.m_TxtSearch.ForeColor = TextForeColor;
            }
        }
        private void m_TxtSearch_LostFocus(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(this.m_TxtSearch.Text))
            {
                this.m_TxtSearch.Text = this.BlankText;
                this.m_TxtSearch.ForeColor = BlankForeColor;
            }
        }
        public C1.Win.C1Input.C1TextBox m_TxtSearch
        {
            get
            {
                return c1TxtSearch;
            }
        }
        public C1.Win.C1Input.C1Button m_btnSearch
        {
            get
            {
                return c1btn_Search;
            }
        }

        private void SearchBox_Resize(object sender, EventArgs e)
        {
            // With the default 238x26 size and 64-wide button, the text box spans x=2 to 170
            // (width 168) and the button starts at x=172, leaving 2px on the right.
            c1TxtSearch.SetBounds(2, 2, this.Width - c1btn_Search.Width - 6, this.Height - 4);
            c1btn_Search.SetBounds(c1TxtSearch.Width + 4, 2, c1btn_Search.Width, this.Height - 4);
        }

        private void c1TxtSearch_ForeColorChanged(object sender, EventArgs e)
        {
            // Forces the placeholder back to gray if another color is applied while it is showing.
            if (this.c1TxtSearch.Text == BlankText)
            {
                this.m_TxtSearch.ForeColor = BlankForeColor;
            }
        }

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.c1TxtSearch = new C1.Win.C1Input.C1TextBox();
            this.c1btn_Search = new C1.Win.C1Input.C1Button();
            ((System.ComponentModel.ISupportInitialize)(this.c1TxtSearch)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1btn_Search)).BeginInit();
            this.SuspendLayout();
            // 
            // c1TxtSearch
            // 
            this.c1TxtSearch.AutoSize = false;
            this.c1TxtSearch.Location = new System.Drawing.Point(3, 3);
            this.c1TxtSearch.Name = "c1TxtSearch";
            this.c1TxtSearch.Size = new System.Drawing.Size(155, 23);
            this.c1TxtSearch.TabIndex = 0;
            this.c1TxtSearch.Tag = null;
            this.c1TxtSearch.VerticalAlign = C1.Win.C1Input.VerticalAlignEnum.Middle;
            this.c1TxtSearch.ForeColorChanged += new System.EventHandler(this.c1TxtSearch_ForeColorChanged);
            // 
            // c1btn_Search
            // 
            this.c1btn_Search.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.search;
            this.c1btn_Search.Location = new System.Drawing.Point(164, 1);
            this.c1btn_Search.Name = "c1btn_Search";
            this.c1btn_Search.Size = new System.Drawing.Size(64, 23);
            this.c1btn_Search.TabIndex = 1;
            this.c1btn_Search.Text = "搜索";
            this.c1btn_Search.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.c1btn_Search.UseVisualStyleBackColor = true;
            // 
            // SearchBox
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.c1btn_Search);
            this.Controls.Add(this.c1TxtSearch);
            this.Name = "SearchBox";
            this.Size = new System.Drawing.Size(238, 26);
            this.Resize += new System.EventHandler(this.SearchBox_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.c1TxtSearch)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.c1btn_Search)).EndInit();
            this.ResumeLayout(false);

        }


        private C1.Win.C1Input.C1TextBox c1TxtSearch;
        private C1.Win.C1Input.C1Button c1btn_Search;
        #endregion
    }
}
