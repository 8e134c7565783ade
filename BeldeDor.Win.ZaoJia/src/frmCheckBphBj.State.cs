using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using C1.Win.C1Ribbon;
using BeldeDor.Win.ZaoJia.Common.Extensions;
using BeldeDor.Win.ZaoJia.OperateViews;
using BeldeDor.Win.ZaoJiaDb.Models;

namespace BeldeDor.Win.ZaoJia
{
    /// <summary>
    /// 报价检查: the state of the bid check window and the handlers its designer wires, which the
    /// other parts of the form read. The window checks the active project's unit projects against
    /// a bid file (Items) and lists the findings (AllItems) under the check tree (SummaryRows).
    /// </summary>
    public partial class frmCheckBphBj : C1RibbonForm
    {
        private IContainer Components = null;

        /// <summary>The open project and the document window that shows it.</summary>
        private readonly XmProject_Data_Compare CompareData;
        private readonly Frm2018Document Document;

        /// <summary>The project (标段) being checked, picked in ProjectComboBox.</summary>
        private XmProject_Data CurrentProject;

        private bool IsLoaded = false;

        /// <summary>The bid file that was read, and its items.</summary>
        private string LastSelectionKey = "";
        private List<CostRecord> Items = new List<CostRecord>();
        private List<CostRecord> PriceItems = new List<CostRecord>();
        private List<CostRecord> ZhysRows = new List<CostRecord>();
        private List<ZaoJia_GC_RcjHz> RcjHzRows = new List<ZaoJia_GC_RcjHz>();

        /// <summary>Bidder counts from the bid file and the rate base they give.</summary>
        private decimal ProjectSumA;
        private decimal DeductionAmount;
        private decimal ChildAmountSum;
        private decimal ProjectScale;
        private decimal BaseUnitPrice;

        /// <summary>The check tree, its selected row, and the findings.</summary>
        private List<CheckRowItem> SummaryRows = new List<CheckRowItem>();
        private CheckRowItem SelectedRow;
        private List<GcItem> AllItems = new List<GcItem>();
        private List<GcItem> FilteredItems = new List<GcItem>();
        private List<GcItem> DisplayRows = new List<GcItem>();

        /// <summary>The formula texts of the checked rate options, and the check log.</summary>
        private string DisplayText = "";
        private string StatusText = "";
        private readonly StringBuilder LogBuilder = new StringBuilder();

        public frmCheckBphBj(XmProject_Data_Compare xmpro, Frm2018Document document)
        {
            InitializeComponent();
            CompareData = xmpro;
            Document = document;
            CurrentProject = xmpro.ListXmpro.FirstOrDefault(it => it.m_index == 1) ?? xmpro.ListXmpro.FirstOrDefault();
            OperateView.SetFormIco(this);
            OperateView.SetFormControlsStyle(this);
        }

        private static string ProjectCaptionText(XmProject_Data data)
        {
            return "项目名称:" + data.xmlx + "->标段:" + data.gGcList[0].Mc;
        }

        /// <summary>
        /// 载入: lists the project's 标段 in ProjectComboBox, restores the last options, reads the bid
        /// file and shows the check of the current one.
        /// </summary>
        private void LoadCompareData(object sender, EventArgs e)
        {
            ProjectComboBox.Items.Clear();
            foreach (XmProject_Data data in CompareData.ListXmpro)
            {
                ProjectComboBox.Items.Add(ProjectCaptionText(data));
            }
            LoadSettings();
            // The bid file to check against is asked for first; cancelled, the check runs without one.
            ImportProjectFile();
            if (CurrentProject != null)
            {
                ProjectComboBox.Text = ProjectCaptionText(CurrentProject);
                RefreshReport();
            }
            IsLoaded = true;
            LayoutMainSplitter(sender, e);
        }

        /// <summary>Keeps the check tree at its share of the window's width.</summary>
        private void LayoutMainSplitter(object sender, EventArgs e)
        {
            LeftPanel.Width = (int)(MainSplitter.Width * LeftPanel.SizeRatio / 100);
        }

        /// <summary>A rate box takes a number of 0 or more; anything else keeps the focus there.</summary>
        private void ValidateNonNegative(object sender, CancelEventArgs e)
        {
            TextBox box = (TextBox)sender;
            decimal value;
            if (!decimal.TryParse(box.Text, out value) || value < 0)
            {
                MessageBox.Show("请输入不小于0的数值。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                e.Cancel = true;
            }
        }

        /// <summary>The rate option check boxes and the box that holds each one's rate (%).</summary>
        private IEnumerable<KeyValuePair<CheckBox, TextBox>> RateOptions()
        {
            yield return new KeyValuePair<CheckBox, TextBox>(OptionCheckBox2, ValueBox);
            yield return new KeyValuePair<CheckBox, TextBox>(FirstCheckBox, Ratio4Box);
            yield return new KeyValuePair<CheckBox, TextBox>(OptionCheckBox3, Ratio5Box);
            yield return new KeyValuePair<CheckBox, TextBox>(OptionCheckBox6, Ratio2Box);
            yield return new KeyValuePair<CheckBox, TextBox>(FifthCheckBox, Ratio1Box);
            yield return new KeyValuePair<CheckBox, TextBox>(FourthCheckBox, Ratio3Box);
        }

        /// <summary>
        /// The key of a rate option: its group's check (unit price for the first group, quantity
        /// for the second) and the option's text.
        /// </summary>
        private string RateOptionKey(CheckBox checkBox)
        {
            string check = checkBox.Parent == GroupB ? StringTable.StringLookup.GetString(12542) : StringTable.StringLookup.GetString(12872);
            return check + checkBox.Text;
        }

        private TextBox RateBoxOf(string key)
        {
            return RateOptions().Where(o => RateOptionKey(o.Key) == key).Select(o => o.Value).FirstOrDefault();
        }

        /// <summary>Each rate option's key and whether it is checked.</summary>
        private Dictionary<string, bool> GetAllCheckBoxStates()
        {
            return RateOptions().ToDictionary(o => RateOptionKey(o.Key), o => o.Key.Checked);
        }

        /// <summary>An option's formula with its rate, e.g. "单价=单价×扣率(5%);".</summary>
        private string BuildFormulaText(string key)
        {
            TextBox box = RateBoxOf(key);
            return key + "(" + (box == null ? "0" : box.Text) + "%);";
        }

        /// <summary>Whether a deviation (a fraction) goes beyond the option's rate (%).</summary>
        private bool IsOutOfTolerance(string key, decimal deviation)
        {
            TextBox box = RateBoxOf(key);
            decimal rate = box == null ? 0 : box.Text.StringToDecimal();
            return Math.Abs(deviation) > rate / 100M;
        }

        /// <summary>A rate box is used only while its option is checked.</summary>
        private void OnCheckBoxChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = (CheckBox)sender;
            TextBox box = RateOptions().Where(o => o.Key == checkBox).Select(o => o.Value).FirstOrDefault();
            if (box != null)
            {
                box.Enabled = checkBox.Checked;
            }
        }

        /// <summary>The quantity the project has beyond the bid file's.</summary>
        private decimal GetQuantityDifference(CostRecord operZhys, CostRecord operQdsl)
        {
            return operZhys.Yssl - operQdsl.Yssl;
        }
    }
}
