using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace BeldeDor.Win.ZaoJia
{
    public partial class frmCheckBphBj : C1.Win.C1Ribbon.C1RibbonForm
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCheckBphBj));
            this.MainSplitter = new C1.Win.C1SplitContainer.C1SplitContainer();
            this.LeftPanel = new C1.Win.C1SplitContainer.C1SplitterPanel();
            this.LeftGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.RightPanel = new C1.Win.C1SplitContainer.C1SplitterPanel();
            this.DetailGrid = new C1.Win.C1FlexGrid.C1FlexGrid();
            this.ValueBox = new System.Windows.Forms.TextBox();
            this.ModePanel = new System.Windows.Forms.Panel();
            this.ProjectLabel = new C1.Win.C1Input.C1Label();
            this.ValueLabel = new C1.Win.C1Input.C1Label();
            this.FooterPanel = new System.Windows.Forms.Panel();
            this.MultiModeLabel = new C1.Win.C1Input.C1Label();
            this.MultiValuePanel = new System.Windows.Forms.Panel();
            this.GroupA = new System.Windows.Forms.GroupBox();
            this.Ratio3Box = new System.Windows.Forms.TextBox();
            this.Ratio1Box = new System.Windows.Forms.TextBox();
            this.FourthCheckBox = new System.Windows.Forms.CheckBox();
            this.Ratio2Box = new System.Windows.Forms.TextBox();
            this.FifthCheckBox = new System.Windows.Forms.CheckBox();
            this.OptionCheckBox6 = new System.Windows.Forms.CheckBox();
            this.GroupB = new System.Windows.Forms.GroupBox();
            this.Ratio5Box = new System.Windows.Forms.TextBox();
            this.Ratio4Box = new System.Windows.Forms.TextBox();
            this.OptionCheckBox3 = new System.Windows.Forms.CheckBox();
            this.FirstCheckBox = new System.Windows.Forms.CheckBox();
            this.OptionCheckBox2 = new System.Windows.Forms.CheckBox();
            this.SingleValuePanel = new System.Windows.Forms.Panel();
            this.ExtraValueBox = new System.Windows.Forms.TextBox();
            this.LowerLimitBox = new System.Windows.Forms.TextBox();
            this.RateBox = new System.Windows.Forms.TextBox();
            this.RateLabel = new C1.Win.C1Input.C1Label();
            this.ModeLabel = new C1.Win.C1Input.C1Label();
            this.AmountLabel = new C1.Win.C1Input.C1Label();
            this.UnitLabel = new C1.Win.C1Input.C1Label();
            this.TargetBox = new System.Windows.Forms.TextBox();
            this.NoteLabel = new C1.Win.C1Input.C1Label();
            this.SingleModeLabel = new C1.Win.C1Input.C1Label();
            this.UpperLabel = new C1.Win.C1Input.C1Label();
            this.ResultLabel = new C1.Win.C1Input.C1Label();
            this.LogoPictureBox = new System.Windows.Forms.PictureBox();
            this.HelpPictureBox = new System.Windows.Forms.PictureBox();
            this.TotalLabel = new C1.Win.C1Input.C1Label();
            this.CompareLabel = new C1.Win.C1Input.C1Label();
            this.CloseButton = new C1.Win.C1Input.C1Button();
            this.SaveButton = new C1.Win.C1Input.C1Button();
            this.CompareButton = new C1.Win.C1Input.C1Button();
            this.ProjectPanel = new System.Windows.Forms.Panel();
            this.RuleGroupBox = new System.Windows.Forms.GroupBox();
            this.FirstOptionRadio = new System.Windows.Forms.RadioButton();
            this.MultiModeRadio = new System.Windows.Forms.RadioButton();
            this.ProjectComboBox = new System.Windows.Forms.ComboBox();
            this.ProjectCaption = new System.Windows.Forms.Label();
            this.OptionsPanel = new System.Windows.Forms.Panel();
            this.NameLabel = new C1.Win.C1Input.C1Label();
            ((System.ComponentModel.ISupportInitialize)(this.MainSplitter)).BeginInit();
            this.MainSplitter.SuspendLayout();
            this.LeftPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.LeftGrid)).BeginInit();
            this.RightPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DetailGrid)).BeginInit();
            this.ModePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProjectLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValueLabel)).BeginInit();
            this.FooterPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MultiModeLabel)).BeginInit();
            this.MultiValuePanel.SuspendLayout();
            this.GroupA.SuspendLayout();
            this.GroupB.SuspendLayout();
            this.SingleValuePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RateLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ModeLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnitLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.NoteLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SingleModeLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpperLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResultLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HelpPictureBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TotalLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompareLabel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CloseButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveButton)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompareButton)).BeginInit();
            this.ProjectPanel.SuspendLayout();
            this.RuleGroupBox.SuspendLayout();
            this.OptionsPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NameLabel)).BeginInit();
            this.SuspendLayout();
            // 
            // MainSplitter
            // 
            this.MainSplitter.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.MainSplitter.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(195)))), ((int)(((byte)(235)))));
            this.MainSplitter.CollapsingAreaColor = System.Drawing.Color.FromArgb(((int)(((byte)(221)))), ((int)(((byte)(231)))), ((int)(((byte)(238)))));
            this.MainSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainSplitter.FixedLineColor = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(147)))), ((int)(((byte)(185)))));
            this.MainSplitter.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(21)))), ((int)(((byte)(66)))), ((int)(((byte)(139)))));
            this.MainSplitter.Location = new System.Drawing.Point(0, 0);
            this.MainSplitter.Name = "c1SplitContainer1";
            this.MainSplitter.Panels.AddRange(new C1.Win.C1SplitContainer.C1SplitterPanel[] {
            this.LeftPanel,
            this.RightPanel});
            this.MainSplitter.Size = new System.Drawing.Size(1175, 558);
            this.MainSplitter.SplitterColor = System.Drawing.Color.FromArgb(((int)(((byte)(119)))), ((int)(((byte)(147)))), ((int)(((byte)(185)))));
            this.MainSplitter.TabIndex = 0;
            this.MainSplitter.ToolTipGradient = C1.Win.C1SplitContainer.ToolTipGradient.Linear;
            // 
            // LeftPanel
            // 
            this.LeftPanel.Controls.Add(this.LeftGrid);
            this.LeftPanel.Dock = C1.Win.C1SplitContainer.PanelDockStyle.Left;
            this.LeftPanel.Location = new System.Drawing.Point(0, 0);
            this.LeftPanel.Name = "c1SplitterPanel1";
            this.LeftPanel.Padding = new System.Windows.Forms.Padding(3);
            this.LeftPanel.Size = new System.Drawing.Size(390, 558);
            this.LeftPanel.SizeRatio = 33.297D;
            this.LeftPanel.TabIndex = 0;
            this.LeftPanel.Width = 390;
            // 
            // LeftGrid
            // 
            this.LeftGrid.ColumnInfo = resources.GetString("kvhQlqOWWA.ColumnInfo");
            this.LeftGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LeftGrid.Location = new System.Drawing.Point(3, 3);
            this.LeftGrid.Name = "orgGrid";
            this.LeftGrid.Rows.DefaultSize = 20;
            this.LeftGrid.Size = new System.Drawing.Size(384, 552);
            this.LeftGrid.StyleInfo = resources.GetString("kvhQlqOWWA.StyleInfo");
            this.LeftGrid.TabIndex = 0;
            this.LeftGrid.Tree.Column = 1;
            this.LeftGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Symbols;
            this.LeftGrid.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.OnTreeRowsAutoSize);
            this.LeftGrid.AfterRowColChange += new C1.Win.C1FlexGrid.RangeEventHandler(this.OnTreeSelectionChanged);
            // 
            // RightPanel
            // 
            this.RightPanel.Controls.Add(this.DetailGrid);
            this.RightPanel.Height = 558;
            this.RightPanel.Location = new System.Drawing.Point(394, 0);
            this.RightPanel.Name = "c1SplitterPanel2";
            this.RightPanel.Padding = new System.Windows.Forms.Padding(3);
            this.RightPanel.Size = new System.Drawing.Size(781, 558);
            this.RightPanel.TabIndex = 1;
            // 
            // DetailGrid
            // 
            this.DetailGrid.ColumnInfo = resources.GetString("RklQPnrCRU.ColumnInfo");
            this.DetailGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DetailGrid.DrawMode = C1.Win.C1FlexGrid.DrawModeEnum.OwnerDraw;
            this.DetailGrid.Location = new System.Drawing.Point(3, 3);
            this.DetailGrid.Name = "unitPriceGrid";
            this.DetailGrid.Rows.DefaultSize = 20;
            this.DetailGrid.Size = new System.Drawing.Size(775, 552);
            this.DetailGrid.StyleInfo = resources.GetString("RklQPnrCRU.StyleInfo");
            this.DetailGrid.TabIndex = 1;
            this.DetailGrid.Tree.Column = 1;
            this.DetailGrid.Tree.Style = C1.Win.C1FlexGrid.TreeStyleFlags.Symbols;
            this.DetailGrid.AfterResizeColumn += new C1.Win.C1FlexGrid.RowColEventHandler(this.OnDetailRowsAutoSize);
            this.DetailGrid.OwnerDrawCell += new C1.Win.C1FlexGrid.OwnerDrawCellEventHandler(this.OnDetailOwnerDraw);
            // 
            // textBox1
            // 
            this.ValueBox.Location = new System.Drawing.Point(128, 19);
            this.ValueBox.Name = "textBox1";
            this.ValueBox.Size = new System.Drawing.Size(30, 21);
            this.ValueBox.TabIndex = 135;
            this.ValueBox.Text = "0";
            this.ValueBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.ValueBox.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateNonNegative);
            // 
            // panel5
            // 
            this.ModePanel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.ModePanel.Controls.Add(this.ProjectLabel);
            this.ModePanel.Location = new System.Drawing.Point(7, 9);
            this.ModePanel.Name = "panel5";
            this.ModePanel.Size = new System.Drawing.Size(1160, 34);
            this.ModePanel.TabIndex = 116;
            // 
            // c1Label18
            // 
            this.ProjectLabel.AutoSize = true;
            this.ProjectLabel.BackColor = System.Drawing.Color.Transparent;
            this.ProjectLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ProjectLabel.EmptyAsNull = true;
            this.ProjectLabel.ForeColor = System.Drawing.Color.Black;
            this.ProjectLabel.Location = new System.Drawing.Point(5, 11);
            this.ProjectLabel.Name = "c1Label18";
            this.ProjectLabel.Size = new System.Drawing.Size(53, 12);
            this.ProjectLabel.TabIndex = 100;
            this.ProjectLabel.Tag = null;
            this.ProjectLabel.Text = "厂家名称：";
            this.ProjectLabel.TextDetached = true;
            this.ProjectLabel.Value = "";
            // 
            // c1Label4
            // 
            this.ValueLabel.BackColor = System.Drawing.Color.Transparent;
            this.ValueLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ValueLabel.DataType = typeof(char);
            this.ValueLabel.ForeColor = System.Drawing.Color.Black;
            this.ValueLabel.Location = new System.Drawing.Point(8, 7);
            this.ValueLabel.Name = "c1Label4";
            this.ValueLabel.Size = new System.Drawing.Size(460, 19);
            this.ValueLabel.TabIndex = 123;
            this.ValueLabel.Tag = null;
            this.ValueLabel.Text = "具 体 操 作";
            this.ValueLabel.TextDetached = true;
            this.ValueLabel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // panel4
            // 
            this.FooterPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(195)))), ((int)(((byte)(235)))));
            this.FooterPanel.Controls.Add(this.MultiModeLabel);
            this.FooterPanel.Controls.Add(this.MultiValuePanel);
            this.FooterPanel.Controls.Add(this.CompareButton);
            this.FooterPanel.Controls.Add(this.SingleValuePanel);
            this.FooterPanel.Controls.Add(this.SingleModeLabel);
            this.FooterPanel.Controls.Add(this.CloseButton);
            this.FooterPanel.Controls.Add(this.SaveButton);
            this.FooterPanel.Controls.Add(this.UpperLabel);
            this.FooterPanel.Controls.Add(this.ModePanel);
            this.FooterPanel.Controls.Add(this.ResultLabel);
            this.FooterPanel.Controls.Add(this.LogoPictureBox);
            this.FooterPanel.Controls.Add(this.HelpPictureBox);
            this.FooterPanel.Controls.Add(this.TotalLabel);
            this.FooterPanel.Controls.Add(this.CompareLabel);
            this.FooterPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.FooterPanel.Location = new System.Drawing.Point(0, 600);
            this.FooterPanel.Name = "panel4";
            this.FooterPanel.Padding = new System.Windows.Forms.Padding(5);
            this.FooterPanel.Size = new System.Drawing.Size(1175, 257);
            this.FooterPanel.TabIndex = 1;
            // 
            // c1Label31
            // 
            this.MultiModeLabel.BackColor = System.Drawing.Color.Transparent;
            this.MultiModeLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.MultiModeLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.MultiModeLabel.DataType = typeof(char);
            this.MultiModeLabel.Font = new System.Drawing.Font("宋体", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.MultiModeLabel.ForeColor = System.Drawing.Color.Black;
            this.MultiModeLabel.Location = new System.Drawing.Point(523, 80);
            this.MultiModeLabel.Name = "c1Label31";
            this.MultiModeLabel.Size = new System.Drawing.Size(617, 126);
            this.MultiModeLabel.TabIndex = 148;
            this.MultiModeLabel.Tag = null;
            this.MultiModeLabel.Text = "   查看选定的清单是否已完成(响应)招标。\r\n   可以根据选定的范围，填写两项扣率，点击“批量扣率”，" +
    "一次完\r\n  成所有扣率，如有报价(报总价)没有填扣率的清单，可以\r\n  点击“引用扣率”，这些报价将按原价引用。";
            this.MultiModeLabel.TextDetached = true;
            this.MultiModeLabel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // panel9
            // 
            this.MultiValuePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(195)))), ((int)(((byte)(235)))));
            this.MultiValuePanel.Controls.Add(this.GroupA);
            this.MultiValuePanel.Controls.Add(this.GroupB);
            this.MultiValuePanel.Location = new System.Drawing.Point(8, 82);
            this.MultiValuePanel.Name = "panel9";
            this.MultiValuePanel.Padding = new System.Windows.Forms.Padding(5);
            this.MultiValuePanel.Size = new System.Drawing.Size(502, 130);
            this.MultiValuePanel.TabIndex = 147;
            // 
            // groupBox2
            // 
            this.GroupA.Controls.Add(this.Ratio3Box);
            this.GroupA.Controls.Add(this.Ratio1Box);
            this.GroupA.Controls.Add(this.FourthCheckBox);
            this.GroupA.Controls.Add(this.Ratio2Box);
            this.GroupA.Controls.Add(this.FifthCheckBox);
            this.GroupA.Controls.Add(this.OptionCheckBox6);
            this.GroupA.Location = new System.Drawing.Point(249, 8);
            this.GroupA.Name = "groupBox2";
            this.GroupA.Size = new System.Drawing.Size(239, 107);
            this.GroupA.TabIndex = 146;
            this.GroupA.TabStop = false;
            this.GroupA.Text = "扣率批量维护";
            // 
            // textBox8
            // 
            this.Ratio3Box.Location = new System.Drawing.Point(121, 61);
            this.Ratio3Box.Name = "textBox8";
            this.Ratio3Box.Size = new System.Drawing.Size(30, 21);
            this.Ratio3Box.TabIndex = 143;
            this.Ratio3Box.Text = "0";
            this.Ratio3Box.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Ratio3Box.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateNonNegative);
            // 
            // textBox7
            // 
            this.Ratio1Box.Location = new System.Drawing.Point(121, 40);
            this.Ratio1Box.Name = "textBox7";
            this.Ratio1Box.Size = new System.Drawing.Size(30, 21);
            this.Ratio1Box.TabIndex = 142;
            this.Ratio1Box.Text = "0";
            this.Ratio1Box.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Ratio1Box.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateNonNegative);
            // 
            // checkBox13
            // 
            this.FourthCheckBox.AutoSize = true;
            this.FourthCheckBox.Location = new System.Drawing.Point(6, 65);
            this.FourthCheckBox.Name = "checkBox13";
            this.FourthCheckBox.Size = new System.Drawing.Size(162, 16);
            this.FourthCheckBox.TabIndex = 140;
            this.FourthCheckBox.Text = "材料合价=材料合价×扣率";
            this.FourthCheckBox.UseVisualStyleBackColor = true;
            this.FourthCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckBoxChanged);
            // 
            // textBox6
            // 
            this.Ratio2Box.Location = new System.Drawing.Point(121, 19);
            this.Ratio2Box.Name = "textBox6";
            this.Ratio2Box.Size = new System.Drawing.Size(30, 21);
            this.Ratio2Box.TabIndex = 141;
            this.Ratio2Box.Text = "0";
            this.Ratio2Box.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Ratio2Box.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateNonNegative);
            // 
            // checkBox12
            // 
            this.FifthCheckBox.Location = new System.Drawing.Point(6, 43);
            this.FifthCheckBox.Name = "checkBox12";
            this.FifthCheckBox.Size = new System.Drawing.Size(162, 16);
            this.FifthCheckBox.TabIndex = 139;
            this.FifthCheckBox.Text = "单价=单价×扣率";
            this.FifthCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.FifthCheckBox.UseVisualStyleBackColor = true;
            this.FifthCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckBoxChanged);
            // 
            // checkBox11
            // 
            this.OptionCheckBox6.Location = new System.Drawing.Point(6, 20);
            this.OptionCheckBox6.Name = "checkBox11";
            this.OptionCheckBox6.Size = new System.Drawing.Size(162, 16);
            this.OptionCheckBox6.TabIndex = 138;
            this.OptionCheckBox6.Text = "合价=合价×扣率";
            this.OptionCheckBox6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.OptionCheckBox6.UseVisualStyleBackColor = true;
            this.OptionCheckBox6.CheckedChanged += new System.EventHandler(this.OnCheckBoxChanged);
            // 
            // groupBox1
            // 
            this.GroupB.Controls.Add(this.Ratio5Box);
            this.GroupB.Controls.Add(this.Ratio4Box);
            this.GroupB.Controls.Add(this.OptionCheckBox3);
            this.GroupB.Controls.Add(this.ValueBox);
            this.GroupB.Controls.Add(this.FirstCheckBox);
            this.GroupB.Controls.Add(this.OptionCheckBox2);
            this.GroupB.Location = new System.Drawing.Point(17, 7);
            this.GroupB.Name = "groupBox1";
            this.GroupB.Size = new System.Drawing.Size(216, 107);
            this.GroupB.TabIndex = 145;
            this.GroupB.TabStop = false;
            this.GroupB.Text = "扣率批量维护";
            // 
            // textBox5
            // 
            this.Ratio5Box.Location = new System.Drawing.Point(128, 61);
            this.Ratio5Box.Name = "textBox5";
            this.Ratio5Box.Size = new System.Drawing.Size(30, 21);
            this.Ratio5Box.TabIndex = 137;
            this.Ratio5Box.Text = "0";
            this.Ratio5Box.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Ratio5Box.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateNonNegative);
            // 
            // textBox4
            // 
            this.Ratio4Box.Location = new System.Drawing.Point(128, 40);
            this.Ratio4Box.Name = "textBox4";
            this.Ratio4Box.Size = new System.Drawing.Size(30, 21);
            this.Ratio4Box.TabIndex = 136;
            this.Ratio4Box.Text = "0";
            this.Ratio4Box.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.Ratio4Box.Validating += new System.ComponentModel.CancelEventHandler(this.ValidateNonNegative);
            // 
            // checkBox5
            // 
            this.OptionCheckBox3.Checked = true;
            this.OptionCheckBox3.CheckState = System.Windows.Forms.CheckState.Checked;
            this.OptionCheckBox3.Location = new System.Drawing.Point(6, 63);
            this.OptionCheckBox3.Name = "checkBox5";
            this.OptionCheckBox3.Size = new System.Drawing.Size(179, 16);
            this.OptionCheckBox3.TabIndex = 31;
            this.OptionCheckBox3.Text = "材料=材料×扣率";
            this.OptionCheckBox3.UseVisualStyleBackColor = true;
            this.OptionCheckBox3.CheckedChanged += new System.EventHandler(this.OnCheckBoxChanged);
            // 
            // checkBox2
            // 
            this.FirstCheckBox.Checked = true;
            this.FirstCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.FirstCheckBox.Location = new System.Drawing.Point(6, 42);
            this.FirstCheckBox.Name = "checkBox2";
            this.FirstCheckBox.Size = new System.Drawing.Size(179, 16);
            this.FirstCheckBox.TabIndex = 30;
            this.FirstCheckBox.Text = "单价=单价×扣率";
            this.FirstCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.FirstCheckBox.UseVisualStyleBackColor = true;
            this.FirstCheckBox.CheckedChanged += new System.EventHandler(this.OnCheckBoxChanged);
            // 
            // checkBox1
            // 
            this.OptionCheckBox2.Checked = true;
            this.OptionCheckBox2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.OptionCheckBox2.Location = new System.Drawing.Point(7, 22);
            this.OptionCheckBox2.Name = "checkBox1";
            this.OptionCheckBox2.Size = new System.Drawing.Size(179, 16);
            this.OptionCheckBox2.TabIndex = 29;
            this.OptionCheckBox2.Text = "合价=合价×扣率";
            this.OptionCheckBox2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.OptionCheckBox2.UseVisualStyleBackColor = true;
            this.OptionCheckBox2.CheckedChanged += new System.EventHandler(this.OnCheckBoxChanged);
            // 
            // panel6
            // 
            this.SingleValuePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(164)))), ((int)(((byte)(195)))), ((int)(((byte)(235)))));
            this.SingleValuePanel.Controls.Add(this.ExtraValueBox);
            this.SingleValuePanel.Controls.Add(this.LowerLimitBox);
            this.SingleValuePanel.Controls.Add(this.RateBox);
            this.SingleValuePanel.Controls.Add(this.RateLabel);
            this.SingleValuePanel.Controls.Add(this.ModeLabel);
            this.SingleValuePanel.Controls.Add(this.ValueLabel);
            this.SingleValuePanel.Controls.Add(this.AmountLabel);
            this.SingleValuePanel.Controls.Add(this.UnitLabel);
            this.SingleValuePanel.Controls.Add(this.TargetBox);
            this.SingleValuePanel.Controls.Add(this.NoteLabel);
            this.SingleValuePanel.Location = new System.Drawing.Point(12, 82);
            this.SingleValuePanel.Name = "panel6";
            this.SingleValuePanel.Padding = new System.Windows.Forms.Padding(5);
            this.SingleValuePanel.Size = new System.Drawing.Size(521, 130);
            this.SingleValuePanel.TabIndex = 144;
            // 
            // textBox9
            // 
            this.ExtraValueBox.Location = new System.Drawing.Point(408, 19);
            this.ExtraValueBox.Name = "textBox9";
            this.ExtraValueBox.Size = new System.Drawing.Size(30, 21);
            this.ExtraValueBox.TabIndex = 146;
            this.ExtraValueBox.Text = "0";
            this.ExtraValueBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox2
            // 
            this.LowerLimitBox.Location = new System.Drawing.Point(265, 36);
            this.LowerLimitBox.Name = "textBox2";
            this.LowerLimitBox.Size = new System.Drawing.Size(30, 21);
            this.LowerLimitBox.TabIndex = 145;
            this.LowerLimitBox.Text = "0";
            this.LowerLimitBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // textBox3
            // 
            this.RateBox.Location = new System.Drawing.Point(265, 74);
            this.RateBox.Name = "textBox3";
            this.RateBox.Size = new System.Drawing.Size(30, 21);
            this.RateBox.TabIndex = 144;
            this.RateBox.Text = "0";
            this.RateBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // c1Label10
            // 
            this.RateLabel.BackColor = System.Drawing.Color.Transparent;
            this.RateLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.RateLabel.DataType = typeof(char);
            this.RateLabel.ForeColor = System.Drawing.Color.Black;
            this.RateLabel.Location = new System.Drawing.Point(8, 22);
            this.RateLabel.Name = "c1Label10";
            this.RateLabel.Size = new System.Drawing.Size(470, 19);
            this.RateLabel.TabIndex = 125;
            this.RateLabel.Tag = null;
            this.RateLabel.Text = "未填写扣率，默认按小平台扣率引入。如果某一张清单已填扣率，该";
            this.RateLabel.TextDetached = true;
            this.RateLabel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // c1Label8
            // 
            this.ModeLabel.BackColor = System.Drawing.Color.Transparent;
            this.ModeLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ModeLabel.DataType = typeof(char);
            this.ModeLabel.ForeColor = System.Drawing.Color.Black;
            this.ModeLabel.Location = new System.Drawing.Point(8, 95);
            this.ModeLabel.Name = "c1Label8";
            this.ModeLabel.Size = new System.Drawing.Size(311, 18);
            this.ModeLabel.TabIndex = 143;
            this.ModeLabel.Tag = null;
            this.ModeLabel.Text = "批量扣率的计算不影响汇总表。";
            this.ModeLabel.TextDetached = true;
            this.ModeLabel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // c1Label6
            // 
            this.AmountLabel.BackColor = System.Drawing.Color.Transparent;
            this.AmountLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.AmountLabel.DataType = typeof(char);
            this.AmountLabel.ForeColor = System.Drawing.Color.Black;
            this.AmountLabel.Location = new System.Drawing.Point(8, 42);
            this.AmountLabel.Name = "c1Label6";
            this.AmountLabel.Size = new System.Drawing.Size(337, 17);
            this.AmountLabel.TabIndex = 124;
            this.AmountLabel.Tag = null;
            this.AmountLabel.Text = "项目部招标时的外购扣率(100%表示调价率为0)。";
            this.AmountLabel.TextDetached = true;
            this.AmountLabel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // c1Label9
            // 
            this.UnitLabel.BackColor = System.Drawing.Color.Transparent;
            this.UnitLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.UnitLabel.DataType = typeof(char);
            this.UnitLabel.ForeColor = System.Drawing.Color.Black;
            this.UnitLabel.Location = new System.Drawing.Point(8, 77);
            this.UnitLabel.Name = "c1Label9";
            this.UnitLabel.Size = new System.Drawing.Size(311, 18);
            this.UnitLabel.TabIndex = 127;
            this.UnitLabel.Tag = null;
            this.UnitLabel.Text = "的扣率不采用小平台扣率。";
            this.UnitLabel.TextDetached = true;
            this.UnitLabel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // textBox1
            // 
            this.TargetBox.Location = new System.Drawing.Point(408, 50);
            this.TargetBox.Name = "textBox1";
            this.TargetBox.Size = new System.Drawing.Size(30, 21);
            this.TargetBox.TabIndex = 135;
            this.TargetBox.Text = "0";
            this.TargetBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // c1Label7
            // 
            this.NoteLabel.BackColor = System.Drawing.Color.Transparent;
            this.NoteLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.NoteLabel.DataType = typeof(char);
            this.NoteLabel.ForeColor = System.Drawing.Color.Black;
            this.NoteLabel.Location = new System.Drawing.Point(8, 60);
            this.NoteLabel.Name = "c1Label7";
            this.NoteLabel.Size = new System.Drawing.Size(480, 17);
            this.NoteLabel.TabIndex = 133;
            this.NoteLabel.Tag = null;
            this.NoteLabel.Text = "已有清单（及该清单包含的子清单和材料）";
            this.NoteLabel.TextDetached = true;
            this.NoteLabel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // c1Label41
            // 
            this.SingleModeLabel.BackColor = System.Drawing.Color.Transparent;
            this.SingleModeLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.SingleModeLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.SingleModeLabel.DataType = typeof(char);
            this.SingleModeLabel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.SingleModeLabel.ForeColor = System.Drawing.Color.Black;
            this.SingleModeLabel.Location = new System.Drawing.Point(524, 77);
            this.SingleModeLabel.Name = "c1Label41";
            this.SingleModeLabel.Size = new System.Drawing.Size(617, 135);
            this.SingleModeLabel.TabIndex = 146;
            this.SingleModeLabel.Tag = null;
            this.SingleModeLabel.Text = "   查看选定的清单是否已完成(响应)招标。\r\n   可以根据选定的范围，填写两项扣率，点击“批量扣率”，" +
    "一次完\r\n  成所有扣率，如有报价(报总价)没有填扣率的清单，可以\r\n  点击“引用扣率”，这些报价将按原价引用。";
            this.SingleModeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.SingleModeLabel.TextDetached = true;
            this.SingleModeLabel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            // 
            // c1Label21
            // 
            this.UpperLabel.BackColor = System.Drawing.Color.Transparent;
            this.UpperLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.UpperLabel.Cursor = System.Windows.Forms.Cursors.Default;
            this.UpperLabel.DataType = typeof(char);
            this.UpperLabel.Font = new System.Drawing.Font("宋体", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.UpperLabel.ForeColor = System.Drawing.Color.Red;
            this.UpperLabel.Location = new System.Drawing.Point(291, 46);
            this.UpperLabel.Name = "c1Label21";
            this.UpperLabel.Size = new System.Drawing.Size(386, 28);
            this.UpperLabel.TabIndex = 145;
            this.UpperLabel.Tag = null;
            this.UpperLabel.Text = "清单报价扣率操作公告";
            this.UpperLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.UpperLabel.TextDetached = true;
            this.UpperLabel.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.UpperLabel.ForeColorChanged += new System.EventHandler(this.ShowWarningLabel);
            // 
            // c1Label19
            // 
            this.ResultLabel.AutoSize = true;
            this.ResultLabel.BackColor = System.Drawing.Color.Transparent;
            this.ResultLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.ResultLabel.ForeColor = System.Drawing.Color.Black;
            this.ResultLabel.Location = new System.Drawing.Point(184, 53);
            this.ResultLabel.Name = "c1Label19";
            this.ResultLabel.Size = new System.Drawing.Size(101, 12);
            this.ResultLabel.TabIndex = 104;
            this.ResultLabel.Tag = null;
            this.ResultLabel.Text = "定额站点：武汉站";
            this.ResultLabel.TextDetached = true;
            this.ResultLabel.Value = "";
            // 
            // pictureBox2
            // 
            this.LogoPictureBox.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.SiteIcon();
            this.LogoPictureBox.Location = new System.Drawing.Point(163, 53);
            this.LogoPictureBox.Name = "pictureBox2";
            this.LogoPictureBox.Size = new System.Drawing.Size(15, 18);
            this.LogoPictureBox.TabIndex = 103;
            this.LogoPictureBox.TabStop = false;
            // 
            // pictureBox1
            // 
            this.HelpPictureBox.Image = global::BeldeDor.Win.ZaoJia.Properties.Resources.QuotaIcon();
            this.HelpPictureBox.Location = new System.Drawing.Point(56, 52);
            this.HelpPictureBox.Name = "pictureBox1";
            this.HelpPictureBox.Size = new System.Drawing.Size(20, 18);
            this.HelpPictureBox.TabIndex = 102;
            this.HelpPictureBox.TabStop = false;
            // 
            // c1Label17
            // 
            this.TotalLabel.AutoSize = true;
            this.TotalLabel.BackColor = System.Drawing.Color.Transparent;
            this.TotalLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TotalLabel.ForeColor = System.Drawing.Color.Black;
            this.TotalLabel.Location = new System.Drawing.Point(77, 53);
            this.TotalLabel.Name = "c1Label17";
            this.TotalLabel.Size = new System.Drawing.Size(89, 12);
            this.TotalLabel.TabIndex = 101;
            this.TotalLabel.Tag = null;
            this.TotalLabel.Text = "2005-1-2-医疗";
            this.TotalLabel.TextDetached = true;
            this.TotalLabel.Value = "";
            // 
            // c1Label5
            // 
            this.CompareLabel.AutoSize = true;
            this.CompareLabel.BackColor = System.Drawing.Color.Transparent;
            this.CompareLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.CompareLabel.ForeColor = System.Drawing.Color.Black;
            this.CompareLabel.Location = new System.Drawing.Point(16, 53);
            this.CompareLabel.Name = "c1Label5";
            this.CompareLabel.Size = new System.Drawing.Size(41, 12);
            this.CompareLabel.TabIndex = 99;
            this.CompareLabel.Tag = null;
            this.CompareLabel.Text = "定额明: ";
            this.CompareLabel.TextDetached = true;
            this.CompareLabel.Value = "";
            // 
            // c1Button2
            // 
            this.CloseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.CloseButton.Location = new System.Drawing.Point(142, 215);
            this.CloseButton.Name = "c1Button2";
            this.CloseButton.Size = new System.Drawing.Size(99, 30);
            this.CloseButton.TabIndex = 112;
            this.CloseButton.Text = "引用扣率";
            this.CloseButton.UseVisualStyleBackColor = true;
            this.CloseButton.VisualStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.CloseButton.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.CloseButton.Click += new System.EventHandler(this.ExportToExcel);
            // 
            // c1Button1
            // 
            this.SaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.SaveButton.Location = new System.Drawing.Point(7, 215);
            this.SaveButton.Name = "c1Button1";
            this.SaveButton.Size = new System.Drawing.Size(102, 30);
            this.SaveButton.TabIndex = 110;
            this.SaveButton.Text = "批量扣率";
            this.SaveButton.UseVisualStyleBackColor = true;
            this.SaveButton.VisualStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.SaveButton.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.SaveButton.Click += new System.EventHandler(this.OnRefreshClick);
            // 
            // c1Button9
            // 
            this.CompareButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.CompareButton.Location = new System.Drawing.Point(1082, 215);
            this.CompareButton.Name = "c1Button9";
            this.CompareButton.Size = new System.Drawing.Size(85, 30);
            this.CompareButton.TabIndex = 111;
            this.CompareButton.Text = "返回";
            this.CompareButton.UseVisualStyleBackColor = true;
            this.CompareButton.VisualStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.CompareButton.VisualStyleBaseStyle = C1.Win.C1Input.VisualStyle.Office2007Blue;
            this.CompareButton.Click += new System.EventHandler(this.OnCloseClick);
            // 
            // panel7
            // 
            this.ProjectPanel.Controls.Add(this.RuleGroupBox);
            this.ProjectPanel.Controls.Add(this.ProjectComboBox);
            this.ProjectPanel.Controls.Add(this.ProjectCaption);
            this.ProjectPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ProjectPanel.Location = new System.Drawing.Point(0, 0);
            this.ProjectPanel.Name = "panel7";
            this.ProjectPanel.Size = new System.Drawing.Size(1175, 42);
            this.ProjectPanel.TabIndex = 114;
            // 
            // groupBox3
            // 
            this.RuleGroupBox.Controls.Add(this.FirstOptionRadio);
            this.RuleGroupBox.Controls.Add(this.MultiModeRadio);
            this.RuleGroupBox.Location = new System.Drawing.Point(555, 3);
            this.RuleGroupBox.Name = "groupBox3";
            this.RuleGroupBox.Size = new System.Drawing.Size(317, 36);
            this.RuleGroupBox.TabIndex = 113;
            this.RuleGroupBox.TabStop = false;
            this.RuleGroupBox.Text = "清单客观量扣率计算原则";
            // 
            // rdoQdBudge
            // 
            this.FirstOptionRadio.AutoSize = true;
            this.FirstOptionRadio.Location = new System.Drawing.Point(152, 14);
            this.FirstOptionRadio.Name = "rdoQdBudge";
            this.FirstOptionRadio.Size = new System.Drawing.Size(143, 16);
            this.FirstOptionRadio.TabIndex = 16;
            this.FirstOptionRadio.Text = "允许报价值最高(超概)";
            this.FirstOptionRadio.UseVisualStyleBackColor = true;
            // 
            // rdoQdPrc
            // 
            this.MultiModeRadio.AutoSize = true;
            this.MultiModeRadio.Checked = true;
            this.MultiModeRadio.Location = new System.Drawing.Point(15, 12);
            this.MultiModeRadio.Name = "rdoQdPrc";
            this.MultiModeRadio.Size = new System.Drawing.Size(131, 16);
            this.MultiModeRadio.TabIndex = 15;
            this.MultiModeRadio.TabStop = true;
            this.MultiModeRadio.Text = "允许报价值最低(低估)";
            this.MultiModeRadio.UseVisualStyleBackColor = true;
            // 
            // cobZhaobJhsj
            // 
            this.ProjectComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ProjectComboBox.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ProjectComboBox.FormattingEnabled = true;
            this.ProjectComboBox.Location = new System.Drawing.Point(73, 13);
            this.ProjectComboBox.Margin = new System.Windows.Forms.Padding(2);
            this.ProjectComboBox.Name = "cobZhaobJhsj";
            this.ProjectComboBox.Size = new System.Drawing.Size(468, 20);
            this.ProjectComboBox.TabIndex = 102;
            this.ProjectComboBox.SelectedIndexChanged += new System.EventHandler(this.OnProjectComboChanged);
            // 
            // c1Label20
            // 
            this.ProjectCaption.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.ProjectCaption.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.ProjectCaption.Location = new System.Drawing.Point(10, 8);
            this.ProjectCaption.Name = "c1Label20";
            this.ProjectCaption.Size = new System.Drawing.Size(85, 30);
            this.ProjectCaption.TabIndex = 101;
            this.ProjectCaption.Text = "调价执行:";
            this.ProjectCaption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel12
            // 
            this.OptionsPanel.Controls.Add(this.NameLabel);
            this.OptionsPanel.Controls.Add(this.MainSplitter);
            this.OptionsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.OptionsPanel.Location = new System.Drawing.Point(0, 42);
            this.OptionsPanel.Name = "panel12";
            this.OptionsPanel.Size = new System.Drawing.Size(1175, 558);
            this.OptionsPanel.TabIndex = 115;
            // 
            // c1Label24
            // 
            this.NameLabel.AutoSize = true;
            this.NameLabel.BackColor = System.Drawing.Color.Transparent;
            this.NameLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.NameLabel.ForeColor = System.Drawing.Color.Black;
            this.NameLabel.Location = new System.Drawing.Point(7, 16);
            this.NameLabel.Name = "c1Label24";
            this.NameLabel.Size = new System.Drawing.Size(0, 12);
            this.NameLabel.TabIndex = 100;
            this.NameLabel.Tag = null;
            this.NameLabel.TextDetached = true;
            this.NameLabel.Value = "";
            // 
            // CheckBphBj
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1175, 857);
            this.Controls.Add(this.OptionsPanel);
            this.Controls.Add(this.ProjectPanel);
            this.Controls.Add(this.FooterPanel);
            this.Name = "CheckBphBj";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "定价扣率批量处理";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
            this.Load += new System.EventHandler(this.LoadCompareData);
            this.Resize += new System.EventHandler(this.LayoutMainSplitter);
            ((System.ComponentModel.ISupportInitialize)(this.MainSplitter)).EndInit();
            this.MainSplitter.ResumeLayout(false);
            this.LeftPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.LeftGrid)).EndInit();
            this.RightPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DetailGrid)).EndInit();
            this.ModePanel.ResumeLayout(false);
            this.ModePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProjectLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ValueLabel)).EndInit();
            this.FooterPanel.ResumeLayout(false);
            this.FooterPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.MultiModeLabel)).EndInit();
            this.MultiValuePanel.ResumeLayout(false);
            this.GroupA.ResumeLayout(false);
            this.GroupA.PerformLayout();
            this.GroupB.ResumeLayout(false);
            this.GroupB.PerformLayout();
            this.SingleValuePanel.ResumeLayout(false);
            this.SingleValuePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RateLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ModeLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AmountLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UnitLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.NoteLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SingleModeLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpperLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ResultLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.LogoPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HelpPictureBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TotalLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompareLabel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CloseButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SaveButton)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CompareButton)).EndInit();
            this.ProjectPanel.ResumeLayout(false);
            this.RuleGroupBox.ResumeLayout(false);
            this.RuleGroupBox.PerformLayout();
            this.OptionsPanel.ResumeLayout(false);
            this.OptionsPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NameLabel)).EndInit();
            this.ResumeLayout(false);

        }

        private C1.Win.C1SplitContainer.C1SplitContainer MainSplitter;
        private C1.Win.C1SplitContainer.C1SplitterPanel LeftPanel;
        private C1.Win.C1FlexGrid.C1FlexGrid LeftGrid;
        private C1.Win.C1SplitContainer.C1SplitterPanel RightPanel;
        private C1.Win.C1FlexGrid.C1FlexGrid DetailGrid;
        private System.Windows.Forms.TextBox ValueBox;
        private System.Windows.Forms.Panel ModePanel;
        private C1.Win.C1Input.C1Label ProjectLabel;
        private C1.Win.C1Input.C1Label ValueLabel;
        private System.Windows.Forms.Panel FooterPanel;
        private C1.Win.C1Input.C1Label MultiModeLabel;
        private System.Windows.Forms.Panel MultiValuePanel;
        private System.Windows.Forms.GroupBox GroupA;
        private System.Windows.Forms.TextBox Ratio3Box;
        private System.Windows.Forms.TextBox Ratio1Box;
        private System.Windows.Forms.CheckBox FourthCheckBox;
        private System.Windows.Forms.TextBox Ratio2Box;
        private System.Windows.Forms.CheckBox FifthCheckBox;
        private System.Windows.Forms.CheckBox OptionCheckBox6;
        private System.Windows.Forms.GroupBox GroupB;
        private System.Windows.Forms.TextBox Ratio5Box;
        private System.Windows.Forms.TextBox Ratio4Box;
        private System.Windows.Forms.CheckBox OptionCheckBox3;
        private System.Windows.Forms.CheckBox FirstCheckBox;
        private System.Windows.Forms.CheckBox OptionCheckBox2;
        private System.Windows.Forms.Panel SingleValuePanel;
        private System.Windows.Forms.TextBox ExtraValueBox;
        private System.Windows.Forms.TextBox LowerLimitBox;
        private System.Windows.Forms.TextBox RateBox;
        private C1.Win.C1Input.C1Label RateLabel;
        private C1.Win.C1Input.C1Label ModeLabel;
        private C1.Win.C1Input.C1Label AmountLabel;
        private C1.Win.C1Input.C1Label UnitLabel;
        private System.Windows.Forms.TextBox TargetBox;
        private C1.Win.C1Input.C1Label NoteLabel;
        private C1.Win.C1Input.C1Label SingleModeLabel;
        private C1.Win.C1Input.C1Label UpperLabel;
        private C1.Win.C1Input.C1Label ResultLabel;
        private System.Windows.Forms.PictureBox LogoPictureBox;
        private System.Windows.Forms.PictureBox HelpPictureBox;
        private C1.Win.C1Input.C1Label TotalLabel;
        private C1.Win.C1Input.C1Label CompareLabel;
        private C1.Win.C1Input.C1Button CloseButton;
        private C1.Win.C1Input.C1Button SaveButton;
        private C1.Win.C1Input.C1Button CompareButton;
        private System.Windows.Forms.Panel ProjectPanel;
        private System.Windows.Forms.GroupBox RuleGroupBox;
        private System.Windows.Forms.RadioButton FirstOptionRadio;
        private System.Windows.Forms.RadioButton MultiModeRadio;
        private System.Windows.Forms.ComboBox ProjectComboBox;
        private System.Windows.Forms.Label ProjectCaption;
        private System.Windows.Forms.Panel OptionsPanel;
        private C1.Win.C1Input.C1Label NameLabel;
    }
}
