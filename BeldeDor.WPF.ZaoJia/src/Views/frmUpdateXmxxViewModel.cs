/*
 * Builds and checks a property grid for editing project information. The constructor hooks the
 * grid's events and builds the grid from the first entry in the view's project list. That build
 * adds one category made from entries keyed "基础信息" and binds each shown property's Score two-way;
 * OperateView.GongChengFuZhi is then given the grid. Once the view is loaded, only the "建设项目" and
 * "工程信息" groups stay expanded. After each edit, the new text is matched against a numeric pattern
 * for its field and a message box is shown on mismatch.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows;
using C1.WPF;
using ActiproSoftware.Windows.Controls.PropertyGrid;
using System.Windows.Data;
using System.Windows.Controls;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using ActiproSoftware.Windows.Media;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Views.Gcxx;

namespace BeldeDor.WPF.ZaoJia.Views {
    public class frmUpdateXmxxViewModel : ModelBase {
        frmUpdateXmxx nowView;
        string ourId;
        GcxxData newMdgcxx;
        /// <summary>
        /// Set by PropertyChanging to the edited item's value text before the change, or to empty
        /// when the event source is not a data accessor item.
        /// </summary>
        string GSMC;
        /// <summary>
        /// The grid must be built before GongChengFuZhi runs, because that call receives the grid
        /// whose items are created here; index 0 requires gGcList to have at least one entry.
        /// </summary>
        public frmUpdateXmxxViewModel(frmUpdateXmxx _newxmview) {
            nowView = _newxmview;
            nowView.Loaded += UpdateXmxxView_Loaded;
            nowView.ProgGCXX.PropertyChanged += ProgGCXX_PropertyChanged;
            nowView.ProgGCXX.PropertyChanging += ProgGCXX_PropertyChanging;
            newMdgcxx = new GcxxData("");
            HuanJingShuaXin(0);
            GongChengFuZhi();
        }

        private void ProgGCXX_PropertyChanging(object sender, ActiproSoftware.Windows.Controls.PropertyGrid.PropertyDataAccessorChangingRoutedEventArgs e) {
            var obj = e.OriginalSource as PropertyGridDataAccessorItem;
            GSMC = "";
            if (obj != null) {
                // Appending "" turns a null value into an empty string rather than leaving GSMC
                // null.
                GSMC = obj.Value + "";
            }
            // Left unhandled so the change goes on to the grid and any other handlers.
            e.Handled = false;
        }
        private void ProgGCXX_PropertyChanged(object sender, ActiproSoftware.Windows.Controls.PropertyGrid.PropertyDataAccessorChangedRoutedEventArgs e) {
            var obj = e.OriginalSource as PropertyGridDataAccessorItem;
            // Cases are matched against exact display names, including the trailing colon, so a
            // label whose text differs skips validation.
            switch (obj.DisplayName)
            {
                case "电压(kV):":
                case "数量:":
                case "承载温度(℃):":
                case "环境温度(℃):":
                case "线路长度(km):":
                case "钻井深度(m):":
                case "室外综合照度标准值(lx):":
                case "容量(kVA):":
                case "回路数:":
                case "序号:":
                case "高程:":
                case "地址ID:":
                    // A value not matching this pattern (up to 20 digits, optionally 1 or 2 decimals,
                    // e.g. "12.5") raises the warning; a value that matches shows nothing.
                    System.Text.RegularExpressions.Regex r1 = new System.Text.RegularExpressions.Regex(@"^\d{1,20}(?:\.\d{1,2})?$");
                    if (!r1.IsMatch(obj.ValueAsString))
                    {
                        MessageBox.Show(obj.DisplayName + "请输入数字," + r1.Match(obj.ValueAsString) + "请重新输入.", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    break;
                case "截面积(mm²):":
                case "导线截面积mm2(mm²):":
                case "导线长度米(m):":
                case "均匀费率(%):":
                case "电缆ZC型号铜/铝（1/0）(%):":
                case "电缆ZC型号铜/铝（0/1）(%):":
                case "电缆ZC型号铜/铝（1/1）(%):":
                    // This pattern needs a leading digit, then an optional dot, more digits and an
                    // optional percent sign: "12.5%" and "3." pass, while ".5" and "1,000" fail.
                    System.Text.RegularExpressions.Regex r2 = new System.Text.RegularExpressions.Regex(@"^[0-9]+\.?[0-9]*%?$");
                    if (!r2.IsMatch(obj.ValueAsString))
                    {
                        MessageBox.Show(obj.DisplayName + "请输入数字或百分数,请重新输入.", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        break;
                    }
                    break;
            }
        }

        private void UpdateXmxxView_Loaded(object sender, RoutedEventArgs e)
        {
            // The items are found by walking the rendered descendants, so this runs on Loaded,
            // when the visual tree exists.
            var list = VisualTreeHelperExtended.GetAllDescendants(nowView.ProgGCXX, typeof(PropertyGridDataAccessorItem));
            if (list != null)
            {
                foreach (PropertyGridDataAccessorItem item in list)
                {
                    switch (item.DisplayName)
                    {
                        case "建设项目":
                        case "工程信息":
                            item.IsExpanded = true;
                            break;
                        default:
                            item.IsExpanded = false;
                            break;
                    }
                }
            }
        }



        void HuanJingShuaXin(int _index) {
            // Existing items are cleared so a rebuild does not add a second set of categories.
            nowView.ProgGCXX.Items.Clear();
            var dic = nowView.xmprojectdata.gGcList[_index].DicProperty;
            // Default sorting is turned off so categories and properties keep the order in which
            // they are added here.
            nowView.ProgGCXX.AreDefaultSortDescriptionsEnabled = false;
            foreach (var item1 in dic.Where(h => h.Key == "基础信息")) {
                // GetCategoryName turns "基础信息" into "工程信息", which is one of the two names the
                // Loaded handler keeps expanded.
                PropertyGridCategoryItem category1 = new PropertyGridCategoryItem {
                    DisplayName = GetCategoryName(item1.Key),
                    Description = ""
                };
                nowView.ProgGCXX.Items.Add(category1);
                foreach (var item2 in item1.Value.Where(f => IsShownProperty(f))) {
                    PropertyGridPropertyItem pgpi = new PropertyGridPropertyItem {
                        DisplayName = item2.Mc,
                        ToolTip = item2.Mc
                    };

                    // This template is set before the skip check below, but skipped items are
                    // never added, so it has no effect on them.
                    if (item2.Mc.Contains("费用")) {
                        pgpi.SetResourceReference(PropertyGridPropertyItem.ValueTemplateProperty, "FyValue");
                    }

                    // Calculation-method properties pass the IsShownProperty filter yet are left
                    // out of the grid.
                    if (item2.Mc == "取费计算方式" || item2.Mc == "计算方式") {
                        continue;
                    }

                    // Only the property coded GCJSBG converts its Score through JSFFConverter;
                    // every other property binds Score directly.
                    var bd2 = item2.Bm == "GCJSBG" ? new Binding {
                        Source = item2,
                        Path = new System.Windows.PropertyPath("Score"),
                        Mode = System.Windows.Data.BindingMode.TwoWay,
                        Converter = new JSFFConverter()
                    } : new Binding {
                        Source = item2,
                        Path = new System.Windows.PropertyPath("Score"),
                        Mode = System.Windows.Data.BindingMode.TwoWay
                    };
                    BindingOperations.SetBinding(pgpi, PropertyGridPropertyItem.ValueProperty, bd2);
                    AddDesByName(pgpi, item2.Bm);

                    category1.Accessors.Add(pgpi);
                }
            }
            // The name column gets 0.37 of the star-sized width.
            nowView.ProgGCXX.Columns[0].Width = new GridLength(0.37, GridUnitType.Star);
        }
        /// <summary>
        /// 根据编码，给属性项添加描述
        /// </summary>
        static void AddDesByName(PropertyGridItem pgitem, string Bm) {
            string strBm = Bm;
            // When several entries share the code, the first one's description is used; with none,
            // the description is empty.
            var info = GlobalZaoJia.gSet.GcxxBm.Where(h => h.Bh == strBm);
            pgitem.Description = info.Any() ? info.ElementAt(0).Description : "";
        }
        /// <summary>
        /// Maps a source key to its display label; any key not listed gives an empty string.
        /// </summary>
        string GetCategoryName(string a) {
            switch (a) {
                case "基础信息": return "工程信息";
                case "附加信息": return "属性信息";
                case "排序号": return "单项工程";
                case "建设项目名称": return "建设项目";
                case "电压等级(kV)": return "电压(kV)";
                case "装机数量": return "数量";
                case "回路情况": return "回路数";
                case "承载温度": return "承载温度(℃)";
                case "环境温度": return "环境温度(℃)";
                case "LCD": return "室外综合照度标准值(lx)";
                default: return "";
            }
        }

        private void GongChengFuZhi() {
            OperateView.GongChengFuZhi(nowView.ProgGCXX, nowView.xmprojectdata, false);
        }

        /// <summary>
        /// A property is shown only when its IsShow flag is set and its code Bm appears in the
        /// view's Entries.
        /// </summary>
        bool IsShownProperty(_Property a) => a.IsShow && nowView.Entries.Contains(a.Bm);
    }
}
