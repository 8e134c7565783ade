/*
 * Edits a chosen subset of the project's engineering properties in a property grid. The
 * constructor first subscribes to the grid's change events. It then resolves each pair in ListBm
 * to a _Property from the first entry of gGcList and gathers the matches under one category.
 * XianShiGCXX turns that category into grid rows with two-way bindings to each property's m_Result
 * and fills descriptions through ShowDescription. ShuXingLuRu then passes the filled grid and the
 * project to OperateView.GongChengFuZhi. Before each edit, the Changing handler stores the current
 * value as text in oldValue.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls.Primitives;

using System.Windows.Data;
using Caliburn.Micro;
using System.Windows.Controls;
using System.ComponentModel;


using C1.WPF.FlexGrid;
using C1.WPF;
using C1.WPF.Excel;
using Microsoft.Win32;
using ActiproSoftware.Windows.Controls.PropertyGrid;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using ActiproSoftware.Windows.Controls.Ribbon;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using C1.WPF.Extended;
using BeldeDor.WPF.ConvertData;
using System.Data;
using BeldeDor.WPF.ZaoJia.Common.Controls;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;

namespace BeldeDor.WPF.ZaoJia.Views
{
    public partial class frmXmxxUpdate : RibbonWindow
    {
        List<_Property> ListProperty = new List<_Property>();
        public Dictionary<string, List<_Property>> DicProperty;
        XmProject_Data Xmproject = null;
        string oldValue = string.Empty;
        public frmXmxxUpdate(XmProject_Data _xmproject, Dictionary<string, string> ListBm)
        {
            InitializeComponent();
            ProgGCXX.PropertyChanged += DataItemPropertyValueChanged;
            ProgGCXX.PropertyChanging += DataItemPropertyValueChanging;
            Xmproject = _xmproject;
            DicProperty = new Dictionary<string, List<_Property>>();
            List<_Property> ListProperty1 = new List<_Property>();
            foreach (var item in ListBm) 
            {
                // The pair's value names the group in DicProperty and its key is matched against
                // Bm, so a pair ("K", "G") takes the first property with Bm "K" in group "G". A
                // missing group throws, and gGcList must hold at least one element.
                _Property tempProperty = Xmproject.gGcList[0].DicProperty[item.Value].FirstOrDefault(h => h.Bm == item.Key);
                // Pairs with no matching property are skipped silently, so the grid can show fewer
                // rows than ListBm has entries.
                if (tempProperty != null)
                {
                    ListProperty1.Add(tempProperty);
                }
            }
            // Only this one category is ever added, so the grid shows a single group.
            DicProperty.Add("项目属性", ListProperty1);
            
            // Order matters: the grid rows are built first, then ShuXingLuRu receives a grid that
            // already holds them.
            XianShiGCXX();
            ShuXingLuRu();
        }

        private void btnok_Click(object sender, RoutedEventArgs e)
        {
            // Edits have already gone to m_Result through the two-way bindings, so OK and Exit
            // both just close the window.
            Close();
        }

        private void btnExit_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        //显示工程属性
        public void XianShiGCXX()
        {
            var dic = DicProperty;
            // Turning off default sorting keeps categories and rows in the order they are added
            // here.
            ProgGCXX.AreDefaultSortDescriptionsEnabled = false;
            foreach (KeyValuePair<string, List<_Property>> item in dic)
            {
                PropertyGridCategoryItem category = new PropertyGridCategoryItem();
                category.DisplayName = item.Key.ToString();
                ProgGCXX.Items.Add(category);
                category.Description = "....";
                // Properties with IsShow false stay in DicProperty but get no row in the grid.
                foreach (var items in item.Value.Where(h=>h.IsShow))
                {
                    PropertyGridPropertyItem property = new PropertyGridPropertyItem();
                    property.DisplayName = items.Mc;
                    property.ToolTip = items.Mc;

                    //工程信息绑定
                    Binding binding = new Binding();
                    binding.Source = items;
                    // Each row reads and writes m_Result on its own _Property instance, not on a
                    // shared copy.
                    binding.Path = new PropertyPath("m_Result");
                    binding.Mode = BindingMode.TwoWay;
                    property.SetBinding(PropertyGridPropertyItem.ValueProperty, binding);

                    ShowDescription(property, items.Bm);
                    category.Accessors.Add(property);
                }
            }
            ProgGCXX.AreCategoriesAutoExpanded = true;
            // The first column gets a star width so it fills the space that remains.
            ProgGCXX.Columns[0].Width = new GridLength(1, GridUnitType.Star);
        }


        /// <summary>
        /// 显示属性Description
        /// </summary>
        /// <param name="a"></param>
        /// <param name="StrBm"></param>
        private void ShowDescription(PropertyGridItem a, string StrBm)
        {
            // Matches the property's Bm against the global Bh list; if several entries share a Bh,
            // the first one wins.
            XtSet_Gcxx tempGcxx = GlobalZaoJia.gSet.Gcxx.FirstOrDefault(h => h.Bh == StrBm);
            if (tempGcxx == null)
            {
                a.Description = "....";
                return;
            }
            // Both a missing entry and an empty description show the same "...." placeholder.
            a.Description = tempGcxx.Description == "" ? "...." : tempGcxx.Description;
        }

        /// <summary>
        /// 属性录入
        /// </summary>
        void ShuXingLuRu()
        {
            OperateView.GongChengFuZhi(ProgGCXX, Xmproject, false);
        }

        /// <summary>
        /// 记录改变前的值
        /// </summary>
        private void DataItemPropertyValueChanging(object sender, PropertyDataAccessorChangingRoutedEventArgs e)
        {
            PropertyGridDataAccessorItem item = e.OriginalSource as PropertyGridDataAccessorItem;
            // Cleared first so that a null item or value does not leave the text from a previous
            // edit behind.
            oldValue = "";
            if (item != null && item.Value != null)
                oldValue = item.Value.ToString();
        }



        private void DataItemPropertyValueChanged(object sender, PropertyDataAccessorChangedRoutedEventArgs e)
        {
      
        }

    }
}
