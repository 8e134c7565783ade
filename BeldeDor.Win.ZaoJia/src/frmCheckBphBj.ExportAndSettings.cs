/*
 * Handles the comparison form's Excel export, switching between compared projects, and saving and
 * restoring its input settings. ExportToExcel writes DetailGrid to a file named after the current
 * project's first section. ShowProjectDetails validates every text box, and when the selection
 * names another project it makes that project current, swaps the value panels and rebuilds the
 * report. SaveSettings and LoadSettings share one INI file and section, and use the same fixed key
 * strings, so a key written by one must match the key read back by the other.
 */
namespace BeldeDor.Win.ZaoJia
{
    using C1.Win.C1FlexGrid;
    using C1.Win.C1FlexGrid.Util;
    using C1.Win.C1Input;
    using C1.Win.C1Ribbon;
    using BeldeDor.WPF.ZaoJia.Common.DllAPI;
    using BeldeDor.Win.ZaoJia.Common.Extensions;
    using BeldeDor.Win.ZaoJiaDb.Common.Helpers;
    using BeldeDor.Win.ZaoJiaDb.Models;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Windows.Forms;

    public partial class frmCheckBphBj : C1RibbonForm
    {
        /// <summary>
        /// Walks the control tree depth-first and runs the action on each TextBox it meets,
        /// including boxes nested inside panels or group boxes. Any control with children is
        /// searched in turn, so a box's action runs before the actions on its children.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ApplyToTextBoxes(Control control, Action<TextBox> action)
        {
            foreach (Control control2 in control.Controls)
            {
                TextBox box = control2 as TextBox;
                if (box != null)
                {
                    action(box);
                }
                if (control2.HasChildren)
                {
                    this.ApplyToTextBoxes(control2, action);
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ExportToExcel(object sender, EventArgs e)
        {
            try
            {
                // The file name is the first section's Mc with lookup string 14014 appended,
                // passed through GetInvalidPath. If gGcList is empty, the index throws inside the
                // try and ends in the error message below.
                new ExcelHelper().Save(this.DetailGrid, (this.CurrentProject.gGcList[0].Mc + StringTable.StringLookup.GetString(14014)).GetInvalidPath(), "对比报表");
            }
            catch (Exception exception)
            {
                // The user sees only fixed text; the exception detail goes only to the log on the
                // next line.
                MessageBox.Show("对比报表导出出错:", "数据导出", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                GlobalZaoJia.WriteLog("CheckBphBj->对比报表导出出错:" + exception.Message);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowProjectDetails(string cb)
        {
            // Validation runs on every call, even when the selection has not changed.
            this.ApplyToTextBoxes(this, this.ValidateAmountBox);
            // cb is compared with a label built in the same format as the combo entries. For
            // example, xmlx "A" and section Mc "B" give "项目名称:A->标段:B". If it equals the current
            // project's label, nothing else happens.
            if (("项目名称:" + this.CurrentProject.xmlx + "->标段:" + this.CurrentProject.gGcList[0].Mc) != cb)
            {
                // The first project whose label matches wins. If none matches, CurrentProject
                // stays as it was, but the panels are still switched and the report refreshed.
                foreach (XmProject_Data _data in this.CompareData.ListXmpro)
                {
                    if (("项目名称:" + _data.xmlx + "->标段:" + _data.gGcList[0].Mc) == cb)
                    {
                        this.CurrentProject = _data;
                        break;
                    }
                }
                // The panel choice reads ProjectComboBox.Text rather than cb, so it follows
                // whatever the combo shows when this runs.
                if (this.ProjectComboBox.Text.Contains("后合同"))
                {
                    this.SingleValuePanel.Visible = true;
                    this.MultiValuePanel.Visible = false;
                    this.SingleModeLabel.Visible = false;
                    this.MultiModeLabel.Visible = true;
                }
                else
                {
                    this.SingleValuePanel.Visible = false;
                    this.MultiValuePanel.Visible = true;
                    this.SingleModeLabel.Visible = true;
                    this.MultiModeLabel.Visible = false;
                }
                // The report is rebuilt only when the selection pointed at a different project.
                this.RefreshReport();
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SaveSettings()
        {
            // All values are stored as text under section "InputSaveAsWhat", in a ConfigCache
            // folder one level above the application's base directory. Booleans are written
            // through ToString as "True" or "False" and read back with StringToBool. Each key here
            // must have a matching case in LoadSettings, or the saved value is never restored.
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "CbTypeChecked", this.FirstOptionRadio.Checked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "Rb_stbChecked", this.MultiModeRadio.Checked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "tb_variance.Text", this.ExtraValueBox.Text.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "tb_addwell.Text", this.LowerLimitBox.Text.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "tb_nomoney.Text", this.TargetBox.Text.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "tb_done.Text", this.RateBox.Text.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "tb_jg.Text", this.ValueBox.Text.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "tb_zjfwf.Text", this.Ratio5Box.Text.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "tb_gf.Text", this.Ratio4Box.Text.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "tb_cl.Text", this.Ratio3Box.Text.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "tb_zhtj.Text", this.Ratio1Box.Text.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "tb_zf.Text", this.Ratio2Box.Text.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "cb_jt.Checked", this.FifthCheckBox.Checked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "cb_other2.Checked", this.OptionCheckBox6.Checked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "cb_yhzb.Checked", this.FirstCheckBox.Checked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "cb_other1.Checked", this.OptionCheckBox2.Checked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "cb_zjfwf.Checked", this.OptionCheckBox3.Checked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            DllAPIHelp.WritePrivateProfileString("InputSaveAsWhat", "cb_rg.Checked", this.FourthCheckBox.Checked.ToString(), AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadSettings()
        {
            // The 255-character buffer caps what can be read back; the Win32 call truncates longer
            // values to fit.
            string str = string.Empty;
            StringBuilder builder = new StringBuilder(0xff);
            DllAPIHelp.GetPrivateProfileString("InputSaveAsWhat", "CbTypeChecked", "", builder, 0xff, AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            str = builder.ToString();
            // An empty result means the key is missing or was saved empty. Either way the control
            // keeps its current state, so a cleared box is not restored as empty.
            if (!string.IsNullOrEmpty(str))
            {
                this.FirstOptionRadio.Checked = str.StringToBool();
            }
            DllAPIHelp.GetPrivateProfileString("InputSaveAsWhat", "Rb_stbChecked", "", builder, 0xff, AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
            str = builder.ToString();
            if (!string.IsNullOrEmpty(str))
            {
                this.MultiModeRadio.Checked = str.StringToBool();
            }
            // Only keys in this list are loaded. A key added to SaveSettings must also be added
            // here and to the switch below.
            List<string> list = new List<string> { 
                "tb_variance.Text", "tb_addwell.Text", "tb_nomoney.Text", "tb_done.Text", "tb_jg.Text", "tb_zjfwf.Text", "tb_gf.Text", "tb_cl.Text", "tb_zhtj.Text", "tb_zf.Text", "cb_jt.Checked", "cb_other2.Checked", "cb_yhzb.Checked", "cb_other1.Checked", "cb_zjfwf.Checked", "cb_rg.Checked"
             };
            foreach (string str2 in list)
            {
                // A fresh buffer per key keeps each read independent of the previous value.
                builder = new StringBuilder(0xff);
                DllAPIHelp.GetPrivateProfileString("InputSaveAsWhat", str2, "", builder, 0xff, AppDomain.CurrentDomain.BaseDirectory + @"..\ConfigCache\CheckBphBj.ini");
                str = builder.ToString();
                if (!string.IsNullOrEmpty(str))
                {
                    // Each key is mapped to the same control that SaveSettings read it from. A
                    // listed key with no case here is silently ignored.
                    switch (str2)
                    {
                        case "tb_variance.Text":
                            this.ExtraValueBox.Text = str;
                            break;
                        case "tb_addwell.Text":
                            this.LowerLimitBox.Text = str;
                            break;
                        case "tb_nomoney.Text":
                            this.TargetBox.Text = str;
                            break;
                        case "tb_done.Text":
                            this.RateBox.Text = str;
                            break;
                        case "tb_jg.Text":
                            this.ValueBox.Text = str;
                            break;
                        case "tb_zjfwf.Text":
                            this.Ratio5Box.Text = str;
                            break;
                        case "tb_gf.Text":
                            this.Ratio4Box.Text = str;
                            break;
                        case "tb_cl.Text":
                            this.Ratio3Box.Text = str;
                            break;
                        case "tb_zhtj.Text":
                            this.Ratio1Box.Text = str;
                            break;
                        case "tb_zf.Text":
                            this.Ratio2Box.Text = str;
                            break;
                        case "cb_jt.Checked":
                            this.FifthCheckBox.Checked = str.StringToBool();
                            break;
                        case "cb_other2.Checked":
                            this.OptionCheckBox6.Checked = str.StringToBool();
                            break;
                        case "cb_yhzb.Checked":
                            this.FirstCheckBox.Checked = str.StringToBool();
                            break;
                        case "cb_other1.Checked":
                            this.OptionCheckBox2.Checked = str.StringToBool();
                            break;
                        case "cb_zjfwf.Checked":
                            this.OptionCheckBox3.Checked = str.StringToBool();
                            break;
                        case "cb_rg.Checked":
                            this.FourthCheckBox.Checked = str.StringToBool();
                            break;
                    }
                }
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowWarningLabel(object sender, EventArgs e)
        {
            // Only sets the label's colour to red; nothing in this code sets it back.
            this.UpperLabel.ForeColor = Color.Red;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            // Components is disposed only on an explicit Dispose, not from a finalizer, and before
            // the base form releases its own resources.
            if (disposing && this.Components != null)
            {
                this.Components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
