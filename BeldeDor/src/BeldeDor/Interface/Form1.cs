/*
 * A small window whose button copies a chosen .xls file over a fixed path on drive C, sets print
 * title rows in that copy through ToolHelper.SetExcelInfo, and then tells the user.
 */
using System;
using System.Windows.Forms;
using System.IO;
using Aspose.Cells;

namespace BeldeDor.Interface
{
    public class Form1 : Form
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.TextBox textBox1;

        public Form1()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            OpenFileDialog ofd = new OpenFileDialog();

            //保存对话框是否记忆上次打开的目录 
            ofd.FileName = "";
            ofd.Filter = "excel文件格式(*.xls)|*.xls";
            ofd.Multiselect = false;
            ofd.RestoreDirectory = true;
            ofd.ShowDialog();
            // FileName was cleared above, so it is still empty when the dialog is cancelled; the
            // dialog's result value is not checked.
            if (ofd.FileName == "") return;

            // Overwriting is allowed, and SetExcelInfo rewrites this copy in place, so the picked
            // file is never changed.
            File.Copy(ofd.FileName, @"c:\试卷分析表.xls", true);

            ExcelMerge.ToolHelper.SetExcelInfo(@"c:\试卷分析表.xls", @"c:\试卷分析表.xls", "!&!&/&C$1:$6#!&!&/&C$1:$6#!&!&/&C$1:$4");
            MessageBox.Show("复制成功，请粘贴！");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.button1 = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(289, 12);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(75, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "选择";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(12, 12);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(271, 21);
            this.textBox1.TabIndex = 1;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(372, 47);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.button1);
            this.Name = "Form1";
            this.Text = "Form1";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
