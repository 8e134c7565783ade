/*
 * Search box that shows a gray placeholder, BlankText, when it is empty and not focused, using
 * IsNull to track whether the placeholder is what SearchText holds. The SearchText setter chooses
 * between real text and the placeholder. The focus handlers clear the placeholder on entry and
 * restore it on exit, and Text reports the placeholder as an empty string.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace BeldeDor.WPF.ZaoJia.Common.Controls
{
    public partial class SearchBox : UserControl, INotifyPropertyChanged
    {
        private string _searchText;

        public string BlankText { get; set; }

        public ActiproSoftware.Windows.Controls.Ribbon.Controls.Button BtnChaXun
        {
            get { return this.btnChaXun; }
        }

        public bool IsNull { get; set; }

        public string SearchText
        {
            get
            {
                return _searchText;
            }

            set
            {
                // Real text is kept when non-empty or while the box has focus, so clearing the box
                // while typing leaves it empty instead of putting the placeholder under the caret.
                if (!string.IsNullOrEmpty(value) || TxtChaXun.IsFocused)
                {
                    this._searchText = value;
                    IsNull = false;
                }
                else
                {
                    this._searchText = BlankText;
                    TxtChaXun.Foreground = Brushes.Gray;
                    IsNull = true;
                }
                // Visibility follows the value passed in, not _searchText, so the clear button
                // stays collapsed while the placeholder is shown.
                btnQingChu.Visibility = !string.IsNullOrEmpty(value) ? Visibility.Visible : Visibility.Collapsed;
                OnPropertyChanged("SearchText");
            }
        }

        public string Text
        {
            get
            {
                if (IsNull)
                {
                    return string.Empty;
                }
                if (SearchText == null)
                {
                    return string.Empty;
                }
                return SearchText;
            }
        }

        public TextBox TxtSearch
        {
            get { return TxtChaXun; }
        }

        public SearchBox()
        {
            InitializeComponent();
            // The control is its own DataContext, so bindings in its markup resolve against its
            // own properties.
            this.DataContext = this;
            this.Loaded += (sender, e) =>
            {
                // Running the setter on load puts the placeholder in place when no text was set
                // beforehand.
                if (string.IsNullOrEmpty(SearchText))
                {
                    this.SearchText = string.Empty;
                }
            };
        }

        protected void OnPropertyChanged(string propertyName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void TxtChaXun_GotFocus(object sender, RoutedEventArgs e)
        {
            // Only the TextBox text is cleared here; IsNull stays true until SearchText is next
            // assigned.
            if (IsNull)
            {
                TxtChaXun.Text = "";
                TxtChaXun.Foreground = Brushes.Black;
            }
        }

        private void TxtChaXun_LostFocus(object sender, RoutedEventArgs e)
        {
            // Assigning empty once focus has left lets the setter restore the placeholder.
            if (string.IsNullOrEmpty(TxtChaXun.Text))
            {
                SearchText = string.Empty;
                TxtChaXun.Foreground = Brushes.Gray;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void BtnQingChu_Click(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            SearchText = string.Empty;
        }
    }
}
