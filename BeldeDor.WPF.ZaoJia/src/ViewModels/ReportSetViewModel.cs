/*
 * Holds the editable settings of one report for a settings view: six font styles, several on/off
 * print options, a header background colour, row heights and border widths. The constructor reads
 * every value from the given ReportModel's Fonts and ReportSet, and each property setter stores
 * the new value and raises a property-change notification through ModelBase. FontChoose lets the
 * user edit one of the six fonts. It converts the chosen MyFontStyle to a System.Drawing.Font with
 * GetFont for a Windows Forms FontDialog, and SetFont turns the confirmed font back into a
 * MyFontStyle. No shown code here writes values back to the model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Reports;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// A settings view model with no reference to any view; it only exposes properties and the
    /// font-selection method below.
    /// </summary>
    public class ReportSetViewModel : ModelBase
    {
        /// <summary>
        /// Current style for each of the six report text areas; FontChoose and the matching
        /// properties read and replace them.
        /// </summary>
        private MyFontStyle _bigTitleFont, _smallTitleFont, _headerFont, _bodyFont, _softNameFont, _pageFooterFont;
        
        /// <summary>
        /// The report whose settings seed this view model; the constructor is the only place shown
        /// that reads it.
        /// </summary>
        private ReportModel _report;

        /// <summary>
        /// Print options loaded from ReportSet in the constructor; the page-number and own-page
        /// flags are declared at the end of the class.
        /// </summary>
        private bool _isFullPage, _isSoftInfo, _isDate, _isQianzi,  _isBZR,  _isFHR;
        /// <summary>
        /// 总页数
        /// </summary>
        public bool IsPageNum
        {
            get { return _IsPageNum; }
            set
            {
                _IsPageNum = value;
                this.OnPropertyChanged("IsPageNum");
            }
        }
        /// <summary>
        /// 满页打印
        /// </summary>
        public bool IsFullPage
        {
            get { return _isFullPage; }
            set
            {
                _isFullPage = value;
                this.OnPropertyChanged("IsFullPage");
            }
        }
        /// <summary>
        /// 本页小计
        /// </summary>
        public bool IsOwnPage
        {
            get { return _IsBenYeXj; }
            set { _IsBenYeXj = value; OnPropertyChanged("IsBenYeXj"); }
        }
        /// <summary>
        /// 软件信息
        /// </summary>
        public bool IsSoftInfo
        {
            get { return _isSoftInfo; }
            set
            {
                _isSoftInfo = value;
                this.OnPropertyChanged("IsSoftInfo");
            }
        }
        /// <summary>
        /// 打码日期
        /// </summary>
        public bool IsDate
        {
            get { return _isDate; }
            set
            {
                _isDate = value;
                this.OnPropertyChanged("IsDate");
            }
        }
        /// <summary>
        /// 签字盖章
        /// </summary>
        public bool IsSignature
        {
            get { return _isQianzi; }
            set
            {
                _isQianzi = value;
                this.OnPropertyChanged("IsQianzi");
            }
        }
        /// <summary>
        /// 编制人
        /// </summary>
        public bool IsNote
        {
            get { return _isBZR; }
            set
            {
                _isBZR = value;
                this.OnPropertyChanged("IsBzr");
            }
        }
        /// <summary>
        /// 复核人
        /// </summary>
        public bool IsReviewer
        {
            get { return _isFHR; }
            set
            {
                _isFHR = value;
                this.OnPropertyChanged("IsFhr");
            }
        }

        private string _rGBHeadbackground;
        /// <summary>
        /// 报表头部背景色
        /// 例如#ffffff
        /// </summary>
        public string RGBHeadbackground
        {
            get { return _rGBHeadbackground; }
            set { _rGBHeadbackground = value; OnPropertyChanged("RGBHeadbackground"); }
        }
        private double _HeadHeight;
        /// <summary>
        /// 表头高度
        /// </summary>
        public double HeadHeight
        {
            get { return _HeadHeight; }
            set { _HeadHeight = value; OnPropertyChanged("HeadHeight"); }
        }

        private double _RowHeight;
        /// <summary>
        /// 记录行高度
        /// </summary>
        public double RowHeight
        {
            get { return _RowHeight; }
            set { _RowHeight = value; OnPropertyChanged("RowHeight"); }
        }

        private double _BigTitleRowHeight;
        /// <summary>
        /// 章节行高
        /// </summary>
        public double BigTitleRowHeight
        {
            get { return _BigTitleRowHeight; }
            set { _BigTitleRowHeight = value; OnPropertyChanged("BigTitleRowHeight"); }
        }

        private double _SmallTitleRowHeight;
        /// <summary>
        /// 子目标题行高
        /// </summary>
        public double SmallTitleRowHeight
        {
            get { return _SmallTitleRowHeight; }
            set { _SmallTitleRowHeight = value; OnPropertyChanged("SmallTitleRowHeight"); }
        }

        private double _BorderInnerSize;
        /// <summary>
        /// 内框线粗细
        /// </summary>
        public double BorderInnerSize
        {
            get { return _BorderInnerSize; }
            set { _BorderInnerSize = value; OnPropertyChanged("BorderInnerSize"); }
        }

        private double _BorderOuterSize;
        /// <summary>
        /// 外框线粗细
        /// </summary>
        public double BorderOuterSize
        {
            get { return _BorderOuterSize; }
            set { _BorderOuterSize = value; OnPropertyChanged("BorderOuterSize"); }
        }
        /// <summary>
        /// 构造方法
        /// </summary>
        public ReportSetViewModel(ReportModel model)
        {
            // Fonts and ReportSet must be non-null on the model, since their members are read
            // directly with no checks.
            _report = model;

            // The view model's font fields take the values held by the model's Fonts at
            // construction.
            _bigTitleFont = _report.Fonts.BigTitleFont;
            _smallTitleFont = _report.Fonts.SmallTitleFont;
            _headerFont = _report.Fonts.HeaderFont;
            _bodyFont = _report.Fonts.BodyFont;
            _softNameFont = _report.Fonts.SoftNameFont;
            _pageFooterFont = _report.Fonts.PageFooterFont;

            //生成报表绑定变量
            _isBZR = _report.ReportSet.IsBzr;
            // Each print option is read from the model's flag of the same meaning, e.g. _isBZR
            // from IsBzr and _isQianzi from IsQianzi.
            _isDate = _report.ReportSet.IsDate;
            _isFHR = _report.ReportSet.IsFhr;
            _isFullPage = _report.ReportSet.IsFullPage;
            _isQianzi = _report.ReportSet.IsQianzi;
            _isSoftInfo = _report.ReportSet.IsSoftInfo;

            // Layout values are taken as stored, with no range checks; RGBHeadbackground is a
            // colour string such as #ffffff.
            _rGBHeadbackground = model.ReportSet.RGBHeadbackground;
            _HeadHeight = model.ReportSet.HeadHeight;
            _RowHeight = model.ReportSet.RowHeight;
            _BigTitleRowHeight = model.ReportSet.BigTitleRowHeight;
            _SmallTitleRowHeight = model.ReportSet.SmallTitleRowHeight;
            _BorderInnerSize = model.ReportSet.BorderInnerSize;
            _BorderOuterSize = model.ReportSet.BorderOuterSize;
            // The page-number option is not read from the model and always starts off; the
            // own-page subtotal field is never set here, so it starts at the bool default, false.
            _IsPageNum = false;
        }

        /// <summary>
        /// 大标题字体
        /// </summary>
        public MyFontStyle BigTitleFont
        {
            get { return _bigTitleFont; }
            set { _bigTitleFont = value; OnPropertyChanged("BigTitleFont"); }
        }
        /// <summary>
        /// 小标题字体
        /// </summary>
        public MyFontStyle SmallTitleFont
        {
            get { return _smallTitleFont; }
            set { _smallTitleFont = value; OnPropertyChanged("SmallTitleFont"); }
        }
        /// <summary>
        /// 表头字体
        /// </summary>
        public MyFontStyle HeaderFont
        {
            get { return _headerFont; }
            set { _headerFont = value; OnPropertyChanged("HeaderFont"); }
        }
        /// <summary>
        /// 表体字体
        /// </summary>
        public MyFontStyle BodyFont
        {
            get { return _bodyFont; }
            set { _bodyFont = value; OnPropertyChanged("BodyFont"); }
        }
        /// <summary>
        /// 软件字体
        /// </summary>
        public MyFontStyle SoftNameFont
        {
            get { return _softNameFont; }
            set { _softNameFont = value; OnPropertyChanged("SoftNameFont"); }
        }
        /// <summary>
        /// 页脚字体
        /// </summary>
        public MyFontStyle PageFooterFont
        {
            get { return _pageFooterFont; }
            set { _pageFooterFont = value; OnPropertyChanged("PageFooterFont"); }
        }

        #region 方法
        //用于字体选择
        public void FontChoose(int lx)
        {
            // Acts as a fallback: if lx is not 1 to 6, this empty style is what the dialog is
            // seeded with.
            MyFontStyle curretFontStyle = new MyFontStyle();          
            #region Initial Combobox Font
            // lx selects the font: 1 big title, 2 small title, 3 header, 4 body, 5 software name,
            // 6 page footer.
            switch (lx)
            {
                case 1:
                    curretFontStyle = BigTitleFont;
                    break;
                case 2:
                    curretFontStyle = SmallTitleFont;
                    break;
                case 3:
                    curretFontStyle = HeaderFont;
                    break;
                case 4:
                    curretFontStyle = BodyFont;
                    break;
                case 5:
                    curretFontStyle = SoftNameFont;
                    break;
                case 6:
                    curretFontStyle = PageFooterFont;
                    break;
            }
            // A Windows Forms dialog is used because it edits a System.Drawing.Font, which is why
            // GetFont and SetFont convert to and from MyFontStyle.
            System.Windows.Forms.FontDialog fD = new System.Windows.Forms.FontDialog();
            
            // Seeds the dialog with the current style so it opens on the font being edited.
            fD.Font = this.GetFont(curretFontStyle);
            // ShowDialog blocks until the user closes the dialog; on Cancel nothing is assigned
            // and all six fonts stay as they were.
            if (fD.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Writes through the properties rather than the fields, so each change raises its
                // notification; for an lx outside 1 to 6 the chosen font is discarded.
                switch (lx)
                {
                    case 1:
                        BigTitleFont = this.SetFont(fD.Font);
                        break;
                    case 2:
                        SmallTitleFont = this.SetFont(fD.Font);
                        break;
                    case 3:
                        HeaderFont = this.SetFont(fD.Font);
                        break;
                    case 4:
                        BodyFont = this.SetFont(fD.Font);
                        break;
                    case 5:
                        SoftNameFont = this.SetFont(fD.Font);
                        break;
                    case 6:
                        PageFooterFont = this.SetFont(fD.Font);
                        break;
                }             
            }
        }
        #endregion

        public System.Drawing.Font GetFont(MyFontStyle curretFontStyle)
        {
            // Regular is the zero flag, so each style flag set below is ORed onto it; e.g. Bold
            // and Underline give Bold | Underline.
            System.Drawing.FontStyle FontStyle = System.Drawing.FontStyle.Regular;
            // Each of the four flags is tested on its own, so any combination of bold, italic,
            // underline and strikeout carries over.
            if (curretFontStyle.Bold)
            {
                FontStyle |= System.Drawing.FontStyle.Bold;
            }
            if (curretFontStyle.Italic)
            {
                FontStyle |= System.Drawing.FontStyle.Italic;
            }
            if (curretFontStyle.Underline)
            {
                FontStyle |= System.Drawing.FontStyle.Underline;
            }
            if (curretFontStyle.Strikeout)
            {
                FontStyle |= System.Drawing.FontStyle.Strikeout;
            }

            // Uses the family name and size exactly as stored; this constructor takes the size in
            // points.
            return new System.Drawing.Font(curretFontStyle.Name, curretFontStyle.Size, FontStyle);
        }

        public MyFontStyle SetFont(System.Drawing.Font curretFont)
        {
            // Builds a new MyFontStyle rather than changing an existing one; FontChoose assigns
            // the result through the matching property.
            MyFontStyle curretFontStyle = new MyFontStyle();
            curretFontStyle.Bold = curretFont.Bold;
            curretFontStyle.Italic = curretFont.Italic;
            curretFontStyle.Underline = curretFont.Underline;
            curretFontStyle.Strikeout = curretFont.Strikeout;
            // Only the family name is kept, so the round trip through GetFont rebuilds the font by
            // that name.
            curretFontStyle.Name = curretFont.FontFamily.Name;
            // Font.Size is in the font's own unit, which is points for fonts created by GetFont,
            // so size survives a GetFont/SetFont round trip.
            curretFontStyle.Size = curretFont.Size;
            return curretFontStyle;
        }
        /// <summary>
        /// 总页数
        /// </summary>
        private bool _IsPageNum;
        /// <summary>
        /// 本页小计
        /// </summary>
        private bool _IsBenYeXj;
        #endregion
    }
}
