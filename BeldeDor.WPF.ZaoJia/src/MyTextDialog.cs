/*
 * Edits one free-text note held in the Zsm list of the active project's first gGcList entry; each
 * note is found by its Lb category, and its text is stored in Nr. With the default constructor
 * flag, the category is StrCzLx and can be switched through Cmb_CzZt; with false, the category is
 * fixed and the combo is hidden. Each lookup uses only the first Zsm entry whose Lb matches and
 * adds an empty entry when none exists. OK writes richTB back and sets g_IsChange; Cancel closes
 * without writing, but entries created while opening or switching stay in the list.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon;

namespace BeldeDor.WPF.ZaoJia
{
    /// <summary>
    /// MyTextDialog.xaml 的交互逻辑
    /// </summary>
    public partial class MyTextDialog : RibbonWindow
    {
        public string StrCzLx;
        //判断是否有修改!
        public bool IsEditMode;

        /// <summary>
        /// Taken from GlobalZaoJia.gActiveXm at construction; every read and write goes through
        /// gGcList[0], so the project needs at least one entry there.
        /// </summary>
        BeldeDor.WPF.ZaoJia.Models.XmProject_Data xmModel;

        private bool _isFromGCZX = true;

        public MyTextDialog(bool _bolzsm = true)
        {
            InitializeComponent();
            _isFromGCZX = _bolzsm;
            xmModel = GlobalZaoJia.gActiveXm;
            IsEditMode = false;
            if (_isFromGCZX)
            {
                // StrCzLx decides which note is loaded and edited, and it is also the value the
                // combo is set to below.
                StrCzLx = xmModel.gGcList[0].GetValue(ControlName.SGMS, "建筑工程");
                var zsmItems = xmModel.gGcList[0].Zsm.Where(a =>  a.Lb == StrCzLx).ToList();
                // Adding an empty entry here guarantees that zsmItems[0] exists a few lines down.
                if (!zsmItems.Any())
                {
                    ZaoJia_GC_Zsm zqzm = new ZaoJia_GC_Zsm();
                    zqzm.Lb = StrCzLx;
                    zqzm.Nr = "";
                    xmModel.gGcList[0].Zsm.Add(zqzm);
                    zsmItems = xmModel.gGcList[0].Zsm.Where(a => a.Lb == StrCzLx).ToList();
                }
                richTB.Text = zsmItems[0].Nr.ToString();
                // Puts the caret at the end of the loaded text with nothing selected.
                richTB.Select(richTB.Text.Length, 0);

                ApplicationName = StrCzLx + "完整的施工方案";

                Cmb_CzZt.Items.Add("一般土建");
                Cmb_CzZt.Items.Add("装饰");
                Cmb_CzZt.Items.Add("市政");
                Cmb_CzZt.Items.Add("绿化");

                Cmb_CzZt.SelectedItem = StrCzLx;
            }
            else
            {
                ApplicationName = "费用计算依据";
                Cmb_CzZt.Visibility = Visibility.Collapsed;
                txtzsmts.Visibility = Visibility.Collapsed;
                var zsmItems = xmModel.gGcList[0].Zsm.Where(h =>  h.Lb == "费用计算依据").ToList();
                if (!zsmItems.Any())
                {
                    ZaoJia_GC_Zsm zqzm = new ZaoJia_GC_Zsm();
                    zqzm.Lb = "费用计算依据";
                    zqzm.Nr = "";
                    xmModel.gGcList[0].Zsm.Add(zqzm);
                    zsmItems = xmModel.gGcList[0].Zsm.Where(h => h.Lb == "费用计算依据").ToList();

                }
                richTB.Text = zsmItems[0].Nr.ToString();
                richTB.Select(richTB.Text.Length, 0);
            }

        }

        private void Btn_Ok_Click(object sender, RoutedEventArgs e)
        {
            if (_isFromGCZX)
            {
                // The entry is looked up again here; if it is missing, a new entry holding the
                // edited text is added.
                var czText = xmModel.gGcList[0].Zsm.Where(a =>  a.Lb == StrCzLx).ToList();

                if (!czText.Any())
                {
                    ZaoJia_GC_Zsm zqzm = new ZaoJia_GC_Zsm();
                    zqzm.Lb = StrCzLx;
                    zqzm.Nr = richTB.Text;
                    xmModel.gGcList[0].Zsm.Add(zqzm);
                }
                else
                {
                    czText[0].Nr = richTB.Text;
                }
            }
            else
            {
                var czText = xmModel.gGcList[0].Zsm.Where(h =>  h.Lb == "费用计算依据").ToList();
                if (!czText.Any())
                {
                    ZaoJia_GC_Zsm zqzm = new ZaoJia_GC_Zsm();
                    zqzm.Lb = "费用计算依据";
                    zqzm.Nr = richTB.Text;
                    xmModel.gGcList[0].Zsm.Add(zqzm);
                }
                else
                {
                    czText[0].Nr = richTB.Text;
                }
            }
            // Set on every save, even when the text is unchanged.
            xmModel.g_IsChange = true;

            MessageBox.Show("已保存！", "示例软件", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            this.Close();
        }

        private void Cmb_CzZt_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            // StrCzLx still names the category being left, so the box is compared with that note;
            // answering No discards the edits, and an identical text skips the prompt.
            var czOld = xmModel.gGcList[0].Zsm.Where(a => a.Lb == StrCzLx).ToList();
            if (czOld.Any())
            {
                if (richTB.Text != czOld[0].Nr)
                {
                    if (MessageBox.Show("想保存刚刚编辑的'" + StrCzLx + "的施工方案'吗？", "示例软件", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        czOld[0].Nr = richTB.Text;
                        xmModel.g_IsChange = true;
                    }
                }
            }
            // The switch happens only after the prompt; the new category's note is then loaded, or
            // created empty if it does not exist.
            StrCzLx = this.Cmb_CzZt.SelectedItem.ToString();
            var czText = xmModel.gGcList[0].Zsm.Where(a =>  a.Lb == StrCzLx).ToList();
            if (czText.Any())
            {
                richTB.Text = czText[0].Nr.ToString();
                richTB.Select(richTB.Text.Length, 0);
            }
            else
            {
                ZaoJia_GC_Zsm zqzm = new ZaoJia_GC_Zsm();
                zqzm.Lb = StrCzLx;
                zqzm.Nr = "";
                xmModel.gGcList[0].Zsm.Add(zqzm);
                richTB.Text = zqzm.Nr;
            }
            ApplicationName = StrCzLx + "完整的施工方案";
        }

        private void Btn_Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();

        }

    }
}
