/*
 * Builds and runs a property-grid editor for project information. It fills the view's ProgGCXX
 * grid with categories and two-way bound rows, taken from the unit-project property dictionary
 * and, when the project data is not flagged IsXm, from the first entry of gGcList. Construction
 * runs FormLoadInitGrid, which clears the grid, builds the rows, lets OperateView fill their
 * values and then attaches dropdown lists from gcxxDb by matching display names, so rows must
 * exist before LoadSelection runs. Change events are hooked afterwards: PropertyChanging records
 * the old value, and PropertyChanged validates, reverts, flags recalculation and copies some
 * values into other project data. SaveGcxxValues writes non-empty dropdown-type values back to
 * gcxxDb and compares the ZJFLB value with the snapshot taken in LoadSelection.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Gcxx;
using ActiproSoftware.Windows.Controls.PropertyGrid;
using System.Linq;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using System.Text.RegularExpressions;
using ValueConverters;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// Works through the view it is given: the grid, the project data and the recalculation calls
    /// are reached via _vm2013.gongchengView.vm.
    /// </summary>
    public class ucGongChengXXViewModel : IDisposable
    {
        /// <summary>
        /// View whose ProgGCXX grid is built and edited, and the route to the project view model
        /// through gongchengView.vm.
        /// </summary>
        ucGongChengXXView _vm2013;
        /// <summary>
        /// ZJFLB value captured at the end of LoadSelection; SaveGcxxValues compares against it to
        /// detect a change, then refreshes it.
        /// </summary>
        string TzbfCopy;
        /// <summary>
        /// Store of option values: GetGcxx supplies the dropdown lists, and AddGcxx receives the
        /// saved values.
        /// </summary>
        GcxxData gcxxDb;
        /// <summary>
        /// Text of the row before the current edit, set in PropertyChanging and written back by
        /// PropertyChanged to undo a rejected edit; empty when the row had no value.
        /// </summary>
        public string strOldValue = string.Empty;

        /// <summary>
        /// Guard for the 招投标报费文件 revert; see the comment in ProgGCXX_PropertyChanged.
        /// </summary>
        public bool BolCancelChange_ZY = false;

        /// <summary>
        /// Guard for the rate check: it is true only between rejecting an entry and the change
        /// event raised by writing strOldValue back, so the restored value is not checked again.
        /// </summary>
        bool bolBaoHu = false;

        public ucGongChengXXViewModel(ucGongChengXXView _frm2013gcxx)
        {
            _vm2013 = _frm2013gcxx;

            // Created with an empty string argument; used by LoadSelection and SaveGcxxValues.
            gcxxDb = new GcxxData(String.Empty);

            FormLoadInitGrid();

            // Handlers are attached only after the grid is built and filled, so nothing raised
            // during this first FormLoadInitGrid reaches them.
            this._vm2013.ProgGCXX.PropertyChanged += ProgGCXX_PropertyChanged;
            this._vm2013.ProgGCXX.PropertyChanging += ProgGCXX_PropertyChanging;
        }

        public void FormLoadInitGrid()
        {
            // Clearing first lets the method be called again to rebuild the grid without
            // duplicating categories.
            this._vm2013.ProgGCXX.Items.Clear();
            XianShiGCXX();
            ZhanShiGcxxShuZhi();
            // Must follow XianShiGCXX, because dropdown lists are attached by finding existing
            // rows by display name.
            LoadSelection();


        }

        /// <summary>
        /// 显示工程信息
        /// </summary>
        public void XianShiGCXX()
        {
            // Each key becomes a category and each shown _Property becomes a row; the 工程量 group is
            // left out.
            Dictionary<string, List<_Property>> dics = _vm2013.gongchengView.vm.Dwgc_property.DicProperty;


            //设置是否自动排序
            _vm2013.ProgGCXX.AreDefaultSortDescriptionsEnabled = false;

          
            PropertyGridCategoryItem mg;
            PropertyGridPropertyItem mp;
            Binding valueBinding;

            foreach (var item in dics.Where(h=>h.Key!="工程量"))
            {
               mg = new PropertyGridCategoryItem();
                    // Keys not listed in TransPropertyEnglish get an empty category label.
                    mg.DisplayName = TransPropertyEnglish(item.Key.ToString());
                    _vm2013.ProgGCXX.Items.Add(mg); 
               mg.Description = "";
                foreach (_Property mx in item.Value.Where(h =>h.IsShow))
                {
					// GetHashCode of the int 1 is 1, so this is true when the first project's JSFF
					// value is "1"; in that case the ZJFLB row is left out of the grid.
					if (_vm2013.gongchengView.vm.xmProject_Data.gGcList[0].GetValue(_vm2013.gongchengView.vm.xmProject_Data.gGcList[0].GcqdName, "JSFF") == 1.GetHashCode().ToString() && mx.Bm == "ZJFLB")
					{

					}
					else
					{
						mp = new PropertyGridPropertyItem();
						mp.DisplayName = mx.Mc;
						mp.ToolTip = mx.Mc;
						#region Binding赋值
						// JJFF and JSFF rows show their stored Value through a converter, and
						// every other row binds Value directly; because the binding is two-way,
						// grid edits are written into the _Property.
						if (mx.Bm == "JJFF")
						{     
							valueBinding = new Binding()
							{
								Source = mx,
								Path = new PropertyPath("Value"),
								Mode = BindingMode.TwoWay,
								Converter = new JJFFConverter()
							};
						}
                        else if (mx.Bm == "JSFF")
                            {
                                valueBinding = new Binding()
                                {
                                    Source = mx,
                                    Path = new PropertyPath("Value"),
                                    Mode = BindingMode.TwoWay,
                                    Converter = new JSFFConverter()
                                };
                            }
                            else
						{
							valueBinding = new Binding()
							{
								Source = mx,
								Path = new PropertyPath("Value"),
								Mode = BindingMode.TwoWay,
							};
						}
						#endregion BindingMode

						mp.SetBinding(PropertyGridPropertyItem.ValueProperty, valueBinding);
						// Sets only the row's Description, looked up by the code Bm.
						Gets_Set_XM_GCZL_ValueTemplate(mp, mx.Bm);

						// Value templates are chosen by display name; when more than one test
						// matches, the last SetResourceReference wins.
						if (mx.Mc == "未计价材料费")
						{
							mp.SetResourceReference(PropertyGridPropertyItem.ValueTemplateProperty, "GCXXWjjclfValueTemplate");
						}

						if (mx.Mc.Contains("系数"))
						{
							mp.SetResourceReference(PropertyGridPropertyItem.ValueTemplateProperty, "GcxxXsValueTemplate");
						}
						// The file row starts with the prompt text 请选择文件 as its value and uses the
						// TZBFVT template.
						if (mx.Mc=="招投标报费文件")
						{
							mp.Value = "请选择文件";
							mp.SetResourceReference(PropertyGridPropertyItem.ValueTemplateProperty, "TZBFVT");
						}
						mg.Accessors.Add(mp);
					}
                }
            }
            // The second group comes from the first project in gGcList and is added only when the
            // project data is not flagged IsXm.
            if (!_vm2013.gongchengView.vm.xmProject_Data.IsXm)
            {
                Dictionary<string, List<_Property>> dicgc = _vm2013.gongchengView.vm.xmProject_Data.gGcList[0].DicProperty;
                // FBFX_JSLB decides which categories of this dictionary are skipped below.
                string Js = _vm2013.gongchengView.vm.xmProject_Data.gGcList[0].GetValue(_vm2013.gongchengView.vm.xmProject_Data.gGcList[0].GcqdName, "FBFX_JSLB");
                foreach (var item2 in dicgc)
                {
                    // When FBFX_JSLB is 01, 02 or 05, only the 取费说明 category is skipped; for any
                    // other value the four categories in the else branch are skipped and 取费说明 is
                    // shown. Example: Js "03" shows 取费说明 but not 造价文件1.
                    if ((Js == "02" || Js == "05") || Js == "01")
                    {
                        if (item2.Key == "取费说明")
                        {
                            continue;
                        }
                    }
                    else if ((item2.Key == "工程造价表1" || item2.Key == "工作量两算对比表(投资表) - 副本" || item2.Key == "工程造价表2") || (item2.Key == "造价文件1"))
                    {
                        continue;
                    }
                    mg = new PropertyGridCategoryItem();
                    mg.DisplayName = TransPropertyEnglish(item2.Key.ToString());
                    _vm2013.ProgGCXX.Items.Add(mg);
                    mg.Description = "";
                    // Rows are built as above, except that ZJFLB uses SgwjTextConverter here, and
                    // there is no JJFF converter and no 未计价材料费 template.
                    foreach (var mx in item2.Value.Where(h => h.IsShow))
                    {
                        mp = new PropertyGridPropertyItem();
                        mp.DisplayName = mx.Mc;
                        mp.ToolTip = mx.Mc;
                        #region Binding赋值
                        if (mx.Bm == "JSFF")
                        {
                            valueBinding = new Binding()
                            {
                                Source = mx,
                                Path = new PropertyPath("Value"),
                                Mode = BindingMode.TwoWay,
                                Converter = new JSFFConverter()
                            };
                        }
                        else if (mx.Bm == "ZJFLB")
                            {
                            valueBinding = new Binding()
                            {
                                Source = mx,
                                Path = new PropertyPath("Value"),
                                Mode = BindingMode.TwoWay,
                                Converter = new SgwjTextConverter()
                            };
                        }
                        else
                        {
                            valueBinding = new Binding()
                            {
                                Source = mx,
                                Path = new PropertyPath("Value"),
                                Mode = BindingMode.TwoWay
                            };
                        }
                        #endregion

                        mp.SetBinding(PropertyGridPropertyItem.ValueProperty, valueBinding);
                        Gets_Set_XM_GCZL_ValueTemplate(mp,mx.Bm);


                        if (mx.Mc.Contains("系数"))
                        {
                            mp.SetResourceReference(PropertyGridPropertyItem.ValueTemplateProperty, "GcxxXsValueTemplate");
                        }
                        if (mx.Mc == "招投标报费文件")
                        {
                            mp.Value = "请选择文件";
                            mp.SetResourceReference(PropertyGridPropertyItem.ValueTemplateProperty, "TZBFVT");
                        }

                        mg.Accessors.Add(mp);

                    }
                }
            }


            _vm2013.ProgGCXX.AreCategoriesAutoExpanded = true;
            // The name column takes 0.3 of the star-sized width.
            _vm2013.ProgGCXX.Columns[0].Width = new GridLength(0.3, GridUnitType.Star);
        }
        /// <summary>
        /// 属性表格赋值
        /// </summary>
        private void ZhanShiGcxxShuZhi()
        {
           // Hands the grid and the project data to OperateView.GongChengFuZhi, which fills the
           // displayed values.
           OperateView.GongChengFuZhi(_vm2013.ProgGCXX, _vm2013.gongchengView.vm.xmProject_Data, false);
        }

        /// <summary>
        /// 下拉值设置
        /// </summary>
        public void LoadSelection()
        {

            // All saved option rows; each is matched to a grid row by its Mc, and its ShuZhi
            // becomes one dropdown entry.
            List<XtSet_Gcxx> lt = gcxxDb.GetGcxx();

            Dictionary<string, List<_Property>>.ValueCollection res;

            res = _vm2013.gongchengView.vm.Dwgc_property.DicProperty.Values;

            // Only properties with Lb 4 get dropdowns, and from the unit-project dictionary only
            // the first list in value order is used.
            IEnumerable<_Property> resultmx = res.ElementAt(0).Where(h => h.Lb == 4);

            foreach (var items in resultmx)
            {
                foreach (PropertyGridCategoryItem pm in _vm2013.ProgGCXX.Items)
                {
                    // Rows are matched by display name in every category; a category without that
                    // name is skipped.
                    IDataAccessor pm2 = pm.Accessors.FirstOrDefault(h => h.DisplayName == items.Mc);
                    if (pm2 != null)
                    {
                        PropertyGridPropertyItem pp = (PropertyGridPropertyItem)pm2;

                        #region 得到标题下的值
                        List<string> strParaValues = new List<string>();
                        // Example: if lt holds two rows with Mc 税率 and ShuZhi 一般计税 and 简易计税, the
                        // 税率 row offers those two entries. No match gives an empty list.
                        foreach (XtSet_Gcxx item in lt.Where(h=>h.Mc==items.Mc))
                        {
                            strParaValues.Add(item.ShuZhi);
                        }
                        pp.StandardValues = strParaValues;
                        #endregion




                    }
                }
            }
                // This second pass covers every list of the first project's dictionary, not only
                // the first list, and runs whether or not IsXm is set.
                res = _vm2013.gongchengView.vm.xmProject_Data.gGcList[0].DicProperty.Values; //取得Value的集合

                foreach (List<_Property> itemming in res)
                {
                    resultmx = itemming.Where(h => h.Lb == 4);
                    foreach (var ResultMx in resultmx)
                    {
                        foreach (PropertyGridCategoryItem pm in _vm2013.ProgGCXX.Items)
                        {
                            string StrMc = ResultMx.Mc;
                            // The grid row is still found by its own name, but its options are
                            // read under a different name: 工程类别 rows get the 建设类别 entries and 专业类别
                            // rows get the 专业 entries.
                            if (StrMc == "工程类别") StrMc = "建设类别";
                            if (StrMc == "专业类别") StrMc = "专业";


                            IEnumerable<IDataAccessor> pmStand = pm.Accessors.Where(h => h.DisplayName == ResultMx.Mc);
                            if (pmStand.Any())
                            {
                                PropertyGridPropertyItem pp = (PropertyGridPropertyItem)pmStand.ElementAt(0);
                                List<string> strParaValues = new List<string>();
                                foreach (XtSet_Gcxx item in lt.Where(h=>h.Mc==StrMc))
                                {
                                    strParaValues.Add(item.ShuZhi);
                                }
                                pp.StandardValues = strParaValues;
                            }
                    }
                }
            }

            // Hands over the shared active-grid slot: a grid still marked as editing is focused
            // and its flag cleared, and then this grid takes the slot and is marked as editing.
            if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
            {
                GlobalZaoJia.ActivePropertyGrid.Focus();
                GlobalZaoJia.PropertyGridEditing = false;
            }

            GlobalZaoJia.ActivePropertyGrid = _vm2013.ProgGCXX;
            GlobalZaoJia.PropertyGridEditing = true;

            TzbfCopy = _vm2013.gongchengView.vm.Dwgc_property.GetValue(_vm2013.gongchengView.vm.Dwgc_property.GcGuid, "ZJFLB");
        }




        /// <summary>
        /// Runs before an edit is applied: it records the row's current text for a possible revert
        /// and marks the project data as changed, even if the edit is later rejected.
        /// </summary>
        void ProgGCXX_PropertyChanging(object sender, ActiproSoftware.Windows.Controls.PropertyGrid.PropertyDataAccessorChangingRoutedEventArgs e)
        {
            PropertyGridDataAccessorItem pp = e.OriginalSource as PropertyGridDataAccessorItem;
            strOldValue = "";
            if (pp != null && pp.Value != null) strOldValue = pp.Value.ToString();

            _vm2013.gongchengView.vm.xmProject_Data.g_IsChange = true;
        }



        /// <summary>
        /// Reacts to an applied edit by display name. Several names mark the unit project for
        /// recalculation (gDicIsCal set, ur cleared) and set BolHz. Rate and area values are
        /// checked as plain non-negative numbers and reverted on failure.
        /// </summary>
        private void ProgGCXX_PropertyChanged(object sender, ActiproSoftware.Windows.Controls.PropertyGrid.PropertyDataAccessorChangedRoutedEventArgs e)
        {
            //单项工程表处汇总表计算
            bool BolHz = false;





            PropertyGridDataAccessorItem pp = e.OriginalSource as PropertyGridDataAccessorItem;
            // Only these two 税率 values trigger recalculation; other 税率 values do not.
            if (pp.DisplayName == "税率" && (pp.ValueAsString == "一般计税" || pp.ValueAsString == "简易计税"))
            {
                BolHz = true;
                _vm2013.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                _vm2013.gongchengView.vm.Dwgc_property.ur.Clear();
            }


            if (pp.DisplayName == "分部份项运输税率" || pp.DisplayName == "子目材料运输税率" || pp.DisplayName == "子目机械运输税率" || pp.DisplayName == "人工运输税率")
            {
                BolHz = true;
                _vm2013.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                _vm2013.gongchengView.vm.Dwgc_property.ur.Clear();

            }


            if (pp.DisplayName == "报费比例")
            {
                // Finds the first fbfx row with a non-empty Jsgs and a Yssl other than 1 and
                // reports it as a 1-based row number, so index 4 shows as row 5. The recalculation
                // flag is set whether or not such a row is found.
                CostItem3 zys = _vm2013.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.FirstOrDefault(h => !string.IsNullOrEmpty(h.Jsgs) && h.Yssl != 1);
                if (zys != null)
                {
                    MessageBox.Show("单价文件第" + (_vm2013.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicFbfx.IndexOf(zys) + 1) + "行修改可能存在表达式问题，请自行确认，，，，，", "问题提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                }


                BolHz = true;
                _vm2013.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
                _vm2013.gongchengView.vm.Dwgc_property.ur.Clear();
            }

            if (pp.DisplayName == "费率类型" && !_vm2013.gongchengView.vm.xmProject_Data.IsXm)
            {
                // When not IsXm, 费率类型 and 工程类别 edits are copied into the second project in gGcList
                // under FBFX_BZSD, so that list needs at least two entries.
                _vm2013.gongchengView.vm.xmProject_Data.gGcList[1].SetValue("FBFX_BZSD", "GCJS_FLLX", pp.Value.ToString());
            }
            if (pp.DisplayName == "工程类别" && !_vm2013.gongchengView.vm.xmProject_Data.IsXm)
            {
                _vm2013.gongchengView.vm.xmProject_Data.gGcList[1].SetValue("FBFX_BZSD", "GCJS_JSLB", pp.Value.ToString());
            }

            switch (pp.DisplayName)
            {
                case "费率类型":
                case "工程类别":
                case "企业资质类别":
                case "安全文明施工措施费率":
                case "其他安全文明措施费率":
                case "人工费价格系数":
                case "材料综合单价系数":
                case "机械台班系数":
                case "管理费费率":
                case "利润":
                case "定额子目基价的调价系数":
                case "材料费的调价幅度":
                case "机械费的调价幅度":
                case "人工费的调价幅度":
                case "总承包服务费费率":
                case "扬尘污染防治费费率":
                case "受限空间费用费率":

                    // bolBaoHu is true only for the event raised by the revert below; that event
                    // resets the flag instead of checking again.
                    if (!bolBaoHu)
                    {
                        // Accepts one or more digits, optionally followed by a dot and at least
                        // one digit: "12" and "3.75" pass, while "-1", "1.", ".5" and an empty
                        // entry fail.
                        System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"(^[0-9]\d*$)|(^[0-9]\d*\.[0-9]+$)|(^[0-9]\d*\.[0-9]$)|(^[0-9]\d*\.[0-9]$|^[0-9]\d*$|^[0-9]\d*\.[0-9]$)");

                        if (!re.IsMatch(pp.ValueAsString))
                        {
                            bolBaoHu = true;

                            MessageBox.Show(pp.DisplayName + "属性值" + re.Match(pp.ValueAsString) + " 不是整数！", "问题提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                            // Writing the old value raises this handler again, and that call
                            // clears bolBaoHu.
                            pp.Value = strOldValue;
                        }
                    }
                    else
                    {
                        bolBaoHu = false;
                    }
                    break;
                case "建筑面积":
                    // Same pattern as the rate check but without the bolBaoHu guard, so the
                    // restored value is checked again when the revert raises this handler.
                    System.Text.RegularExpressions.Regex reMj = new System.Text.RegularExpressions.Regex(@"(^[0-9]\d*$)|(^[0-9]\d*\.[0-9]+$)|(^[0-9]\d*\.[0-9]$)|(^[0-9]\d*\.[0-9]$|^[0-9]\d*$|^[0-9]\d*\.[0-9]$)");
                    if (!reMj.IsMatch(pp.ValueAsString))
                    {
                        MessageBox.Show(pp.DisplayName + "属性值不是一个整数！", "问题提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        // A blank old value is restored as "0", so the re-check passes.
                        pp.Value = string.IsNullOrWhiteSpace(strOldValue) ? "0" : strOldValue;
                    }
                    if (pp.DisplayName == "建筑面积")
                    {
                        // The parsed area is stored on the unit-project property as Xmmj.
                        _vm2013.gongchengView.vm.Dwgc_property.Xmmj = BeldeDor.WPF.ZaoJia.Common.Extensions.MathExtension.StringToDecimal(pp.ValueAsString);
                    }
                    break;
                case "招投标报费文件":
                    // Answering No sets BolCancelChange_ZY and restores the earlier value. The change
                    // event raised by that restore then skips the confirmation and only clears the
                    // flag, so one confirmation is asked per user change.
                    if (!BolCancelChange_ZY)
                    {
                        // On Yes, ur is cleared and ChangeZyToJjcx is called with the chosen text.
                        if (MessageBox.Show("确定使用的专业类别为" + pp.ValueAsString + "？", "问题提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            _vm2013.gongchengView.vm.Dwgc_property.ur.Clear();

                            _vm2013.gongchengView.vm.ChangeZyToJjcx(pp.ValueAsString);
                        }
                        else
                        {
                            BolCancelChange_ZY = true;
                            pp.Value = strOldValue;
                        }
                       
                    }
                    else
                        BolCancelChange_ZY = false;
                    break;
                default:
                    break;
            }

            // A full recalculation runs only when a flagged field changed and the project view's
            // selected tab is not the first one (index 0).
            if (BolHz && _vm2013.gongchengView.Tab_GC.SelectedIndex != 0)
            {
                _vm2013.gongchengView.vm.xmProject_Data.cal.CalAll(_vm2013.gongchengView.vm.Dwgc_property.GcGuid, false, true);
            }




            // The status pane is refreshed after every change, whatever the row.
            _vm2013.gongchengView.vm.main.vm.UpdateStatusPane();//工况显示
        }

        /// <summary>
        /// Maps a category key to its numbered display label; unknown keys get an empty label.
        /// </summary>
        private string TransPropertyEnglish(string strName)
        {
            switch (strName)
            {
                case "BasicInfo":
                    return "0、工程信息";
                case "EngineeringQuantityList":
                    return "1、工程量清单";
                case "工作量两算对比表(投资表) - 副本":
                    return "2、子目计算公式";
                case "造价文件1":
                    return "3、建设项目概要表";
                case "工程造价表1":
                    return "4、单位工程费用表2010";
                case "SingleConstructionProjectCostTable":
                    return "5、单项工程费用表";
                case "工程造价表2":
                    return "6、单位工程费用表2013";
                case "ProjectSummarySheet":
                    return "7、工程汇总表";
                case "取费说明":
                    return "8、建设项目费用表";
                case "工程量":
                    return "9、静态投资汇总表";
                default:
                    return "";
            }

        }



        /// <summary>
        /// Sets only the row's Description, from the GcxxBm entry whose Bh equals the code; no
        /// match clears it.
        /// </summary>
        private void Gets_Set_XM_GCZL_ValueTemplate(PropertyGridPropertyItem pp, string strCode)
        {
            XtSet_Gcxx mx = GlobalZaoJia.gSet.GcxxBm.FirstOrDefault(h => h.Bh == strCode);
            if (mx == null)
            {
                pp.Description = "";
            }
            else
            {
                pp.Description = mx.Description;
            }
        }



        #region 保存工程信息字段

        /// <summary>
        /// 保存工程信息,为Frm_2013工程信息或2012服务
        /// </summary>
        public void SaveGcxxValues()
        {


            // If ZJFLB differs from the snapshot taken in LoadSelection, the snapshot is updated
            // and ChaZhaoDuiYingDingE runs once; an exception from it is caught and dropped, so
            // saving continues.
            string TzbfChange = _vm2013.gongchengView.vm.Dwgc_property.GetValue(_vm2013.gongchengView.vm.Dwgc_property.GcGuid, "ZJFLB");
            if (TzbfCopy != TzbfChange)
            {
                TzbfCopy = TzbfChange;
                try
                {
                    _vm2013.gongchengView.vm.fbfxdeview.vm.ChaZhaoDuiYingDingE();
                }
                catch
                {
                }
            }
          

            #region  保存工程信息 



            Dictionary<string, List<_Property>>.ValueCollection v;

            v = _vm2013.gongchengView.vm.Dwgc_property.DicProperty.Values; //取得Value的集合

            // Same selection as in LoadSelection: the Lb 4 properties of the first list.
            IEnumerable<_Property> result = v.ElementAt(0).Where(h => h.Lb == 4);

            foreach (var item2 in result)
            {

                foreach (PropertyGridCategoryItem pm in _vm2013.ProgGCXX.Items)
                {

                    IEnumerable<IDataAccessor> pm2 = pm.Accessors.Where(h => h.DisplayName == item2.Mc);

                    // A name found in more than one category is saved once per category; within a
                    // category only the first match is saved.
                    if (pm2.Count() > 0)
                    {

                        PropertyGridPropertyItem pp = (PropertyGridPropertyItem)pm2.ElementAt(0);
                        // Null or empty values are not saved, and 取费说明 and 评标价 are never saved.
                        if (pp.Value != null && pp.Value.ToString() != "")
                        {

                            if (item2.Mc != "取费说明" && item2.Mc != "评标价")
                            {

                                gcxxDb.AddGcxx(item2.Bm, item2.Mc, pp.Value.ToString());
                            }
                        }


                    }
                }


            }



            #region 子项
                // Runs whether or not IsXm is set. Values are saved under the row's own Mc, while
                // LoadSelection reads the 工程类别 and 专业类别 options under other names.
                v = _vm2013.gongchengView.vm.xmProject_Data.gGcList[0].DicProperty.Values;  //取得Value的集合

                foreach (List<_Property> itemming in v)
                {
                    IEnumerable<_Property> resultmx = itemming.Where(h => h.Lb == 4);
                    foreach (var ResultMx in resultmx)
                    {
                        foreach (PropertyGridCategoryItem pm in _vm2013.ProgGCXX.Items)
                        {

                            IEnumerable<IDataAccessor> pmStand = pm.Accessors.Where(h => h.DisplayName == ResultMx.Mc);
                            if (pmStand.Count() > 0)
                            {
                                PropertyGridPropertyItem pp = (PropertyGridPropertyItem)pmStand.ElementAt(0);
                                if (pp.Value != null && pp.Value.ToString() != "")
                                {
                                    if (ResultMx.Mc != "取费说明" && ResultMx.Mc != "评标价") gcxxDb.AddGcxx(ResultMx.Bm, ResultMx.Mc, pp.Value.ToString());
                                }
                            }


                        }
                    }
                }

            #endregion 工程信息
            #endregion


        }
        #endregion



        public void Dispose()
        {
        }

       
    }
}
