/*
 * Shows a modal prompt for one line of text and returns what the text box holds once it closes.
 * ShowInputBox fills in the title, prompt and initial value, then blocks on ShowDialog. OK or
 * Enter keep the text, while the exit button or Escape blank it first, so the caller gets an empty
 * string.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BeldeDor.Win.ZaoJia.OperateViews;
using C1.Win.C1Ribbon;
using C1.Win.C1Command;
using C1.Win.C1Input;
using C1.Win.C1InputPanel;

namespace BeldeDor.Win.ZaoJia
{
    public class InputBox : C1RibbonForm
    {
        private IContainer components = null;
        private C1Button btnOk;
        private C1Button btnExit;
        private C1TextBox txtInputData;
        private C1InputPanel c1InputData;
        private C1.Win.C1InputPanel.InputLabel inputKeyWord;

        private InputBox()
        {
            this.components = null;
            this.InitializeComponent();
            OperateView.SetFormIco(this);
        }

        public static string ShowInputBox(string Title, string keyInfo, string data)
        {
            InputBox inputBox = new InputBox();
            inputBox.Text = Title;
            // A blank or whitespace-only keyInfo leaves the designer's default prompt in place.
            if (keyInfo.Trim() != string.Empty) inputBox.inputKeyWord.Text = keyInfo;
            inputBox.txtInputData.Value = data;
            inputBox.ShowDialog();
            // Read after ShowDialog returns; closing with the title-bar button leaves the text as
            // typed.
            return inputBox.txtInputData.Text;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            // Cleared before closing so ShowInputBox returns an empty string, the same as Escape.
            this.txtInputData.Text = string.Empty;
            base.Close();
        }

        private void txtInputData_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                base.Close();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                this.txtInputData.Text = string.Empty;
                base.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.txtInputData = new C1TextBox();
            this.btnOk = new C1Button();
            this.btnExit = new C1Button();
            this.c1InputData = new C1InputPanel();
            this.inputKeyWord = new C1.Win.C1InputPanel.InputLabel();
            ((ISupportInitialize)this.txtInputData).BeginInit();
            ((ISupportInitialize)this.btnOk).BeginInit();
            ((ISupportInitialize)this.btnExit).BeginInit();
            ((ISupportInitialize)this.c1InputData).BeginInit();
            base.SuspendLayout();
            this.txtInputData.Location = new System.Drawing.Point(12, 74);
            this.txtInputData.Name = "inputData";
            this.txtInputData.Size = new System.Drawing.Size(326, 19);
            this.txtInputData.TabIndex = 2;
            this.txtInputData.Tag = null;
            this.txtInputData.VisualStyle = C1.Win.C1Input.VisualStyle.System;
            this.txtInputData.KeyDown += new KeyEventHandler(this.txtInputData_KeyDown);
            this.btnOk.Location = new System.Drawing.Point(269, 9);
            this.btnOk.Name = "ok";
            this.btnOk.Size = new System.Drawing.Size(69, 25);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "确定";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.VisualStyle = C1.Win.C1Input.VisualStyle.System;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            this.btnExit.Location = new System.Drawing.Point(269, 40);
            this.btnExit.Name = "exit";
            this.btnExit.Size = new System.Drawing.Size(69, 25);
            this.btnExit.TabIndex = 4;
            this.btnExit.Text = "重置";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.VisualStyle = C1.Win.C1Input.VisualStyle.System;
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            this.c1InputData.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.c1InputData.BackColor = System.Drawing.Color.FromArgb(246, 246, 246);
            this.c1InputData.BackgroundImageLayout = ImageLayout.Center;
            this.c1InputData.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.c1InputData.Items.Add(this.inputKeyWord);
            this.c1InputData.Location = new System.Drawing.Point(12, 9);
            this.c1InputData.Name = "c1InputPanel1";
            this.c1InputData.Size = new System.Drawing.Size(251, 56);
            this.c1InputData.TabIndex = 6;
            this.c1InputData.VisualStyle = C1.Win.C1InputPanel.VisualStyle.Custom;
            this.inputKeyWord.Height = 47;
            this.inputKeyWord.Name = "l1";
            this.inputKeyWord.Text = "请输入需要过虑的项或相关数据";
            this.inputKeyWord.Width = 230;
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
            base.ClientSize = new System.Drawing.Size(350, 104);
            base.Controls.Add(this.c1InputData);
            base.Controls.Add(this.btnExit);
            base.Controls.Add(this.btnOk);
            base.Controls.Add(this.txtInputData);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "InputBox";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "InputBox";
            base.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Custom;
            ((ISupportInitialize)this.txtInputData).EndInit();
            ((ISupportInitialize)this.btnOk).EndInit();
            ((ISupportInitialize)this.btnExit).EndInit();
            ((ISupportInitialize)this.c1InputData).EndInit();
            base.ResumeLayout(false);
        }
    }
}
