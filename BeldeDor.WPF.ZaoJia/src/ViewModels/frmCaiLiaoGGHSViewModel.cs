/*
 * Works out a new quantity for a material whose specification is being replaced, using the before
 * and after names shown in the window. The constructor wires the view's events, and on load the
 * labels, the three calculation modes, the rounding digits and the unit list are filled. Both the
 * calculate and OK buttons run OkCalculate. It splits both label texts on '×', strips them down to
 * bare numbers and hands them to CalculateHanLiang for the selected mode. Only OK stores the
 * parsed result in HanLiang_New and closes the window; calculate just shows the formula and its
 * value.
 */
using BeldeDor.WPF.ZaoJia.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Common.CalExpression;
using BeldeDor.WPF.ZaoJia.Views;
using System.Windows;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public class frmCaiLiaoGGHSViewModel
    {
        frmCaiLiaoGGHSView frmClGgHs;
        string NewMc = "";
        string OldMc = "";
        string Dw = "";
        /// <summary>
        /// Result read after the window closes; it stays 0 unless OK produced a non-blank result.
        /// </summary>
        public decimal HanLiang_New = 0m;
        CostItem dataItem = null;

        public frmCaiLiaoGGHSViewModel(frmCaiLiaoGGHSView _frmCLGuiGeHS, string _newMc, string _oldMc, CostItem _dataItem)
        {
            frmClGgHs = _frmCLGuiGeHS;
            NewMc = _newMc;
            OldMc = _oldMc;
            dataItem = _dataItem;
            // Dw is taken from the item at construction and later seeds the unit combo; a null
            // dataItem throws here.
            this.Dw = dataItem.Dw;

            HanLiang_New = 0m;

            this.frmClGgHs.Loaded += new RoutedEventHandler(UI_Loaded);
            this.frmClGgHs.cmbHSPattern.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(UI_SelectionChanged);
            this.frmClGgHs.btnCalculate.Click += new RoutedEventHandler(UI_Click);
            this.frmClGgHs.btnOK.Click += new RoutedEventHandler(btnOK_Click);

        }

        void UI_Loaded(object sender, RoutedEventArgs e)
        {

            // The labels carry their prefixes, and OkCalculate splits these label texts, so each
            // prefix lands in the first segment and StripLeadingText cuts it off.
            frmClGgHs.lblReviseB.Content = "替换前：" + OldMc;
            frmClGgHs.lblReviseA.Content = "替换后：" + NewMc;

            List<string> rsltSource = new List<string>() { "查表(约定俗成)" ,
                "面宽×高(当自重)" , "自定义(当自重)"};

            frmClGgHs.cmbHSPattern.ItemsSource = rsltSource;
            // Index 1 selects the 面宽×高 mode, which raises UI_SelectionChanged and shows its grid;
            // index 4 below selects 5 rounding digits.
            frmClGgHs.cmbHSPattern.SelectedIndex = 1;

            List<string> rsltSource2 = new List<string>() {"0","2","3","4","5"};
            frmClGgHs.cmbReservedBits.ItemsSource = rsltSource2;
            frmClGgHs.cmbReservedBits.SelectedIndex = 4;

            List<string> dwSource = new List<string>() { "㎡" , "m" };
            frmClGgHs.cmbDw.ItemsSource = dwSource;
            // The item's unit is added when it is neither ㎡ nor m, and the combo text is set to it
            // either way; the 自定义 mode in CalculateHanLiang shows a message for any unit other
            // than those two.
            if (!dwSource.Contains(Dw))
                dwSource.Add(Dw);
            frmClGgHs.cmbDw.Text = Dw;

        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            string _resultHanLiang = OkCalculate();

            if (!string.IsNullOrWhiteSpace(_resultHanLiang))
            {
                // A non-blank result is the text of a decimal from CalculateHanLiang, so Parse
                // reads it back; a blank result keeps the window open with HanLiang_New unchanged.
                HanLiang_New = decimal.Parse(_resultHanLiang);

                this.frmClGgHs.Close();
            }
        }

        void UI_Click(object sender, RoutedEventArgs e)
        {
            // The return value is discarded: this click only refreshes the formula text shown for
            // the two computed modes.
            OkCalculate();
        }

        private void UI_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // Both grids are hidden first so that only the one matching the new mode is shown; 查表
            // shows neither.
            this.frmClGgHs.grdCGHS.Visibility = System.Windows.Visibility.Hidden;
            this.frmClGgHs.grdMZHS.Visibility = System.Windows.Visibility.Hidden;
            string _qryStr = this.frmClGgHs.cmbHSPattern.SelectedValue.ToString();
            switch (_qryStr)
            {
                case "查表(约定俗成)":
                    break;
                case "面宽×高(当自重)":
                    this.frmClGgHs.grdCGHS.Visibility = System.Windows.Visibility.Visible;
                    break;
                case "自定义(当自重)":
                    this.frmClGgHs.grdMZHS.Visibility = System.Windows.Visibility.Visible;
                    break;
                default:
                    break;
            }
        }

        private string OkCalculate()
        {
            string[] _aryMc = new string[100];
            string[] _aryMcRev = new string[100];
            // Example: labels 替换前：方管40×40 and 替换后：方管30×30mm split into [替换前：方管40, 40] and
            // [替换后：方管30, 30mm].
            _aryMc = frmClGgHs.lblReviseA.Content.ToString().Split('×');
            _aryMcRev = frmClGgHs.lblReviseB.Content.ToString().Split('×');
            // GetUpperBound(0) is the last index, one less than the segment count. Both names must
            // have the same count and at least two segments, or an empty string is returned and
            // nothing is computed.
            int _length = _aryMc.GetUpperBound(0);

            if (_length != _aryMcRev.GetUpperBound(0) || _aryMcRev.GetUpperBound(0) == 0)
                return "";
            for (int i = 0; i <= _length; i++)
            {
                // Lowercasing comes first so that an uppercase M@ also matches the m@ marker
                // removed next.
                _aryMc[i] = _aryMc[i].ToLower();
                _aryMc[i] = _aryMc[i].Replace("㎡@", "");
                _aryMc[i] = _aryMc[i].Replace("m@", "");
                _aryMc[i] = _aryMc[i].Replace("默认规格(", "");

                _aryMcRev[i] = _aryMcRev[i].ToLower();
                _aryMcRev[i] = _aryMcRev[i].Replace("㎡@", "");
                _aryMcRev[i] = _aryMcRev[i].Replace("m@", "");
                _aryMcRev[i] = _aryMcRev[i].Replace("默认规格(", "");
            }
            //去掉每个元素前面乘号前的数字、乘号
            StripLeadingText(_aryMc);
            // Only index 0 is changed: the text before its trailing run of digits and dots is
            // dropped, so 替换前：方管40 becomes 40.
            StripLeadingText(_aryMcRev);
            //去掉每个数组元素后面的非数字字符
            StripTrailingText(_aryMc, _length);
            // Only the last segment is cut at its first character that is neither a digit nor '.',
            // so 30mm becomes 30; any middle segments keep their text.
            StripTrailingText(_aryMcRev, _length);

            string _resultHanLiang = CalculateHanLiang(_aryMc, _aryMcRev, _length);

            return _resultHanLiang;
        }

        private static void StripTrailingText(string[] _aryMc, int _length)
        {
            // Scans left to right, testing each character alone with int.TryParse so that digits
            // pass. The first other character except '.' ends the kept text. An element with no
            // such character stays unchanged, and one that starts with a non-digit becomes empty.
            for (int j = 0; j < _aryMc[_length].Length; j++)
            {
                int i;
                string _tmpStr = _aryMc[_length][j].ToString();
                if (!string.IsNullOrEmpty(_tmpStr))
                {
                    if (!int.TryParse(_tmpStr, out i) && _aryMc[_length][j] != '.')
                    {
                        _aryMc[_length] = _aryMc[_length].Substring(0, j).Trim();
                        break;
                    }
                }
            }
        }

        private static void StripLeadingText(string[] _aryMc)
        {
            // Scans from the end backwards and keeps only what follows the last character that is
            // neither a digit nor '.'; an element with no such character is left as it is.
            for (int j = _aryMc[0].Length - 1; j >= 0; j--)
            {
                int i;
                string _tmpStr = _aryMc[0][j].ToString();
                if (!string.IsNullOrEmpty(_tmpStr))
                {
                    if (!int.TryParse(_tmpStr, out i) && _aryMc[0][j] != '.')
                    {
                        _aryMc[0] = _aryMc[0].Substring(j + 1, _aryMc[0].Length - j - 1).Trim();
                        break;
                    }
                }
            }
        }

        private string CalculateHanLiang(string[] _aryMc, string[] _aryMcRev, int _length)
        {
            string _originalFormula = "";
            string _hanliangDigingt = "";
            decimal _resultHanLiang = 0.0m;
            // The rounding digits are the text of cmbReservedBits, parsed with int.Parse in the
            // two computed modes.
            _hanliangDigingt = frmClGgHs.cmbReservedBits.Text;
            Calcengine calc = new Calcengine();
            string _querySelect = this.frmClGgHs.cmbHSPattern.SelectedValue.ToString();
            switch (_querySelect)
            {
                case "查表(约定俗成)":
                    // 查表 returns the item's existing Sl as it is, without rounding or a formula.
                    _resultHanLiang = this.dataItem.Sl;
                    break;
                //面宽×高
                case "面宽×高(当自重)":
                    // Builds "[替换前 dims product]/[替换后 dims product]*Sl" for Calcengine, the
                    // ratio that ComputeDimensionScale applies to the other material kinds. For
                    // example, 20×20 before, 10×20 after and Sl 3 give 400/200*3 = 6.
                    _originalFormula = "[" + _aryMcRev[0].Trim(); ;
                    for (int i = 1; i <= _length; i++)
                    {
                        _originalFormula += "]$×[" + _aryMcRev[i].Trim();
                    }

                    _originalFormula += "]/[" + _aryMc[0].Trim();
                    for (int i = 1; i <= _length; i++)
                    {
                        _originalFormula += "]$×[" + _aryMc[i].Trim();
                    }
                    _originalFormula += "]*" + this.dataItem.Sl;

                    decimal _result_New_GXH = calc.EvaluateComplex(_originalFormula);
                    _resultHanLiang = MathExtension.Round(_result_New_GXH, int.Parse(_hanliangDigingt));
                    // The formula and its rounded value are shown in txbCGHS so the user can check
                    // the step.
                    frmClGgHs.txbCGHS.Text = "业务逻辑计算式：" + _originalFormula + "   =  " + _resultHanLiang;
                    frmClGgHs.txbCGHS.Visibility = System.Windows.Visibility.Visible;
                    break;
                //自定义
                case "自定义(当自重)":
                    bool boolToDecimal;
                    // 自定义 accepts exactly two dimensions (last index 1); any other count shows a
                    // message and returns an empty result.
                    if (_length != 1)
                    {
                        MessageBox.Show("自定义项本版暂不支持带有自定义项规格的材料，请参照下列公式自行核算修正，若有问题，请反馈微软作坊。", "系统提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        return "";
                    }
                    // These TryParse calls only check the 规范 and 比值 boxes; their out value is
                    // overwritten later by the evaluated result.
                    boolToDecimal = decimal.TryParse(frmClGgHs.txbGf.Text.Trim(), out _resultHanLiang);
                    if (!boolToDecimal)
                    {
                        MessageBox.Show("请按实际情况正确输入规范！", "系统提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        return "";
                    }
                    boolToDecimal = decimal.TryParse(frmClGgHs.txbSh.Text.Trim(), out _resultHanLiang);
                    if (!boolToDecimal)
                    {
                        MessageBox.Show("请按实际情况正确输入比值！", "系统提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        return "";
                    }
                    // Each dimension is divided by 1000, and the 规范 value divided by 1000 is added
                    // to it. Example: dimensions 30 and 30, 规范 2, 比值 50 and area 10 build
                    // 10@([0.032]$×[0.032])×0.5* before the unit step.
                    decimal _aryMc_1_4 = decimal.Parse(_aryMc[0].Trim()) / 1000m + decimal.Parse(frmClGgHs.txbGf.Text.Trim()) / 1000m;
                    _originalFormula = frmClGgHs.txbArea.Text.Trim() + "@([" + _aryMc_1_4;
                    for (int i = 1; i <= _length; i++)
                    {
                        decimal _aryMc_tmp = decimal.Parse(_aryMc[i].Trim()) / 1000m + decimal.Parse(frmClGgHs.txbGf.Text.Trim()) / 1000m;
                        _originalFormula += "]$×["+_aryMc_tmp;
                    }
                    _originalFormula += "])×" + decimal.Parse(frmClGgHs.txbSh.Text.Trim()) / 100m + "*";

                    switch (frmClGgHs.cmbDw.Text.Trim())
                    {
                        // The "m" unit appends "/1000" to the formula. Any unit other than m or ㎡
                        // shows a message and gives no result.
                        case "m":
                            _originalFormula += "/1000";
                            break;
                        case "㎡":
                            break;
                        default:
                            MessageBox.Show("请按实际情况正确输入单位！", "系统提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                            return "";
                    }
                    decimal _result_New_Su = calc.EvaluateComplex(_originalFormula);
                    // Rounded to the chosen digits and shown in txbMZHS together with its formula.
                    _resultHanLiang = MathExtension.Round(_result_New_Su, int.Parse(_hanliangDigingt));
                    frmClGgHs.txbMZHS.Text = "业务逻辑计算式：" + _originalFormula + "   =  " + _resultHanLiang;
                    frmClGgHs.txbMZHS.Visibility = System.Windows.Visibility.Visible;
                    break;
                default:
                    break;
            }
            // Every mode that gets here returns decimal text; the default case gives 0.
            return _resultHanLiang.ToString();
        }
    }
}
