/*
 * Code-behind for a WPF user control that edits rows of the C1FlexGrid dg_zhys, bound to a view
 * model built from this control. Typed text is gathered in two buffers: sb from PreviewTextInput
 * and sb1 from TextInput. When a combo box or text box editor loads, the buffers set Zhmc or Bh of
 * the selected CostItem3, and then they are cleared; they are also cleared when a cell edit ends.
 * A double-click on either drop-down column sets recordDropDown, so the next editor that loads
 * puts its caret under the mouse through FixMouseCursor.
 */
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class ucFenBuFxView : UserControl, IDisposable
    {
        /// <summary>
        /// Both fields stay null when the parameterless constructor is used, so any handler that
        /// reaches vm or gongchengView needs the other constructor.
        /// </summary>
        public ucGongChengView gongchengView;
        public ucFenBuFxViewModel vm;
        /// <summary>
        /// 保存汉字多字母例子
        /// </summary>
        StringBuilder sb = new StringBuilder(100);
        /// <summary>
        /// 保存字母连续录入例子
        /// </summary>
        StringBuilder sb1 = new StringBuilder(100);
        /// <summary>
        /// 暂时保存textbox 因为部分事件内无法获取sender
        /// </summary>
        TextBox tb = null;
        /// <summary>
        /// 标记回车按键
        /// </summary>
        bool recordKEY = false;
        /// <summary>
        /// 标记组价类别或者组价索引下拉编辑框状态
        /// </summary>
        bool recordDropDown = false;


        public ucFenBuFxView(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            this.gongchengView = _gongchengView;
            // The view model receives this control before it becomes the DataContext, so bindings
            // see an already built view model.
            this.vm = new ucFenBuFxViewModel(this);
            this.DataContext = this.vm;
        }
        public ucFenBuFxView()
        {
            InitializeComponent();
        }
        private void ChkDezd_Click(object sender, RoutedEventArgs e)
        {
        }

        private void chkzd_Click(object sender, RoutedEventArgs e)
        {
            var a = (sender as CheckBox).IsChecked.Value;
            vm.chkzd_Click(sender, e);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Undo and Redo go through the parent project view's view model, one step each.
            this.gongchengView.vm.Dwgc_property.ur.Undo(1);
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            this.gongchengView.vm.Dwgc_property.ur.Redo(1);
        }
        private void Button_Click_1(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            return;
        }

        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {
            var k = e.Key;
            if (k == Key.Return)
            {
                this.recordKEY = true;
            }
        }

        /// <summary>
        /// This works with TextBox_KeyUp. If Enter was released since the last focus loss, the box
        /// that is losing focus takes focus back, so Enter does not move focus away. The flag is
        /// reset on every focus loss either way.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (this.recordKEY == true)
            {
                var ctr = sender as TextBox;
                if (ctr != null)
                {
                    ctr.Focus();
                }
            }
            this.recordKEY = false;
        }

        public void Dispose()
        {
            // The view model is disposed and detached from the control before the grid is
            // disposed.
            this.vm.Dispose();
            this.DataContext = null;
            this.dg_zhys.Dispose();
        }

        /// <summary>
        /// 编辑下拉选项框时，右边滚动条位置会下移，所以每打开重新定位
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ComboBox_Loaded(object sender, RoutedEventArgs e)
        {
            var ctr = sender as ComboBox;
            if (ctr != null)
                ctr.Focus();
            // This runs only when TextInput has recorded something and PreviewTextInput has
            // recorded more. Zhmc of the selected CostItem3 is then set from sb through the Right
            // extension with sb1.Length + 1. The caret of the box stored in tb moves to the end of
            // the new value.
            if (sb1.Length > 0)
            {
                if (sb.Length > sb1.Length)
                {
                    (this.dg_zhys.SelectedItem as CostItem3).Zhmc = sb.ToString().Right(sb1.Length + 1);
                    if (tb != null)
                    {
                        tb.SelectionStart = (this.dg_zhys.SelectedItem as CostItem3).Zhmc.Length;
                        // tb is released, so a later load moves no caret until a box is stored
                        // again.
                        tb = null;
                    }
                }
            }
            // The buffers are cleared whether or not they were used, so each editor load starts
            // from empty input.
            sb.Clear();
            sb1.Clear();
        }

        private void TextBox_Loaded(object sender, RoutedEventArgs e)
        {
            var ctr = sender as TextBox;
            if (this.recordDropDown)
            {
                FixMouseCursor(ctr, e);
                recordDropDown = false;
            }
            // The box is kept for ComboBox_Loaded, which moves its caret after rewriting Zhmc.
            tb = ctr;
        }

        private void ComboBox_Loaded_1(object sender, RoutedEventArgs e)
        {
            // This uses the same buffer logic as ComboBox_Loaded but writes Bh, and the sender
            // itself is the box whose caret moves. The drop-down caret fix runs only after the
            // buffers are cleared.
            var ctr = sender as TextBox;
            if (sb1.Length > 0)
            {
                if (sb.Length > sb1.Length)
                {
                    (this.dg_zhys.SelectedItem as CostItem3).Bh = sb.ToString().Right(sb1.Length + 1);
                    if (ctr != null)
                    {
                        ctr.SelectionStart = (this.dg_zhys.SelectedItem as CostItem3).Bh.Length;
                    }
                }
            }
            sb.Clear();
            sb1.Clear();
            if (this.recordDropDown)
            {
                FixMouseCursor(ctr, e);
                recordDropDown = false;
            }
        }

        private void ComboBox_GotFocus(object sender, RoutedEventArgs e)
        {
            var ctr = sender as ComboBox;
            // The editable part of the ComboBox is found by its template part name. FixMouseCursor
            // returns at once if no such TextBox exists.
            TextBox editableTextBox = ctr.Template.FindName("PART_EditableTextBox", ctr) as TextBox;
            FixMouseCursor(editableTextBox, e);
            tb = editableTextBox;
        }

        /// <summary>
        /// 修正 下拉框点击光标跳转现象
        /// </summary>
        /// <param name="txtBox"></param>
        /// <param name="e"></param>
        private void FixMouseCursor(TextBox txtBox, RoutedEventArgs e)
        {
            if (txtBox == null) return;
            int index = 0;
            int index1 = 0;
            // The caret index is measured on a temporary text in which each "." becomes "+" and
            // "+1" is appended. Then the original text is restored and the caret is placed at
            // offset minus index1. For example, "1.2" is measured as "1+2+1". That text has no
            // ".", so jzmcs2 holds one element of length 5, and any offset below 5 leaves index1
            // at 0.
            string a = txtBox.Text;
            string[] jzmcs1 = ((txtBox.Text).ToString()).Split(new string[] { "." }, StringSplitOptions.None);
            txtBox.Text = string.Join("+", jzmcs1) + "+1";
            // The point is taken relative to the event source. With snapToText true,
            // GetCharacterIndexFromPoint returns the nearest character even when the point is off
            // the text.
            Point p = Mouse.GetPosition(e.Source as IInputElement);
            int offset = txtBox.GetCharacterIndexFromPoint(p, true);
            string[] jzmcs2 = ((txtBox.Text).ToString()).Split(new string[] { "." }, StringSplitOptions.None);
            for (int i = 0; i < jzmcs2.Length; i++)
            {
                if (offset < jzmcs2[0].Length)
                {
                    index1 = 0;
                    break;
                }
                // Each step advances index by one original segment's length plus 3, and index1
                // counts the steps that offset has reached.
                index += jzmcs1[i].Length + 3;
                if (offset >= index)
                {
                    index1 += 1;
                }
                else
                {
                    break;
                }
            }
            int cursorPosition = offset - index1;
            txtBox.Text = a;//重点！不改有可能会数据出错
            txtBox.Select(cursorPosition, 0);
        }

        /// <summary>
        /// Empty text is skipped here and in the preview handler. The editor Loaded handlers
        /// compare the lengths of sb and sb1.
        /// </summary>
        private void Dg_zhys_OnTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text != "")
            {
                sb1.Append(e.Text);
            }
        }
        private void Dg_zhys_OnPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (e.Text != "")
            {
                sb.Append(e.Text);
            }
        }

        private void dg_zhys_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var ctr = sender as C1FlexGrid;
            // The flag is raised only for DropDownColumn1 or DropDownColumn2. TextBox_Loaded or
            // ComboBox_Loaded_1 consumes it and clears it.
            if (ctr != null && (ctr.Columns["DropDownColumn1"].Index == ctr.Selection.Column || ctr.Columns["DropDownColumn2"].Index == ctr.Selection.Column))
            {
                this.recordDropDown = true;
            }
        }

        private void dg_zhys_CellEditEnded(object sender, CellEditEventArgs e)
        {
            // Leftover input is dropped, so it cannot reach the next cell's editor.
            if (sb1.Length > 0 || sb.Length > 0)
            {
                sb.Clear();
                sb1.Clear();
            }
        }


        private void dg_zhys_KeyUp(object sender, KeyEventArgs e)
        {
            var ctr = sender as C1FlexGrid;
            // A negative column means no cell is selected, so there is no column name to look up.
            if (ctr.Selection.Column < 0)
            {
                return;
            }
            var name = ctr.Columns[ctr.Selection.Column].ColumnName;
            switch (name)
            {
                case "Zhmc":
                case "Xmmc":
                case "Gljdw":
                case "Zhxh":
                case "Gldw":
                case "Fsbz":
                case "Fsgs":
                case "Hsgs":
                case "Glgs":
                case "Jfdj":
                    // Only a period key, or Shift with D9 or D0, goes on. The next test catches
                    // the same keys after an IME has processed them, read through ImeProcessedKey.
                    // Any other key returns.
                    if (e.Key == Key.OemPeriod || ((e.KeyboardDevice.IsKeyDown(Key.LeftShift) || e.KeyboardDevice.IsKeyDown(Key.RightShift)) && (e.Key == Key.D9 || e.Key == Key.D0)))
                    {
                        ;
                    }
                    else if (e.Key == Key.ImeProcessed && (e.ImeProcessedKey == Key.OemPeriod || ((e.KeyboardDevice.IsKeyDown(Key.LeftShift) || e.KeyboardDevice.IsKeyDown(Key.RightShift)) && (e.ImeProcessedKey == Key.D9 || e.ImeProcessedKey == Key.D0))))
                    {
                        ;
                    }
                    else
                    {
                        return;
                    }
                    // Only an active editor that is a Border wrapping a TextBox is rewritten.
                    if (ctr.ActiveEditor is System.Windows.Controls.Border)
                    {
                        var border = ctr.ActiveEditor as System.Windows.Controls.Border;
                        if (border.Child is TextBox)
                        {
                            var tb = border.Child as TextBox;
                            var curIndex = tb.SelectionStart;
                            // Each replacement swaps one character for one character, so the
                            // length stays the same and the saved SelectionStart puts the caret
                            // back where it was. The local tb hides the field of the same name.
                            tb.Text = tb.Text.Replace("·", "*");
                            tb.Text = tb.Text.Replace("。", "*");
                            tb.Text = tb.Text.Replace("．", "*");
                            tb.SelectionStart = curIndex;
                        }
                    }
                    break;
            }
        }
    }
}
