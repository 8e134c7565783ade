/*
 * Builds an editable working copy of the global user settings for the settings view, then writes
 * color rules back to config.xml and to the global settings. The constructor deep-copies the basic
 * options, column sets, unit lists, save options and dog settings from GlobalZaoJia.gSet.UserDef.
 * It reads the color rules by reflection into flat lists, which CreateTree links into trees. The
 * view model hooks and reads controls on the SettingsView it is given, so that view and its named
 * controls must exist when the constructor runs. The default button reloads the chosen sections
 * from config.xml in DirHelper.DataDir, and VisibleChanged keeps linked columns consistent when
 * one is shown or hidden.
 */
#pragma warning disable 1591

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    using ActiproSoftware.Windows.Extensions;
    using C1.WPF.FlexGrid;
    using BeldeDor.WPF.ZaoJia.Common;
    using BeldeDor.WPF.ZaoJia.Common.Helpers;
    using BeldeDor.WPF.ZaoJia.Models;
    using BeldeDor.WPF.ZaoJia.Models.DbDatas;
    using BeldeDor.WPF.ZaoJia.Views;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Media;


    /// <summary>
    /// 系统设置
    /// </summary>
    public class SettingsViewModel : ModelBase
    {
        private UserDefBasic _Basic;
        private UserDef_FontStyle _YssFont;
        /// <summary>
        /// Backing field of the Save property, despite its name.
        /// </summary>
        private UserDef_Save _Set;
        private ObservableCollection<YssColor> _ListColor;
        private ObservableCollection<YssColor> _ListFontColor;
        private ObservableCollection<XtSet_Gcxx> _Gcxx;
        private List<string> _McList;
        private XtSet_Gcxx _SelGcxx;
        private UserDef_Dog _Dog;
        /// <summary>
        /// Backing field of PrimaryColumns; its items carry the QdxmVisibleChanged handler.
        /// </summary>
        private ObservableCollection<ColSet> _Qdxm;
        /// <summary>
        /// Backing field of SecondaryColumns; its items carry the CsxmVisibleChanged handler.
        /// </summary>
        private ObservableCollection<ColSet> _Csxm;
        private ObservableCollection<UserDef_CyDwList> _LstCyDw;
        private ObservableCollection<UserDef_DwZhList> _LstDwZh;
        private ObservableCollection<UserDef_DwWsList> _LstDwWs;

        public UserDefBasic Basic
        {
            get
            {
                // The setter replaces the whole object and always raises the notification, even
                // for the same instance; the RadioBasic branch of Btnmr_Click relies on this to
                // rebind a freshly loaded object.
                return this._Basic;
            }

            set
            {
                this._Basic = value;
                this.OnPropertyChanged(nameof(this.Basic));
            }
        }

        public UserDef_FontStyle YssFont
        {
            get
            {
                return this._YssFont;
            }

            set
            {
                this._YssFont = value;
                this.OnPropertyChanged(nameof(this.YssFont));
            }
        }

        public UserDef_Save Save
        {
            get
            {
                // Returns _Set, the working copy of the save options; Btnmr_Click may replace it
                // with defaults from config.xml.
                return this._Set;
            }

            set
            {
                this._Set = value;
                this.OnPropertyChanged(nameof(this.Save));
            }
        }

        public ObservableCollection<YssColor> ListColor
        {
            get
            {
                // Eight background rule rows built by defcolor and linked into a chain by
                // CreateTree; SaveColorSetting indexes 0 to 7 directly.
                return this._ListColor;
            }

            set
            {
                this._ListColor = value;
                this.OnPropertyChanged(nameof(this.ListColor));
            }
        }

        public ObservableCollection<YssColor> ListFontColor
        {
            get
            {
                // Five font color rule rows; SaveColorSetting and Btnmr_Click index 0 to 4
                // directly.
                return this._ListFontColor;
            }

            set
            {
                this._ListFontColor = value;
                this.OnPropertyChanged(nameof(this.ListFontColor));
            }
        }

        public ObservableCollection<XtSet_Gcxx> GcxxRecords
        {
            get
            {
                // Filled from GcxxData at construction and edited in place by AddNew, InsertOne
                // and DelOne.
                return _Gcxx;
            }

            set
            {
                _Gcxx = value;
                OnPropertyChanged(nameof(GcxxRecords));
            }
        }

        public List<string> McList
        {
            get
            {
                return _McList;
            }

            set
            {
                _McList = value;
                OnPropertyChanged(nameof(McList));
            }
        }

        public XtSet_Gcxx SelGcxx
        {
            get
            {
                // Current record; InsertOne inserts before it, and InsertOne and DelOne do nothing
                // while it is null.
                return this._SelGcxx;
            }

            set
            {
                this._SelGcxx = value;
                this.OnPropertyChanged(nameof(this.SelGcxx));
            }
        }

        /// <summary>
        /// 狗
        /// </summary>
        public UserDef_Dog Dog
        {
            get
            {
                return this._Dog;
            }

            set
            {
                this._Dog = value;
                this.OnPropertyChanged(nameof(this.Dog));
            }
        }

        /// <summary>
        /// 清单项目
        /// </summary>
        public ObservableCollection<ColSet> PrimaryColumns
        {
            get
            {
                return _Qdxm;
            }

            set
            {
                _Qdxm = value;
                OnPropertyChanged(nameof(PrimaryColumns));
            }
        }

        /// <summary>
        /// 措施项目
        /// </summary>
        public ObservableCollection<ColSet> SecondaryColumns
        {
            get
            {
                return _Csxm;
            }

            set
            {
                _Csxm = value;
                OnPropertyChanged(nameof(SecondaryColumns));
            }
        }

        /// <summary>
        /// 常用单位
        /// </summary>
        public ObservableCollection<UserDef_CyDwList> CyDwRecords
        {
            get
            {
                return _LstCyDw;
            }

            set
            {
                _LstCyDw = value;
                OnPropertyChanged(nameof(CyDwRecords));
            }
        }

        /// <summary>
        /// 单位转换
        /// </summary>
        public ObservableCollection<UserDef_DwZhList> DwZhRecords
        {
            get
            {
                return _LstDwZh;
            }

            set
            {
                _LstDwZh = value;
                OnPropertyChanged(nameof(DwZhRecords));
            }
        }

        /// <summary>
        /// 单位位数
        /// </summary>
        public ObservableCollection<UserDef_DwWsList> DwWsRecords
        {
            get
            {
                return _LstDwWs;
            }

            set
            {
                _LstDwWs = value;
                OnPropertyChanged(nameof(DwWsRecords));
            }
        }

        /// <summary>
        /// View whose controls this class reads and styles directly, in addition to any bindings.
        /// </summary>
        public SettingsView setview;
        /// <summary>
        /// 构造
        /// </summary>
        public SettingsViewModel(SettingsView _setview)
        {
            this.setview = _setview;
            // Handlers are attached to the view's own controls, so they fire only for this view
            // instance.
            this.setview.btnMr.Click += Btnmr_Click;//默认设置点击事件
            setview.rbtSettingBackGround.Click += RbtSettingBackGround_Click;
            setview.rbtSettingFontColor.Click += RbtSettingFontColor_Click;

            // Deep copies let the user edit without touching GlobalZaoJia.gSet until values are
            // written back explicitly.
            this.Basic = EntityHelper.DeepCopyObject(GlobalZaoJia.gSet.UserDef.Basic);
            this.PrimaryColumns = new ObservableCollection<ColSet>();
            this.SecondaryColumns = new ObservableCollection<ColSet>();
            // Each ColSet is copied before any handler is attached, so the handlers below
            // subscribe to the copies, never to the global column sets.
            foreach (var item in GlobalZaoJia.gSet.UserDef.QdxmColSet)
            {
                this.PrimaryColumns.Add(EntityHelper.DeepCopyObject(item));
            }
            foreach (var item in GlobalZaoJia.gSet.UserDef.CsxmColSet)
            {
                this.SecondaryColumns.Add(EntityHelper.DeepCopyObject(item));
            }
            // Subscribing only after both lists are filled means VisibleChanged's First lookups
            // can find every partner column of the same list.
            foreach (var item in this.PrimaryColumns)
            {
                item.VisibleChanged += QdxmVisibleChanged;
            }
            foreach (var item in this.SecondaryColumns)
            {
                item.VisibleChanged += CsxmVisibleChanged;
            }

            this.ListColor = new ObservableCollection<YssColor>();
            // Reads the properties ColorL1 through ColorL8 of the global colors into eight rows
            // with levels 1 to 8.
            this.defcolor(this.ListColor, "ColorL", 8);//添加颜色规则
            // Starting at index 0 with ascending levels, each row becomes the child of the
            // previous one; widths grow 12, 24, ... up to 96 for the eighth row.
            this.CreateTree(this.ListColor, 0);//树层级转换
            this.ListFontColor = new ObservableCollection<YssColor>();
            this.defcolor(this.ListFontColor, "ColorFontL", 5);//添加颜色规则
            this.CreateTree(this.ListFontColor, 0);//树层级转换
            this.YssFont = EntityHelper.DeepCopyObject(GlobalZaoJia.gSet.UserDef.Fonts.YssFont);
            this.CyDwRecords = new ObservableCollection<UserDef_CyDwList>();
            // lstCydw, lstDwWs and lstDwZh are iterated with List.ForEach, and each record is
            // deep-copied into its observable collection.
            GlobalZaoJia.gSet.UserDef.lstCydw.ForEach(r => this.CyDwRecords.Add(EntityHelper.DeepCopyObject(r)));
            this.DwWsRecords = new ObservableCollection<UserDef_DwWsList>();
            GlobalZaoJia.gSet.UserDef.lstDwWs.ForEach(r => this.DwWsRecords.Add(EntityHelper.DeepCopyObject(r)));
            this.DwZhRecords = new ObservableCollection<UserDef_DwZhList>();
            GlobalZaoJia.gSet.UserDef.lstDwZh.ForEach(r => this.DwZhRecords.Add(EntityHelper.DeepCopyObject(r)));
            this.Save = EntityHelper.DeepCopyObject(GlobalZaoJia.gSet.UserDef.Save);
            // Fixed set of field codes exposed to the view as-is.
            this.McList = new List<string> { "YHDH", "YHMC", "YHZH", "DWMC", "BZ", "SHRY", "SHENHERY", "ZDRY", "FZRY", "SGRQ_START" ,
                "SGRQ_END", "ZDRQ", "ZBRY", "SBRY", "GGINFO", "GGXH", "GGDJ", "GGHT" };

            GcxxData db5 = new GcxxData("");
            this.GcxxRecords = db5.GetGcxx().ToObservableCollection();
            // Null when no records exist, which makes InsertOne and DelOne return at once.
            SelGcxx = this.GcxxRecords.FirstOrDefault();

            this.Dog = EntityHelper.DeepCopyObject(GlobalZaoJia.gSet.UserDef.Dog);
            // Runs last because it reads Basic, which must already hold its copy.
            ViewSetStyle();
        }
        /// <summary>
        /// 添加颜色规则
        /// </summary>
        /// <param name="listColor">颜色集合</param>
        /// <param name="a">类型</param>
        /// <param name="b">长度</param>
        private void defcolor(ObservableCollection<YssColor> listColor, string a, int b)
        {
            // Builds b rows named A to E followed by unlettered names once the five letters run
            // out; for b = 8, rows six to eight share the same name.
            YssColor cTree;
            string letters = "ABCDE";
            for (int i = 0; i < b; i++)
            {
                cTree = new YssColor();
                cTree.Code = "";
                if (i < letters.Length)
                {
                    cTree.DisplayName = letters[i] + "规则颜色";
                }
                else
                {
                    cTree.DisplayName = "规则颜色";
                }

                // Levels run 1 to b, so CreateTree turns the rows into a single nested chain.
                cTree.Level = i + 1;
                // The property name is a plus the one-based index, for example "ColorL3"; each
                // such property must exist on UserDef_Colors and hold a Color, or the lookup and
                // the unboxing cast fail.
                var property = typeof(UserDef_Colors).GetProperty(a + (i + 1));
                cTree.value = (System.Windows.Media.Color)property.GetValue(GlobalZaoJia.gSet.UserDef.Colors, null);
                listColor.Add(cTree);

            }
        }

        /// <summary>
        /// 界面初始化
        /// </summary>
        private void ViewSetStyle()
        {
            // Both panels are hidden first so exactly one ends up visible, chosen by the
            // background color mode flag.
            setview.ysset.Visibility = Visibility.Hidden;
            setview.ysSetFontColor.Visibility = Visibility.Hidden;
            if (Basic.IsYssBackColorMode)
            {
                setview.ysset.Visibility = Visibility.Visible;
            }
            else
            {
                setview.ysSetFontColor.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 判断当前选中背景色还是前景色 背景色显示背景色界面，前景色显示前景色界面
        /// </summary>
        private void RbtSettingFontColor_Click(Object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so only an explicit true switches to the font color
            // panel; false or null leaves the panels alone.
            if (setview.rbtSettingFontColor.IsChecked == true)
            {
                setview.ysset.Visibility = Visibility.Hidden;
                setview.ysSetFontColor.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// 判断当前选中背景色还是前景色 背景色显示背景色界面，前景色显示前景色界面
        /// </summary>
        private void RbtSettingBackGround_Click(Object sender, RoutedEventArgs e)
        {
            // Mirror of the font color handler: only an explicit true shows the background panel.
            if (setview.rbtSettingBackGround.IsChecked == true)
            {
                setview.ysset.Visibility = Visibility.Visible;
                setview.ysSetFontColor.Visibility = Visibility.Hidden;
            }
        }
        /// <summary>
        /// 默认设置
        /// </summary>
        private void Btnmr_Click(Object sender, RoutedEventArgs e)
        {

            // The three radio checks are independent ifs, so every checked section is reset, and
            // each reads config.xml afresh.
            if (setview.RadioBasic.IsChecked == true)
            {
                string configFileName = string.Empty;
                configFileName = System.IO.Path.Combine(DirHelper.DataDir, "config.xml");
                var xml = new XmlHelper(configFileName, false);
                // Maps the Basic section of config.xml onto a new UserDefBasic that holds the
                // defaults.
                UserDefBasic basic = xml.ElementsToProp<UserDefBasic>(xml.XElement("Basic").Elements(), "Property");
                // These four values are carried over from the current copy, so resetting the basic
                // options leaves version, color mode and undo settings as they were before Basic
                // is replaced.
                basic.IsZdyVersion = Basic.IsZdyVersion;
                basic.ZdyVersion = Basic.ZdyVersion;
                basic.IsYssBackColorMode = Basic.IsYssBackColorMode;
                basic.UndoRedos = Basic.UndoRedos;
                Basic = basic;
                xml = null;
            }
            if (setview.RadioBcsz.IsChecked == true)
            {
                string configFileName = string.Empty;
                configFileName = System.IO.Path.Combine(DirHelper.DataDir, "config.xml");
                var xml = new XmlHelper(configFileName, false);
                var basic = xml.ElementsToProp<UserDefBasic>(xml.XElement("Basic").Elements(), "Property");

                // Only the undo setting is taken from the defaults here; the rest of Basic keeps
                // its edited values while Save is replaced wholesale.
                Basic.UndoRedos = basic.UndoRedos;
                Save = xml.ElementsToProp<UserDef_Save>(xml.XElement("Save"));
                xml = null;
            }
            if (setview.RadioJiemiansz.IsChecked == true)
            {
                // Each column returns to its own Default visibility.
                foreach (var item in this.PrimaryColumns)
                {
                    item.Visible = item.Default;
                }
                foreach (var item in this.SecondaryColumns)
                {
                    item.Visible = item.Default;
                }
                string configFileName = string.Empty;
                configFileName = System.IO.Path.Combine(DirHelper.DataDir, "config.xml");
                var xml = new XmlHelper(configFileName, false);
                var colors = new UserDef_Colors();
                colors = xml.ElementsToProp<UserDef_Colors>(xml.XElement("Colors").Elements(), "Property");

                var basic = xml.ElementsToProp<UserDefBasic>(xml.XElement("Basic").Elements(), "Property");
                // Only the version and color mode fields are reset; UndoRedos is left as it is,
                // unlike in the save-settings branch.
                Basic.IsZdyVersion = basic.IsZdyVersion;
                Basic.ZdyVersion = basic.ZdyVersion;
                Basic.IsYssBackColorMode = basic.IsYssBackColorMode;

                // Only the list whose panel is selected gets its defaults; the other list keeps
                // its edited colors.
                if (setview.rbtSettingBackGround.IsChecked == true)
                {
                    setview.ysset.Visibility = Visibility.Visible;
                    setview.ysSetFontColor.Visibility = Visibility.Hidden;
                    // Fixed indices assume defcolor built eight background rows and five font
                    // rows.
                    ListColor[0].value = colors.ColorL1;
                    ListColor[1].value = colors.ColorL2;
                    ListColor[2].value = colors.ColorL3;
                    ListColor[3].value = colors.ColorL4;
                    ListColor[4].value = colors.ColorL5;
                    ListColor[5].value = colors.ColorL6;
                    ListColor[6].value = colors.ColorL7;
                    ListColor[7].value = colors.ColorL8;
                }
                else if (setview.rbtSettingFontColor.IsChecked == true)
                {
                    setview.ysset.Visibility = Visibility.Hidden;
                    setview.ysSetFontColor.Visibility = Visibility.Visible;
                    ListFontColor[0].value = colors.ColorFontL1;
                    ListFontColor[1].value = colors.ColorFontL2;
                    ListFontColor[2].value = colors.ColorFontL3;
                    ListFontColor[3].value = colors.ColorFontL4;
                    ListFontColor[4].value = colors.ColorFontL5;
                }
                // Repaints the rows of the grid just refilled; dg_yssz_SizeChanged ignores its
                // argument and checks the radio buttons again.
                if (setview.rbtSettingBackGround.IsChecked == true)
                {
                    dg_yssz_SizeChanged(setview.ColorSettingGrid);
                }
                else if (setview.rbtSettingFontColor.IsChecked == true)
                {
                    dg_yssz_SizeChanged(setview.dg_ysSetFontColor);
                }

                xml = null;
            }
        }

        /// <summary>
        /// 界面维度跟随主界面同步
        /// </summary>
        public void QdxmVisibleChanged(object sender, EventArgs e)
        {
            // A sender that is not a ColSet becomes null, which VisibleChanged ignores.
            var colSet = sender as ColSet;
            VisibleChanged(PrimaryColumns, colSet);
        }

        /// <summary>
        /// 界面维度跟随主界面同步
        /// </summary>
        public void CsxmVisibleChanged(object sender, EventArgs e)
        {
            var colSet = sender as ColSet;
            VisibleChanged(SecondaryColumns, colSet);
        }
        /// <summary>
        /// 跟随主界面列显示隐藏设置
        /// </summary>
        public void VisibleChanged(ObservableCollection<ColSet> lst, ColSet s)
        {
            // Null means the event did not come from a ColSet.
            if (s == null)
            {
                return;
            }

            // Each rule looks up partner columns with First, so the list must contain every
            // partner key named in that rule or an exception is thrown.
            if (s.Key == "YSJE")
            {
                // Showing YSJE shows ZZJ8 and FJF and hides ZZJ9; hiding it does the reverse.
                lst.First(h => h.Key.Equals("ZZJ8")).Visible = s.Visible;
                lst.First(h => h.Key.Equals("ZZJ9")).Visible = !s.Visible;
                lst.First(h => h.Key.Equals("FJF")).Visible = s.Visible;
            }

            if (s.Key.Equals("ZZJ8"))
            {
                lst.First(h => h.Key.Equals("YSJE")).Visible = s.Visible;
                // ZZJ8 moves with YSJE and always opposite to ZZJ9.
                lst.First(h => h.Key.Equals("ZZJ9")).Visible = !s.Visible;
            }

            if (s.Key.Equals("ZZJ9"))
            {
                // Showing ZZJ9 hides YSJE and ZZJ8 and shows FJF, the mirror of the YSJE rule.
                lst.First(h => h.Key.Equals("YSJE")).Visible = !s.Visible;
                lst.First(h => h.Key.Equals("ZZJ8")).Visible = !s.Visible;
                lst.First(h => h.Key.Equals("FJF")).Visible = s.Visible;
            }

            if (s.Key.Equals("GFSS"))
            {
                // FJF is always set opposite to GFSS.
                lst.First(h => h.Key.Equals("FJF")).Visible = !s.Visible;
            }

            if (s.Key.Equals("JCL"))
            {
                // JCL and YJZ are kept opposite: showing either hides the other, and hiding either
                // shows the other.
                lst.First(h => h.Key.Equals("YJZ")).Visible = !s.Visible;
            }

            if (s.Key.Equals("YJZ"))
            {
                lst.First(h => h.Key.Equals("JCL")).Visible = !s.Visible;
            }
        }

        /// <summary>
        /// 新增工程信息
        /// </summary>
        public void AddNew()
        {
            // New records start with empty strings, go to the end of the list and become the
            // selection.
            XtSet_Gcxx db2 = new XtSet_Gcxx();
            db2.Bh = "";
            db2.Description = "";
            db2.Mc = "";
            db2.ShuZhi = "";
            this.GcxxRecords.Add(db2);
            this.SelGcxx = db2;
        }

        /// <summary>
        /// 插行，插入工程信息
        /// </summary>
        public void InsertOne()
        {
            if (SelGcxx == null)
            {
                return;
            }

            XtSet_Gcxx db2 = new XtSet_Gcxx();
            db2.Bh = "";
            db2.Description = "";
            db2.Mc = "";
            db2.ShuZhi = "";
            // Inserting at the selected index puts the new row before the selection; with the
            // selection at index 2, the new row takes index 2 and the old row moves to 3.
            this.GcxxRecords.Insert(this.GcxxRecords.IndexOf(SelGcxx), db2);
            this.SelGcxx = db2;
        }

        /// <summary>
        /// 删除，删除选中的工程信息
        /// </summary>
        public void DelOne()
        {
            if (SelGcxx == null)
            {
                return;
            }

            // Removes every row selected in the view's grid, not only SelGcxx; SelGcxx only
            // decides whether anything runs.
            System.Collections.Generic.List<XtSet_Gcxx> selectedItems = setview.fg.SelectedItems.Cast<XtSet_Gcxx>().Select(item => item).ToList();
            this.GcxxRecords.RemoveAll(h => selectedItems.Contains(h));
        }

        /// <summary>
        /// 树层级转换
        /// </summary>
        /// <param name="list">集合</param>
        private int CreateTree<T>(IList<T> list, int i) where T : YssColor
        {
            // Returns the index of the last row consumed by the subtree that starts at i, or -1
            // for a null list or an index past the end.
            if (list == null || i > (list.Count - 1))
            {
                return -1;
            }

            T parent = list[i];

            for (int m = i + 1; m < list.Count; m++)
            {
                // Same level means a sibling: it takes the current row's parent and is added to
                // that parent's Items, though top-level siblings have no parent to join. It then
                // becomes the reference row.
                if (list[m].Level == parent.Level)
                {
                    list[m].Parent = parent.Parent;

                    if (parent.Parent != null)
                    {
                        parent.Parent.Items.Add(list[m]);
                    }

                    parent = list[m];
                }
                else if (list[m].Level == 0 || (parent.Level != 0 && list[m].Level > parent.Level))
                {
                    list[m].Parent = parent;

                    parent.Items.Add(list[m]);
                    m = CreateTree<T>(list, m);
                }
                else
                {
                    // A shallower row ends this subtree; returning m - 1 lets the caller handle
                    // that row next.
                    return m - 1;
                }
            }

            // For the eight-row chain, the deepest call reaches the end and returns 7, and every
            // caller returns 7 as well.
            return list.Count - 1;
        }

        /// <summary>
        /// 打开颜色选择器
        /// </summary>
        public string Btn_ColorSettingClick()
        {
            string color = "";
            // Returns whatever string the picker yields; the empty initial value is overwritten by
            // that result.
            color = frmColorPicker.ShowColorPicker("");
            return color;
        }

        /// <summary>
        /// 颜色设置资源尺寸改变
        /// </summary>
        public void dg_yssz_SizeChanged(object sender)
        {
            // The sender is not used; the checked radio button picks which grid gets repainted.
            if (setview.rbtSettingBackGround.IsChecked == true)
            {
                SetColorFontAndBack(1);
            }
            else if (setview.rbtSettingFontColor.IsChecked == true)
            {
                SetColorFontAndBack(2);
            }
        }
        /// <summary>
        /// 颜色设置调颜色方法
        /// </summary>
        /// <param name="intlx"></param>
        public void SetColorFontAndBack(int intlx)
        {
            if (intlx == 1)
            {
                // Mode 1 paints each row with its rule color as the background and black text;
                // mode 2 leaves a white background and uses the rule color for the text. Any other
                // value does nothing.
                foreach (var row in setview.ColorSettingGrid.Rows)
                {
                    row.Background = new SolidColorBrush(Colors.White);
                    row.Foreground = new SolidColorBrush(Colors.Black);
                    // Every row's DataItem must be a YssColor, or the cast yields null and reading
                    // its value throws.
                    row.Background = new SolidColorBrush((row.DataItem as YssColor).value);
                }

                // Invalidate makes the grid redraw with the new brushes.
                setview.ColorSettingGrid.Invalidate();
            }
            else if (intlx == 2)
            {
                foreach (var row in setview.dg_ysSetFontColor.Rows)
                {
                    row.Background = new SolidColorBrush(Colors.White);
                    row.Foreground = new SolidColorBrush(Colors.Black);
                    row.Foreground = new SolidColorBrush((row.DataItem as YssColor).value);
                }

                setview.dg_ysSetFontColor.Invalidate();
            }
        }
        /// <summary>
        /// 选择颜色
        /// </summary>
        public void ColorChoose()
        {
            //WinForms 颜色选择器
            System.Windows.Forms.ColorDialog colorDialog = new System.Windows.Forms.ColorDialog();
            // The chosen color is not read back here.
            colorDialog.ShowDialog();
        }

        /// <summary>
        /// 保存颜色规则
        /// </summary>
        public void SaveColorSetting()
        {
            // The file is written only once, after all thirteen rules are updated, so an exception
            // part way leaves config.xml unchanged even though some global values may already be
            // set.
            string configFileName = System.IO.Path.Combine(DirHelper.DataDir, "config.xml");
            XmlHelper xmlHelper = new XmlHelper(configFileName, false);
            for (int i = 0; i < 8; i++)
            {
                // Writes the colour as A,R,G,B, the form the settings reader and EntityHelper.SetValue take; opaque red
                // is "255,255,0,0".
                string colorstr = string.Format("{0},{1},{2},{3}", ListColor[i].value.A, ListColor[i].value.R, ListColor[i].value.G, ListColor[i].value.B);
                // Finds the matching element among the children of Colors by name, for example
                // ColorL3; a missing element is skipped in the file, but the global setting below
                // is still updated.
                var zj = xmlHelper.XElement("Colors").Elements().Where(o => o.Name.ToString() == "ColorL" + (i + 1)).FirstOrDefault();
                if (zj != null)
                 {
                    zj.SetAttributeValue("value", colorstr);
                }

                // Writes the same string into the live global colors through reflection, so the
                // rest of the program sees the new colors without reloading.
                EntityHelper.SetValue(GlobalZaoJia.gSet.UserDef.Colors, typeof(UserDef_Colors).GetProperty("ColorL" + (i + 1)), colorstr);
            }

            for (int i = 0; i < 5; i++)
            {
                // Same steps for the five font rules, named ColorFontL1 to ColorFontL5.
                string colorstr = string.Format("{0},{1},{2},{3}", ListFontColor[i].value.A, ListFontColor[i].value.R, ListFontColor[i].value.G, ListFontColor[i].value.B);
                var zj = xmlHelper.XElement("Colors").Elements().Where(o => o.Name.ToString() == "ColorFontL" + (i + 1)).FirstOrDefault();
                if (zj != null)
                 {
                    zj.SetAttributeValue("value", colorstr);
                }

                EntityHelper.SetValue(GlobalZaoJia.gSet.UserDef.Colors, typeof(UserDef_Colors).GetProperty("ColorFontL" + (i + 1)), colorstr);
            }

            xmlHelper.save(true);
        }

        /// <summary>
        /// 新增常用单位
        /// </summary>
        public void fgCyDw_Add()
        {
            // Appends a blank record and moves the grid selection to the new last row, keeping the
            // current column, which relies on grid rows following collection order.
            CyDwRecords.Add(new UserDef_CyDwList());
            setview.UnitUsageGrid.Select(CyDwRecords.Count - 1, setview.UnitUsageGrid.Selection.Column);
        }

        /// <summary>
        /// 删除常用单位
        /// </summary>
        public void fgCyDw_Del()
        {
            // A negative row index means no row is selected.
            if (setview.UnitUsageGrid.Selection.Row < 0)
            {
                return;
            }

            // Removes the record bound to the selected row; a row whose item is not a record gives
            // null and nothing is removed.
            UserDef_CyDwList record = setview.UnitUsageGrid.Rows[setview.UnitUsageGrid.Selection.Row].DataItem as UserDef_CyDwList;
            if (record != null)
            {
                CyDwRecords.Remove(record);
            }
        }

        /// <summary>
        /// 新增单位位数
        /// </summary>
        public void fgDwWs_Add()
        {
            // Same add-and-select pattern as fgCyDw_Add, for unit decimal places.
            DwWsRecords.Add(new UserDef_DwWsList());
            setview.UnitDecimalGrid.Select(DwWsRecords.Count - 1, setview.UnitDecimalGrid.Selection.Column);
        }

        /// <summary>
        /// 删除单位位数
        /// </summary>
        public void fgDwWs_Del()
        {
            // Same guard and removal as fgCyDw_Del, for the decimal-place grid.
            if (setview.UnitDecimalGrid.Selection.Row < 0)
            {
                return;
            }

            UserDef_DwWsList record = setview.UnitDecimalGrid.Rows[setview.UnitDecimalGrid.Selection.Row].DataItem as UserDef_DwWsList;
            if (record != null)
            {
                DwWsRecords.Remove(record);
            }
        }

        /// <summary>
        /// 新增单位转换
        /// </summary>
        public void fgDwZh_Add()
        {
            // Same add-and-select pattern, for unit conversions.
            DwZhRecords.Add(new UserDef_DwZhList());
            setview.UnitConvertGrid.Select(DwZhRecords.Count - 1, setview.UnitConvertGrid.Selection.Column);
        }

        /// <summary>
        /// 删除单位转换
        /// </summary>
        public void fgDwZh_Del()
        {
            // Same guard and removal, for the conversion grid.
            if (setview.UnitConvertGrid.Selection.Row < 0)
            {
                return;
            }

            UserDef_DwZhList record = setview.UnitConvertGrid.Rows[setview.UnitConvertGrid.Selection.Row].DataItem as UserDef_DwZhList;
            if (record != null)
            {
                DwZhRecords.Remove(record);
            }
        }

        /// <summary>
        /// 颜色表格下面可滑动信息
        /// </summary>
        public class YssColor : ModelBase, IDefGroupRow
        {
            /// <summary>
            /// Backing fields: _Xh for OrderNumber, _Bh for Code, _Mc for DisplayName and _Fbcch
            /// for Level.
            /// </summary>
            private string _Xh;

            private string _Bh;

            private string _Mc;

            private int _Fbcch;

            private System.Windows.Media.Color _value;

            private ObservableCollection<YssColor> _items;

            private YssColor _parent;

            /// <summary>
            /// Root rows start 12 wide; each level of nesting adds 12 through the Parent setter.
            /// </summary>
            private int _width = 12;

            /// <summary>
            /// Rows start expanded and visible, so newly attached children are visible too.
            /// </summary>
            private bool _isexpand = true;

            private bool _isvisible = true;

            /// <summary>
            /// 编号
            /// </summary>
            public string Code
            {
                get
                {
                    return this._Bh;
                }

                set
                {
                    this._Bh = value;
                    this.OnPropertyChanged("Code");
                }
            }

            /// <summary>
            /// 子集数量
            /// </summary>
            public int Count
            {
                // Reading Items creates the list when needed, so Count is 0 rather than an error
                // for a leaf.
                get { return Items.Count; }
            }

            /// <summary>
            /// 层次
            /// </summary>
            public int Level
            {
                get
                {
                    return _Fbcch;
                }

                set
                {
                    // No change notification is raised, so bindings to Level do not refresh after
                    // they first read it.
                    _Fbcch = value;
                }
            }

            /// <summary>
            /// 子集是否展开，树形表格控制，子集仍然存在
            /// </summary>
            public bool IsExpand
            {
                get
                {
                    return _isexpand;
                }

                set
                {
                    // Acts only on a real change; descendants are updated by Expand before the
                    // notification goes out.
                    if (value != _isexpand)
                    {
                        _isexpand = value;
                        Expand(this, value);
                        OnPropertyChanged("IsExpand");
                    }
                }
            }

            /// <summary>
            /// 是否Visible，树形表格控制
            /// </summary>
            public bool IsVisible
            {
                get
                {
                    return _isvisible;
                }

                set
                {
                    _isvisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }

            /// <summary>
            /// 子集
            /// </summary>
            public ObservableCollection<YssColor> Items
            {
                get
                {
                    // Created lazily, so Items is never null for readers.
                    if (_items == null)
                    {
                        _items = new ObservableCollection<YssColor>();
                    }

                    return _items;
                }

                set
                {
                    _items = value;
                    OnPropertyChanged("Items");
                }
            }

            /// <summary>
            /// 名称
            /// </summary>
            public string DisplayName
            {
                get
                {
                    return this._Mc;
                }

                set
                {
                    this._Mc = value;
                    this.OnPropertyChanged("DisplayName");
                }
            }

            /// <summary>
            /// 默认值
            /// </summary>
            public System.Windows.Media.Color Moren { get; set; }

            /// <summary>
            /// 父节点
            /// </summary>
            public YssColor Parent
            {
                get { return _parent; }
                set
                {
                    _parent = value;
                    // Attaching to a parent sets the width to the parent's plus 12 and shows or
                    // hides this row according to the parent's IsExpand; setting null leaves Width
                    // and IsVisible as they were.
                    if (_parent != null)
                    {
                        Width = Parent.Width + 12;
                        if (!_parent.IsExpand)
                        {
                            IsVisible = false;
                        }
                        else
                        {
                            IsVisible = true;
                        }
                    }

                    OnPropertyChanged("Parent");
                }
            }

            /// <summary>
            /// 原名称类型
            /// </summary>
            public object property
            {
                get
                {
                    // Aliases Code; the setter stores the string form of whatever object it gets.
                    return Code;
                }

                set
                {
                    Code = value.ToString();
                    OnPropertyChanged("property");
                }
            }

            /// <summary>
            /// 值
            /// </summary>
            public System.Windows.Media.Color value
            {
                get
                {
                    return this._value;
                }

                set
                {
                    this._value = value;
                    this.OnPropertyChanged(nameof(this.value));
                }
            }

            /// <summary>
            /// 编辑框宽度，树形表格控制
            /// </summary>
            public int Width
            {
                get
                {
                    return _width;
                }

                set
                {
                    _width = value;
                    OnPropertyChanged("Width");
                }
            }

            /// <summary>
            /// 序号
            /// </summary>
            public string OrderNumber
            {
                get
                {
                    return this._Xh;
                }

                set
                {
                    this._Xh = value;
                    this.OnPropertyChanged("OrderNumber");
                }
            }

            /// <summary>
            /// 展开与关闭，对于树，所有数据<see cref="IDefGroupRow"/>需要Expand方法
            /// </summary>
            /// <param name="IsExpand">展开关闭</param>
            /// <param name="data">树中的任何一条数据</param>
            public void Expand(IDefGroupRow data, bool IsExpand)
            {
                // Collapsing hides every descendant. Expanding shows the direct children and
                // recurses with each child's own IsExpand, so a collapsed child keeps its own
                // children hidden. Child IsExpand flags are not changed, so expanding again
                // restores the earlier layout.
                foreach (var item in(((data as YssColor).Items)))
                {
                    if (!IsExpand)
                    {
                        item.IsVisible = false;
                        Expand(item, false);
                    }
                    else
                    {
                        item.IsVisible = true;
                        Expand(item, item.IsExpand);
                    }
                }
            }
        }
    }
}

#pragma warning restore 1591
