/*
 * Forwards check-box clicks and combo-box drop-down events to the ucFuZhuViewModel in DataContext,
 * passing the sender along. The other handlers place the caret of an editable combo box at the
 * mouse: the text is swapped for a copy with longer line-break markers, the character under the
 * mouse is found, the index is shifted back one per earlier line, then the original text returns
 * and the caret is set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Windows.Input;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucQingdanTZView.xaml 的交互逻辑
    /// </summary>
    public partial class ucQingdanTZView : UserControl
    {
        /// <summary>
        /// 清单调整
        /// </summary>
        public ucQingdanTZView()
        {
            this.InitializeComponent();
        }

        private void chbox_XmtzIsShow_Click(object sender, RoutedEventArgs e)
        {
            // The as cast yields null for any other context type, so the click is ignored rather
            // than throwing.
            ucFuZhuViewModel ucFuzhu = this.DataContext as ucFuZhuViewModel;
            if (ucFuzhu != null)
            {
                ucFuzhu.XmtzIsShow_Click(sender);
            }
        }

        private void chbox_XmtzIsHuan_Click(object sender, RoutedEventArgs e)
        {
            ucFuZhuViewModel ucFuzhu = this.DataContext as ucFuZhuViewModel;
            if (ucFuzhu != null)
            {
                ucFuzhu.XmtzIsHuan_Click(sender);
            }
        }
        private void combTzMs_DropDownOpened(object sender, EventArgs e)
        {
            ucFuZhuViewModel ucFuzhu = this.DataContext as ucFuZhuViewModel;
            if (ucFuzhu != null)
            {
                ucFuzhu.combTzMs_DropDownOpened(sender);
            }
        }

        private void combTzMs_DropDownClosed(object sender, EventArgs e)
        {
            ucFuZhuViewModel ucFuzhu = this.DataContext as ucFuZhuViewModel;
            if (ucFuzhu != null)
            {
                ucFuzhu.combTzMs_DropDownClosed(sender);
            }
        }
        //工作内容
        private void chbox_GznrIsShow_Click(object sender, RoutedEventArgs e)
        {
            ucFuZhuViewModel ucFuzhu = this.DataContext as ucFuZhuViewModel;
            if (ucFuzhu != null)
            {
                ucFuzhu.GznrIsShow_Click(sender);
            }
        }
        //工作内容
        private void chbox_GznrIsHuan_Click(object sender, RoutedEventArgs e)
        {
            ucFuZhuViewModel ucFuzhu = this.DataContext as ucFuZhuViewModel;
            if (ucFuzhu != null)
            {
                ucFuzhu.GznrIsHuan_Click(sender);
            }
        }

        #region 工作内容自动换行
        /// <summary>
        /// 得到焦点
        /// </summary>
        private void txbox_GotFocus(object sender, RoutedEventArgs e)
        {
            ComboBox combobox = sender as ComboBox;
            // EditableTextBox is the named text part of an editable ComboBox template; without it
            // nothing happens.
            var textbox = combobox.Template.FindName("EditableTextBox", combobox) as TextBox;
            if (textbox != null)
            {
                // Equal texts mean the entire content is selected, which also holds when the box
                // is empty; only then is the caret moved to the mouse position.
                if (textbox.Text == textbox.SelectedText)
                {
                    this.txbox_SelectionChanged(textbox, e);
                }
            }
        }

        /// <summary>
        /// 选择文本
        /// </summary>
        private void txbox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            var textbox = sender as TextBox;
            if (textbox == null) return;

            var strlengths = 0;//长度
            var huanhang = 0;//换行数量

            // The original text is saved first because Text is overwritten with the marked-up
            // version while measuring and must be put back before the caret is placed.
            string strresults = textbox.Text;//中途赋值变量

           
            string[] strrows = textbox.Text.ToString().Split(new string[] { "\r\n" }, StringSplitOptions.None);
            textbox.Text = string.Join(" \n  ", strrows)+ " \n ";
           

            //获取坐标
            var pt = Mouse.GetPosition(e.Source as IInputElement);
            // With snapping on, a point past the text still maps to the nearest character, giving
            // an index into the marked-up text.
            var i = textbox.GetCharacterIndexFromPoint(pt, true);

            
           
            //手动调整
            string[] strrows2 = textbox.Text.ToString().Split(new string[] { " \n  " }, StringSplitOptions.None);

            for (int j2 = 0; j2 < strrows2.Length ; j2++)
            {
                if (i < strrows2[0].Length)
                {
                    huanhang = 0;
                    break;
                }
                // Each row adds its original length plus 3, and a row is counted once i reaches
                // that running total; for rows "ab" and "cd" with i = 6 the totals are 5 then 10,
                // so huanhang = 1 and the caret goes to 5.
                strlengths += (strrows[j2].Length + 3);
                if (i >= strlengths)
                {
                    huanhang++;
                }
                else
                {
                    break;
                }
            }


            var c= i - huanhang;
            
            // Text is restored before Select because assigning Text resets the caret, so a
            // selection made earlier would be lost.
            textbox.Text = strresults;//还原为原数据

            textbox.Select(c, 0);  
          
        }
        #endregion
    }
}
