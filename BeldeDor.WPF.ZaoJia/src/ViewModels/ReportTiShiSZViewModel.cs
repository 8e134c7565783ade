using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// Options for the report hints screen, read from GlobalZaoJia.gSet.UserDef.ReportSetTips by
    /// key.
    /// </summary>
    public class ReportTiShiSZViewModel : ModelBase
    {
        private bool _IsTiShi, _IsFullPage, _IsChangGuiGCL, _IsZhuCai;
        private Brush _FontColor;
        /// <summary>
        /// 是否提示信息
        /// </summary>
        public bool IsTiShi
        {
            get { return _IsTiShi; }
            // The text colour follows the hint switch, so it is refreshed every time the switch is
            // set.
            set { _IsTiShi = value; OnPropertyChanged("IsTiShi"); ChangeFontColor(); }
        }
        /// <summary>
        /// 是否强行填满一页
        /// </summary>
        public bool IsFullPage
        {
            get { return _IsFullPage; }
            set { _IsFullPage = value; OnPropertyChanged("IsFullPage"); }
        }
        /// <summary>
        /// 只填常规工程量
        /// </summary>
        public bool IsChangGuiGCL
        {
            get { return _IsChangGuiGCL; }
            set { _IsChangGuiGCL = value; OnPropertyChanged("IsChangGuiGCL"); }
        }
        /// <summary>
        /// 是否隐藏主材费用
        /// </summary>
        public bool IsMainMaterial
        {
            get { return _IsZhuCai; }
            // Notifies as "IsZhuCai", which differs from the property name, so a binding to
            // IsMainMaterial is not refreshed.
            set { _IsZhuCai = value; OnPropertyChanged("IsZhuCai"); }
        }
        
        /// <summary>
        /// 字体颜色
        /// </summary>
        public Brush FontColor
        {
            get { return _FontColor; }
            set { _FontColor = value; OnPropertyChanged("FontColor"); }
        }

        public ReportTiShiSZViewModel()
        {
            try
            {
                // Each option is found by its caption (Mc), under which the window's OK stores it by key.
                // FirstOrDefault returns null when an entry is missing, and reading IsSet on it
                // throws, which falls into the catch below. Fields set before that point keep
                // their values.
                _IsTiShi = Models.GlobalZaoJia.gSet.UserDef.ReportSetTips.FirstOrDefault(h => h.Name == "是否显示报表提示").IsSet;
                _IsFullPage = Models.GlobalZaoJia.gSet.UserDef.ReportSetTips.FirstOrDefault(h => h.Name == "是否填满一页").IsSet;
                _IsChangGuiGCL = Models.GlobalZaoJia.gSet.UserDef.ReportSetTips.FirstOrDefault(h => h.Name == "隐藏报表清单").IsSet;
                var tmp = Models.GlobalZaoJia.gSet.UserDef.ReportSetTips.FirstOrDefault(h => h.Name == "隐藏主材费用");
                // Only this key is checked for null, so a missing "隐藏主材费用" entry just leaves the
                // option false.
                if (tmp != null) IsMainMaterial = tmp.IsSet;
                // Needed because _IsTiShi was assigned directly and the setter's colour update did
                // not run.
                ChangeFontColor();
            }
            catch
            {
                // Any failure while loading ends up here; the window still opens, with the options
                // loaded before the failure and the rest left false.
                MessageBox.Show("配置报表提示信息失败", "错误", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
        private void ChangeFontColor()
        {
            // Hints on greys the text; hints off shows it in black.
            if (IsTiShi)
            {
                FontColor = Brushes.Gray;
            }
            else
            {
                FontColor = Brushes.Black;
            }
        }
    }
}
