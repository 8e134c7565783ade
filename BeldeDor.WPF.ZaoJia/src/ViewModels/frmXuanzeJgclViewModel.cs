/*
 * Backs a window for maintaining a list of EmployerMaterialItem rows (ListJgcl, shown in dg_jgcl)
 * next to a filtered list of summary RcjRecord rows (ListRcj, shown in dg_cl). Both lists come
 * from the unit project data reached through gongchengView.vm.Dwgc_property. The constructor wires
 * all grid, button and popup handlers, and OnLoaded fills the lists once through LoadForm. Most
 * editing commands change gGchz.gDicJgcl directly, push an UndoRedoData or UndoRedoRcjHz snapshot
 * onto the shared undo manager and set gDicIsCal. A lock toggle blocks those commands and cell
 * edits. Ctrl+Z/Ctrl+Y act only when the top stack entry carries ZGJCL data.
 */
#region usings

using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Views.Rcjhz;
using BeldeDor.WPF.ZaoJia.Views.Func;
using System.ComponentModel;
using BeldeDor.WPF.ZaoJia.Views.Qtxm;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Models.GcDatas;

#endregion

namespace BeldeDor.WPF.ZaoJia.ViewModels
{		
		/// <summary>
		/// Keeps little state of its own: the window, the two bound lists, the pending undo records
		/// and the edit bookkeeping. The material rows themselves live in the unit project's gGchz
		/// collections, so after XianShijgcl ListJgcl is the same collection instance as gDicJgcl.
		/// </summary>
		public class frmXuanzeJgclViewModel:ModelBase, IDisposable
		{
				#region 定义
				/// <summary>
				/// The window whose controls every handler reads and writes directly; set once in
				/// the constructor.
				/// </summary>
				private frmXuanzeJgcl _ucjgcl;
				
				/// <summary>
				/// Set to true at the end of LoadForm; OnLoaded checks it so a repeated Loaded
				/// event does not rebuild the lists.
				/// </summary>
				public bool BolXianShi;

				/// <summary>
				/// The unit project's shared undo manager (Dwgc_property.ur); btnUndo and
				/// btnRestore only look at the first entry of its stacks before delegating to it.
				/// </summary>
				public UndoRedo UndoManager;
				private ObservableCollection<RcjRecord> _ListRcj;
				public ObservableCollection<RcjRecord> ListRcj
				{
					set
					{
						if (_ListRcj != value)
						{
							_ListRcj = value;
							OnPropertyChanged("ListRcj");
						}
					}
					get
					{
						return _ListRcj;
					}
				}
				/// <summary>
				/// After XianShijgcl this holds the gDicJgcl instance itself, so Add, Insert and
				/// Remove on gDicJgcl reach the grid without reassigning the property.
				/// </summary>
				private ObservableCollection<EmployerMaterialItem> _ListJgcl;
				public ObservableCollection<EmployerMaterialItem> ListJgcl
				{
					set
					{
						if (_ListJgcl != value)
						{
							_ListJgcl = value;
							OnPropertyChanged("ListJgcl");
						}
					}
					get
					{
						return _ListJgcl;
					}
				}

				/// <summary>
				/// Kept in step with the dg_jgcl selection by a lambda wired in the constructor;
				/// read by dg_jgcl_SelectionChanged, ChaCaiLiao and SelectZeroSl.
				/// </summary>
				private EmployerMaterialItem _SelJgcl;
				public EmployerMaterialItem SelectedJgcl
				{
					set
					{
						if (_SelJgcl != value)
						{
							_SelJgcl = value;
							OnPropertyChanged("SelectedJgcl");
						}
					}
					get
					{
						return _SelJgcl;
					}
				}
				/// <summary>
				/// Rebuilt by each add, insert, delete, import or lookup command; it holds the
				/// snapshot that the command pushes onto the undo stack.
				/// </summary>
				private UndoRedoData _urdata;  
				/// <summary>
				/// Created in dg_jgcl_BeginningEdit and in btnToZGCL_Click, then completed by the
				/// matching handler. ModifIySameRcjHz appends to whichever instance is current, so
				/// this field must be set before that method runs.
				/// </summary>
				private UndoRedoRcjHz _urdatarcj;

				/// <summary>
				/// Cell text captured when an edit starts. At edit end it lets no-op edits be
				/// skipped, restores a rejected Bh, and rebuilds the pre-edit RcjRecord identity.
				/// </summary>
				private string _OldValue;
				/// <summary>
				/// Used only by _UpdateXh to renumber gDicJgcl after inserts, deletes and copies.
				/// </summary>
				private QtxmFunctions _qtxm;

				/// <summary>
				/// 是否正在编辑单元格，在开始编辑时设置
				/// </summary>
				private bool _IsEditCell;

				/// <summary>
				/// 打开窗口时撤销栈顶的命令
				/// </summary>
				private CmdNamaChange _UndoName;

				/// <summary>
				/// 打开窗口时的工程项目，窗口激活时恢复
				/// </summary>
				private XmProject_Data _XmProjectData;
				/// <summary>
				/// Detail window opened by OpenRcjDetail; ShowDyde does nothing while it is null or
				/// no longer shown.
				/// </summary>
				private frmChaKanRCJFB _ucRcjfb;
				#endregion

				#region 构造
				/// <summary>
				/// UndoManager is assigned before _UndoStack is read further down, because that
				/// read goes through it.
				/// </summary>
				public frmXuanzeJgclViewModel(frmXuanzeJgcl _ucjgcl)
				{
						this._ucjgcl = _ucjgcl;
						_qtxm = new QtxmFunctions();
						BolXianShi = false;
						_UndoName = null;
						_XmProjectData = null;
						_ucRcjfb = null;
						_ucjgcl.Loaded += OnLoaded;
						_ucjgcl.Closing += OnClosing;
						// Both grids use row-range selection, so SelectedItems can hold several
						// rows for ShanChu and btnToZGCL_Click.
						this._ucjgcl.dg_jgcl.SetFgDefault(SelectionMode.RowRange);
						this._ucjgcl.dg_cl.SetFgDefaultShowNum(SelectionMode.RowRange);
						UndoManager = _ucjgcl.gongchengView.vm.Dwgc_property.ur;
						ListRcj = new ObservableCollection<RcjRecord>();
						ListJgcl = new ObservableCollection<EmployerMaterialItem>();
						this._ucjgcl.dg_cl.SelectionChanged += dg_cl_SelectionChanged;
						this._ucjgcl.dg_cl.DoubleClick += dg_cl_DoubleClick;
						// This lambda is added before dg_jgcl_SelectionChanged, and handlers run
						// in the order they were added, so that handler already sees the new
						// SelectedJgcl.
						this._ucjgcl.dg_jgcl.SelectionChanged += (s, e) => SelectedJgcl = this._ucjgcl.dg_jgcl.SelectedItem as EmployerMaterialItem;
						this._ucjgcl.dg_jgcl.SelectionChanged += dg_jgcl_SelectionChanged;
						this._ucjgcl.dg_jgcl.BeginningEdit += dg_jgcl_BeginningEdit;
						this._ucjgcl.dg_jgcl.CellEditEnded += dg_jgcl_CellEditEnded;
						_ucjgcl.PreviewKeyDown += UserControl_KeyUp;
						_ucjgcl.Activated += _ucjgcl_Activated;
		                //查询选择修改撤销的命令
		                if (UndoManager._UndoStack.Count > 0)
		                {
		                    // Remembers the undo entry that was on top when the window opened.
		                    _UndoName = UndoManager._UndoStack[0];
		                }

		                _ucjgcl.btnxz.Click += btnxz_Click;
						this._ucjgcl.btncr.Click += btncr_Click;
						this._ucjgcl.btnsc.Click += btnsc_Click;
						this._ucjgcl.btnlock.Click += ToggleLock;
						this._ucjgcl.btnToZGCL.Click += btnToZGCL_Click;
						this._ucjgcl.btnQZDY.Click += btnqzdy_Click;
						this._ucjgcl.btndyqd.Click += (s, e) => OpenRcjDetail(1);
						this._ucjgcl.btnccl.Click += (s, e) => ChaCaiLiao();
						this._ucjgcl.PopUpAdd.Click += (s, e) => XinZeng();
						this._ucjgcl.PopUpInsert.Click += (s, e) => InsertJgclRow();
						this._ucjgcl.PopUpDelete.Click += (s, e) => ShanChu();
						this._ucjgcl.PopUpRecept.Click += (s, e) => RepeatJieShouFBRCL_Zb();
						this._ucjgcl.PopUpExcel.Click += (s, e) => DaoRufromExcel();
						this._ucjgcl.PopUpSelectZeroSl.Click += (s, e) => SelectZeroSl();
						this._ucjgcl.RcjChaXun.BtnChaXun.Click += btn_Search_Click;
						this._ucjgcl.RcjChaXun.TxtSearch.KeyUp += TxtSearch_KeyUp;
						// Custom cell factories control how each grid draws its cells; the
						// argument 2 is passed to ZgjCellFactory unchanged.
						this._ucjgcl.dg_cl.CellFactory = new ClCellFactory();
						this._ucjgcl.dg_jgcl.CellFactory = new ZgjCellFactory(2);
						this._ucjgcl.dg_cl.AllowSorting = true;

						// Captures the project that is active at open time so _ucjgcl_Activated
						// can restore it whenever this window regains focus.
						_XmProjectData = GlobalZaoJia.gActiveXm;
				}

				/// <summary>
				/// Answering No sets Cancel, so the window stays open. Answering Yes recalculates
				/// the unit project identified by GcGuid through the project captured at
				/// construction, and the window then closes.
				/// </summary>
				private void OnClosing(object sender, CancelEventArgs e)
				{
						MessageBoxResult rs = MessageBox.Show("选择计工材料是否保存？",MessageCaption.Text,MessageBoxButton.YesNo,MessageBoxImage.Question);
						if(rs == MessageBoxResult.No)
						{
								e.Cancel = true;
						}else
						{
								_XmProjectData.cal.CalAll(_ucjgcl.gongchengView.vm.Dwgc_property.GcGuid,false,true);
						}
				}

				/// <summary>
				/// Points the global active project back at this window's project. Later calls such
				/// as ModifIySameRcjHz, which go through GlobalZaoJia.gActiveXm, then work on the
				/// right data even if another window changed it. Failures are logged and shown
				/// instead of thrown.
				/// </summary>
				private void _ucjgcl_Activated(object sender, EventArgs e)
				{
			        try
			        {
			            GlobalZaoJia.gActiveXm = _XmProjectData;
			        }
			        catch (Exception ex)
			        {
			            GlobalZaoJia.WriteLog("激活工程项目出错：" + ex.Message);
			            MessageBox.Show("激活工程项目出错：" + ex.Message);
			        }
				}

				/// <summary>
				/// 加载时默认调用
				/// </summary>
				private void OnLoaded(object sender, RoutedEventArgs e)
				{				
						if(BolXianShi)return;
						LoadForm();
				}

				/// <summary>
				/// 初始画加载数据
				/// </summary>
				public void LoadForm(bool bolShowZg = true)
				{				
						//显示结果材料
						if(bolShowZg){
								XianShijgcl();
						}						
						LoadRcjHz();
						_ucjgcl.dg_jgcl.BiaoJiZGJCL(_ucjgcl.dg_cl,false);
						_ucjgcl.dg_jgcl.Invalidate();
						_ucjgcl.dg_cl.Invalidate();
						BolXianShi = true;
				}

				/// <summary>
				/// 显示已计工材料
				/// </summary>
				public void XianShijgcl()
				{
						// Assigns the collection reference rather than a copy, which is what lets
						// later edits to gDicJgcl show up in the grid.
						ListJgcl = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl;
				}

				/// <summary>
				/// 加载已计算的人材机
				/// </summary>
				private void LoadRcjHz()
				{
						// Both branches keep only rows with RcjLb 2 and a nonzero Sl; the checked
						// ChkZc also limits RcjLbMx to 1 or 2. Rows are sorted by RcjLbMx
						// descending, then Xxj ascending. For example, (1, 5), (2, 9), (1, 3)
						// become (2, 9), (1, 3), (1, 5). The nearest-price search in
						// dg_jgcl_SelectionChanged relies on this ascending Xxj order.
						if (_ucjgcl.ChkZc.IsChecked == true)
						{
								ListRcj = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz.Where(fz => fz.RcjLb == 2 && fz.Sl != 0 && (fz.RcjLbMx == 1 || fz.RcjLbMx == 2)).OrderByDescending(fz => fz.RcjLbMx).ThenBy(fz => fz.Xxj).ToObservableCollection();
						}
						else
						{
								ListRcj = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicRcjHz.Where(fz => fz.RcjLb == 2 && fz.Sl != 0).OrderByDescending(fz => fz.RcjLbMx).ThenBy(fz => fz.Xxj).ToObservableCollection();
						}
				}
				#endregion

				#region Form关闭时的事件
				//判断结果材料是否符合计算要求，不符合删除
				//计算当前节点树的计算值。
				public void UnLoadForm()
				{
						if (_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal == false) return;
						
	              // The loop walks a copy because removing from gDicJgcl (which ListJgcl may
	              // reference) while enumerating that same collection would throw.
	              List<EmployerMaterialItem> list = this.ListJgcl.ToList<EmployerMaterialItem>();
		           _urdata = new UndoRedoData();

		           bool bold = false;
		           foreach (EmployerMaterialItem jg in list)
		           {
		               // The comparison is with string.Empty, so a field that is null does not
		               // count as blank here.
		               if (jg.Bh == string.Empty && jg.Mc == string.Empty && jg.Gg == string.Empty)
		               {
		                   _urdata.AddData(jg, Operate.delete, false, NeedCal.ibaocun);
		                   _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.Remove(jg);
		                   _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
		                   bold = true;
		               }
		           }
		           if (bold)
		           {
		               _urdata.SaveNewState();
		               _ucjgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_urdata, "结果材料增加", "", HuanSuan.jisuan);
		           }
						
						GlobalZaoJia.gActiveXm.cal.CalQtxmSwitch(_ucjgcl.gongchengView.vm.Dwgc_property.GcGuid, 5);
				}
				/// <summary>
				/// 释放资源
				/// </summary>
				public void Dispose()
				{
				}
				#endregion

				#region 选择结果材料中的事件
				private void btnxz_Click(object sender, RoutedEventArgs eventargs)
				{
						XinZeng();
				}
				/// <summary>
				/// 新增
				/// </summary>
				public void XinZeng()
				{
						if(_ucjgcl.btnlock.IsChecked == true)return;
						EmployerMaterialItem item;
						item = CreatIsnertJGCL();
						_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.Add(item);
						item.Xh = _ucjgcl.dg_jgcl.Rows.Count.ToString();
						_urdata = new UndoRedoData(item, Operate.add, false, NeedCal.ibaocun);
						_urdata.SaveNewState();
						_ucjgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_urdata, "结果材料增加", "", HuanSuan.jisuan);
						_ucjgcl.dg_jgcl.SelectedItem = item;
						_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
				}
				private void btncr_Click(object sender, RoutedEventArgs eventargs)
				{
						InsertJgclRow();
				}
				/// <summary>
				/// 插入
				/// </summary>
				public void InsertJgclRow()
				{
						if(_ucjgcl.btnlock.IsChecked == true)return;
						if (_ucjgcl.dg_jgcl.Selection.Row < 0) return;
						EmployerMaterialItem item;
						item = CreatIsnertJGCL();
						_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.Insert(_ucjgcl.dg_jgcl.Selection.Row, item);
						_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
						_UpdateXh();
						_urdata = new UndoRedoData();
						_urdata.AddData(item, Operate.add, false, NeedCal.ibaocun);
						_urdata.SaveNewState();
						_ucjgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_urdata, "结果材料增加", "", HuanSuan.jisuan);
						_ucjgcl.dg_jgcl.SelectedItem = item;
						_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
				}
				/// <summary>
				/// 创建新增材料对象
				/// </summary>
				/// <returns></returns>
				private EmployerMaterialItem CreatIsnertJGCL()
				{
						// Every text field starts as an empty string and every amount as 0. A row
						// left this way is exactly what UnLoadForm deletes.
						EmployerMaterialItem item = new EmployerMaterialItem();
						item.Xh = "";
						item.Bh = "";
						item.Mc = "";
						item.Gg = "";
						item.Dw = "";
						item.Dj = 0;
						item.Sl = 0;
						item.Hj = 0;
						item.DeliveryMode = "";
						item.DeliveryPlace = "";
						item.Bz = "";
						return item;
				}
				private void btnsc_Click(object sender, RoutedEventArgs eventargs)
				{
						ShanChu();
				}

				/// <summary>
				/// 删除
				/// </summary>
				public void ShanChu()
				{
						if(_ucjgcl.btnlock.IsChecked == true)return;
						if (_ucjgcl.dg_jgcl.Selection.Row < 0) return;
						List<EmployerMaterialItem> _list = _ucjgcl.dg_jgcl.SelectedItems.Cast<EmployerMaterialItem>().Select(row => row).ToList();
						// The undo data is built before any Remove so its snapshot holds the rows
						// as they were before the delete.
						_urdata = new UndoRedoData(_list.ToArray(), Operate.delete, true, NeedCal.ibaocun);
						foreach (EmployerMaterialItem item in _list)
						{
								_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.Remove(item);
						}
						_UpdateXh();
						// Re-marks the rows of dg_cl, since the deleted rows may have matched some
						// of them.
						_ucjgcl.dg_jgcl.BiaoJiZGJCL(_ucjgcl.dg_cl,false);
						_urdata.SaveNewState();
						_ucjgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_urdata, "结果材料删除", "", HuanSuan.jisuan);
						_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
				}
				#endregion

				#region 按定额书或补源文件接收人材机
				/// <summary>
				///按定额书或补源文件接收人材机
				/// </summary>
				public void RepeatJieShouFBRCL_Zb()
				{
					
						if(_ucjgcl.btnlock.IsChecked == true)return;

						ucGongChengViewModel cvm;
			            if (!_ucjgcl.gongchengView.vm.SelZbFileGetData()) return;
			            cvm = _ucjgcl.gongchengView.vm;
			            frmXuanZeZhBWJ f = new frmXuanZeZhBWJ(frmXuanZeZhBWJ.m_ZbPath, frmXuanZeZhBWJ.m_ZbTempPath, cvm.Dwgc_property);
			            f.Owner = cvm.main.mainWindow;
			            f.ShowDialog();

			            if (f.strDwgcbh != "")
			            {
			                MessageBoxResult cret = MessageBox.Show("新导入文件?\r\n文件路径:" + frmXuanZeZhBWJ.m_ZbPath + "\r\n单位工程：" + f.strDwgcbh + "\r\n可导入该备用文件。是否继续？", MessageCaption.Text, MessageBoxButton.YesNo, MessageBoxImage.Question);
			                if (cret == MessageBoxResult.No) return;

			                XmlDocument doc = new XmlDocument();
			                // With a null XmlResolver, XmlDocument does not fetch external
			                // resources that the file refers to.
			                doc.XmlResolver = null;
			                doc.Load(frmXuanZeZhBWJ.m_ZbTempPath);
							List<EmployerMaterialItem> itemCachelist = cvm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.ToList();
			                _urdata = new UndoRedoData(itemCachelist.ToArray(), Operate.delete, true, NeedCal.quanbu);

			                ClsZhaoTouBiaoXML.JieShouFBRCLfromZB(doc, f.strDwgcbh, false, cvm.Dwgc_property);

								List<EmployerMaterialItem> item = cvm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.ToList();

								_urdata.AddData(item.ToArray(), Operate.add, true, NeedCal.quanbu);
                            _urdata.SaveNewState();
                            cvm.Dwgc_property.ur.InsertInUnDoRedo(_urdata, "招投标接收结果材料", "", HuanSuan.jisuan);
                            cvm.Dwgc_property.dwgc_data.gDicIsCal = true;
						}
				}
				#endregion

				#region 导入EXCEL文件
				/// <summary>
				/// 导入excel接收定额
				/// </summary>
				public void DaoRufromExcel()
				{
						if(_ucjgcl.btnlock.IsChecked == true)return;
						frmJieShouExcelTSCL frm = new frmJieShouExcelTSCL(_ucjgcl.gongchengView)
						{
								dwgc = _ucjgcl.gongchengView.vm.Dwgc_property,
								intLX = 3
						};
						frm.Owner = _ucjgcl.gongchengView.vm.main;
						frm.ShowDialog();
				}
				#endregion

				/// <summary>
				/// 锁结果材料
				/// </summary>
				/// <returns></returns>
				public void ToggleLock(object sender, ExecuteRoutedEventArgs e)
				{
						_ucjgcl.btnlock.IsChecked = !_ucjgcl.btnlock.IsChecked;
						if(_ucjgcl.btnlock.IsChecked == true)
						{
				            _ucjgcl.btnxz.IsEnabled = false;
				            _ucjgcl.btncr.IsEnabled = false;
				            _ucjgcl.btnsc.IsEnabled = false;
				            _ucjgcl.btnccl.IsEnabled = false;
				            _ucjgcl.btnZDDY.Visibility = System.Windows.Visibility.Collapsed;
				            _ucjgcl.btnQZDY.Visibility = System.Windows.Visibility.Visible;
				            _ucjgcl.btnToZGCL.Visibility = System.Windows.Visibility.Collapsed;
				            _ucjgcl.PopUpAdd.IsEnabled = false;
				            _ucjgcl.PopUpInsert.IsEnabled = false;
				            _ucjgcl.PopUpDelete.IsEnabled = false;
				            _ucjgcl.PopUpRecept.IsEnabled = false;
				            _ucjgcl.PopUpExcel.IsEnabled = false;
            			}else if(_ucjgcl.btnlock.IsChecked == false)
						{
				            _ucjgcl.btnxz.IsEnabled = true;
				            _ucjgcl.btncr.IsEnabled = true;
				            _ucjgcl.btnsc.IsEnabled = true;
				            _ucjgcl.btnccl.IsEnabled = true;
				            _ucjgcl.btnZDDY.Visibility = System.Windows.Visibility.Collapsed;
				            _ucjgcl.btnQZDY.Visibility = System.Windows.Visibility.Collapsed;
				            _ucjgcl.btnToZGCL.Visibility = System.Windows.Visibility.Visible;
				            _ucjgcl.PopUpAdd.IsEnabled = true;
				            _ucjgcl.PopUpInsert.IsEnabled = true;
				            _ucjgcl.PopUpDelete.IsEnabled = true;
				            _ucjgcl.PopUpRecept.IsEnabled = true;
				            _ucjgcl.PopUpExcel.IsEnabled = true;
						}
				}
				/// <summary>
				/// Resizes the newly selected row and refreshes the detail window, if it is open,
				/// for the selected RcjRecord.
				/// </summary>
				private void dg_cl_SelectionChanged(object sender, CellRangeEventArgs e)
				{
						_ucjgcl.dg_cl.AutoSizeRow(e.Row);
						ShowDyde(1);
				}

				/// <summary>
				/// 选择结果材料时定位到对应的人材机
				/// </summary>
				private void dg_jgcl_SelectionChanged(object sender, CellRangeEventArgs e)
				{
						if (_ucjgcl.dg_jgcl.Rows.Count < 1) return;
						if (_ucjgcl.dg_cl.Rows.Count == 0) return;
						if (SelectedJgcl == null) return;
						_ucjgcl.dg_jgcl.AutoSizeRow(e.Row);
						ShowDyde(2);
						RcjRecord rcj = ListRcj.FirstOrDefault(fz => SelectedJgcl != null && (SelectedJgcl.Mc + (string.IsNullOrEmpty(SelectedJgcl.Gg) ? "" : " " + SelectedJgcl.Gg) == fz.Mc && fz.Dw == SelectedJgcl.Dw && fz.Xxj == SelectedJgcl.Dj && fz.RcjLb == 2));
						if (rcj != null)
						{
								// The grid row is found through DataItem rather than the list
								// index because sorting in dg_cl can put rows in a different order
								// than ListRcj.
								_ucjgcl.dg_cl.Select(_ucjgcl.dg_cl.Rows.First(r => r.DataItem == rcj).Index, _ucjgcl.dg_cl.Selection.Column);
						}
						else
						{
								// With no exact match, it picks the nearest price. It takes the
								// first 1-based i whose Xxj is at least Dj and whose RcjLbMx is
								// not 2, then keeps the previous row if that is strictly closer.
								// For example, with Xxj 4, 8, 12 and Dj 9, i is 3, and |12−9|=3 >
								// |8−9|=1, so index 2 (price 8) is chosen. With Dj 10 the
								// distances tie at 2, so index 3 is chosen.
								int index = 0;
								for (int i = 1; i <= ListRcj.Count; i++)
								{
										if (ListRcj[i - 1].Xxj >= SelectedJgcl.Dj && ListRcj[i - 1].RcjLbMx != 2)
										{
												if (i > 1)
												{
														if (Math.Abs(ListRcj[i - 1].Xxj - SelectedJgcl.Dj) > Math.Abs(ListRcj[i - 2].Xxj - SelectedJgcl.Dj))
																index = i - 1;
														else
																index = i;
												}
												else
												{
														index = i;
												}
												break;
										}
								}
								if (index <= ListRcj.Count)
								{
										// When no row qualified, index stays 0 and -1 is passed to
										// Select, so no row is selected.
										_ucjgcl.dg_cl.Select(index > 0 ? _ucjgcl.dg_cl.Rows.First(r => r.DataItem == ListRcj[index - 1]).Index : -1, _ucjgcl.dg_cl.Selection.Column);
								}
						}
				}

				/// <summary>
				/// 按名称查询人材机
				/// </summary>
				private void _SearchRcj()
				{
						foreach (C1.WPF.FlexGrid.Row row in _ucjgcl.dg_cl.Rows)
						{
								row.Visible = true;
								if (_ucjgcl.RcjChaXun.SearchText != _ucjgcl.RcjChaXun.BlankText && _ucjgcl.RcjChaXun.SearchText.Length != 0)
								{
										RcjRecord item = row.DataItem as RcjRecord;
										if (item.Mc.IndexOf(_ucjgcl.RcjChaXun.SearchText, StringComparison.Ordinal) < 0)
										{
												row.Visible = false;
										}
								}
						}
				}

				/// <summary>
				/// Only the Return key starts a search; the button click runs the same search.
				/// </summary>
				private void TxtSearch_KeyUp(object sender, KeyEventArgs e)
				{
						if (e.Key == Key.Return)
						{
								_SearchRcj();
						}
				}

				private void btn_Search_Click(object sender, RoutedEventArgs e)
				{
						_SearchRcj();
				}

				/// <summary>
				/// 查看人材机对应的定额
				/// </summary>
				public void OpenRcjDetail(int intLx)
				{
						if (_ucjgcl.dg_cl.Selection.Row < 0) return;
						if (_ucRcjfb == null || !_ucRcjfb.m_IsShow)
						{
								_ucRcjfb = new frmChaKanRCJFB(_ucjgcl.gongchengView);
								_ucRcjfb.Owner = _ucjgcl;
								ShowDyde(intLx);
								_ucRcjfb.Show();
						}
				}

				/// <summary>
				/// 显示人材机对应的定额
				/// </summary>
				public void ShowDyde(int intLx)
				{
						if (_ucRcjfb == null || !_ucRcjfb.m_IsShow) return;
						if (intLx == 1)
						{
								if (_ucjgcl.dg_cl.Selection.Row < 0) return;
								RcjRecord rcjhz = _ucjgcl.dg_cl.Rows[_ucjgcl.dg_cl.Selection.Row].DataItem as RcjRecord;
								List<int> listYsid = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicDezc.Where(h => rcjhz != null && (h.Mc == rcjhz.Mc && h.Dw == rcjhz.Dw && h.Gg == rcjhz.Gg && h.Dej == rcjhz.Dej && h.RcjLb == rcjhz.RcjLb && h.RcjLbMx == rcjhz.RcjLbMx)).Select(h => h.Ysid).Distinct().ToList();
								_ucRcjfb.m_strbh = rcjhz.Bh;
								_ucRcjfb.m_strmc = rcjhz.Mc;
								_ucRcjfb.m_strdw = rcjhz.Dw;
								_ucRcjfb.m_decdj = rcjhz.Dej;
								_ucRcjfb.m_Rcjlb = rcjhz.RcjLb;
								_ucRcjfb.m_rcjlbmx = rcjhz.RcjLbMx;
								_ucRcjfb.listYsid = listYsid;
								_ucRcjfb.XianshiData();
						}
				}

				/// <summary>
				/// Renumbering is delegated to SortJgclb on gDicJgcl; it runs after each insert,
				/// delete or copy.
				/// </summary>
				private void _UpdateXh()
				{
						_qtxm.SortJgclb(_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl);
				}

				/// <summary>
				/// Copies the selected RcjRecord rows into gDicJgcl. The first row already present
				/// in gDicJgcl or gDicZgjcl (matching on name plus space plus Gg, Dw and price)
				/// stops the loop with a message; rows before it stay added. _bolAdd is shared by
				/// reference, so after one confirmed overwrite prompt, later rows in the same click
				/// are not asked again.
				/// </summary>
				private void btnToZGCL_Click(object sender, RoutedEventArgs e)
				{						
						if(_ucjgcl.dg_cl.Selection.Row<0)return;
						bool _bolAdd = true;
						string _strBh = "";
						List<RcjRecord> items = _ucjgcl.dg_cl.SelectedItems.Cast<RcjRecord>().Select(fz => fz).ToList();
						_urdatarcj = new UndoRedoRcjHz();
						foreach (RcjRecord item in items)
						{
								if (_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.Where(fz => fz.Mc + (string.IsNullOrEmpty(fz.Gg) ? "" : " " + fz.Gg) == item.Mc && fz.Dw == item.Dw && fz.Dj == item.Xxj).ToList().Count > 0)
								{
										MessageBox.Show("[" + item.Bh + "]已经在已经材料里存在，不能重复添加。", MessageCaption.Text, MessageBoxButton.OK, MessageBoxImage.Information);
										break;
								}
								GcZgjclRecord zgjcl = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.FirstOrDefault(fz => fz.Mc + (string.IsNullOrEmpty(fz.Gg) ? "" : " " + fz.Gg) == item.Mc && fz.Dw == item.Dw && fz.Dj == item.Xxj);
								if(zgjcl != null)
								{
									int index = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.IndexOf(zgjcl);
									MessageBox.Show("[" + item.Bh + "]已经在暂估价材料中存在，不能重复添加。" ,MessageCaption.Text,MessageBoxButton.OK,MessageBoxImage.Information);
									break;
								}

								// An empty result means the user declined the overwrite prompt,
								// which also ends the loop.
								_strBh = getNewCLBH(item.Bh, ref _bolAdd);
								if (_strBh == "") break; //break 循环
								//生成RcjHz的复制品
								RcjRecord item2 = new RcjRecord();
								// When a new code was issued, item2 keeps the old identity and the
								// source RcjRecord is renamed. ModifIySameRcjHz then finds the
								// matching gDicDezc rows by that old identity, and TZRcjHzFromRcj
								// applies the renamed record, logging into _urdatarcj.
								if (_strBh != item.Bh)
								{
									item2.Bh = item.Bh;
	                                item2.Mc = item.Mc;
	                                item2.Dw = item.Dw;
	                                item2.Dej = item.Dej;
	                                item2.Xxj = item.Xxj;
	                                item2.Sl = item.Sl;
	                                item2.XHj = item.XHj;
	                                item2.RcjLb = 2;//进入材料库的材料 

									item.Bh = _strBh;
			                        ModifIySameRcjHz(item2, item);
			                        GcDataArrange.TZRcjHzFromRcj(_ucjgcl.gongchengView.vm.xmProject_Data, _ucjgcl.gongchengView.vm.Dwgc_property, item, true, _urdatarcj);
								}

								EmployerMaterialItem jgcl = new EmployerMaterialItem();
								jgcl.Xh = _ucjgcl.dg_jgcl.Rows.Count.ToString();
								jgcl.Bh = _strBh;
								// The name is the text before the first space and Gg is the rest.
								// The Right extension is given Length − Mc.Length − 1, the count
								// of characters after that space. For example, "Steel HRB400 20"
								// (15 characters) gives Mc "Steel" and a count of 9, so Gg is
								// "HRB400 20".
								jgcl.Mc = item.Mc.Split(' ')[0];
								jgcl.Gg = (item.Mc.Split(' ').Count() > 1 ? item.Mc.Right(item.Mc.Length - jgcl.Mc.Length - 1) : "");
			                    jgcl.Dw = item.Dw;
			                    jgcl.Dj = item.Xxj;
			                    jgcl.Sl = item.Sl;
			                    jgcl.Hj = item.XHj;
			                    jgcl.Bz = "";
			                    jgcl.DeliveryMode = "";
			                    jgcl.DeliveryPlace = "";
			                    _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.Add(jgcl);
				                
								// Logged with ObjType.ZGJCL so btnUndo and btnRestore recognise
								// this entry as belonging to this window.
								_urdatarcj.AddData(ObjType.ZGJCL, jgcl, false, null, Operate.add, NeedCal.ibaocun);
						}
						_UpdateXh();
				
			            // All rows copied in one click, plus any dezc renames, are pushed as a
			            // single undo entry.
			            _urdatarcj.SaveNewState();
			            _ucjgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_urdatarcj, "结果材料增加", "", HuanSuan.jisuan);
			            _ucjgcl.dg_jgcl.BiaoJiZGJCL(_ucjgcl.dg_cl,false);
				

				        _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
				}
				/// <summary>
				/// Needs a selected row in both grids. If the two rows differ in Bh, in combined
				/// name (Mc plus space plus Gg), in price (Xxj against Dj) or in Dw, the
				/// replacement dialog opens modally and ListRcj is then reloaded without touching
				/// ListJgcl. Identical rows only get a message.
				/// </summary>
				private void btnqzdy_Click(object sender, RoutedEventArgs e)
				{
					if (_ucjgcl.dg_cl.Selection.Row < 0)
					{
						MessageBox.Show("请先选择要修改的人材机!", MessageCaption.Text, MessageBoxButton.OK, MessageBoxImage.Information);
						return;
					}
					if (_ucjgcl.dg_jgcl.Selection.Row < 0)
					{
						MessageBox.Show("请先选择要修改的结果材料!", MessageCaption.Text, MessageBoxButton.OK, MessageBoxImage.Information);
						return;
					}
					RcjRecord selrcj = _ucjgcl.dg_cl.SelectedItem as RcjRecord;
					EmployerMaterialItem seljg = _ucjgcl.dg_jgcl.SelectedItem as EmployerMaterialItem;

					if (selrcj.Bh != seljg.Bh || selrcj.Mc != seljg.Mc + (string.IsNullOrEmpty(seljg.Gg) ? "" : " " + seljg.Gg) || selrcj.Xxj != seljg.Dj || selrcj.Dw != seljg.Dw)
					{
						frmXuanZeZGJHSFW f = new frmXuanZeZGJHSFW(selrcj,seljg);
						f.Owner = _ucjgcl.gongchengView.vm.main;
						f.ShowDialog();
						LoadForm(false);
					}
					else
					{
						MessageBox.Show("该结果材料与人材机相同，不需要全部替换!", MessageCaption.Text, MessageBoxButton.OK, MessageBoxImage.Information);
						return;
					}

				}

				/// <summary>
				/// Double-clicking a dg_cl row does the same as the copy button unless the lock is
				/// on.
				/// </summary>
				private void dg_cl_DoubleClick(object sender, MouseButtonEventArgs e)
				{
						if (_ucjgcl.btnlock.IsChecked == true) return;
						btnToZGCL_Click(null, null);
				}

				/// <summary>
				/// 将与a相同的定额材料修改为b的名称、单位和定额价
				/// </summary>
				/// <param name="a"></param>
				/// <param name="b"></param>
				/// <returns></returns>
				private bool ModifIySameRcjHz(RcjRecord a, RcjRecord b)
				{
					try
					{
							List<CostItem> dezc = GlobalZaoJia.gActiveXm.gActiveDwgc.dwgc_data.gZhys.gDicDezc.Where(fz=> fz.Mc == a.Mc && fz.Dw == a.Dw && fz.Dej == a.Dej && fz.RcjLb == a.RcjLb).ToList();
								_urdatarcj.AddData(ObjType.Dezc, dezc.ToArray(), true, null, Operate.update, NeedCal.ibaocun);
							foreach(var item in dezc)
							{
								item.Mc = b.Mc;
								item.Dw = b.Dw;
								item.Dej = b.Dej;
							}
				
					}
					catch
					{
						return false;
					}
					return true;
				}


				/// <summary>
				/// 单击时选中值，便于修改时的撤销命令
				/// </summary>
				/// <param name="sender"></param>
				/// <param name="e"></param>
				void dg_jgcl_BeginningEdit(object sender, CellEditEventArgs e)
				{
						C1FlexGrid grid = sender as C1FlexGrid;
			            if (GlobalZaoJia.ActiveFlexGrid != null)
			            {
						            GlobalZaoJia.ActiveFlexGrid.FinishEditing();
						}
						if (_ucjgcl.btnlock.IsChecked == true) e.Cancel = true;
			            _IsEditCell = true;
			            GlobalZaoJia.ActiveFlexGrid = grid;
						if (e.Row >= grid.Rows.Count || e.Row < 0)
						{
								e.Cancel = true;
						}
						else if (e.Column < grid.Columns.Count && e.Column >= 0)
						{
								_OldValue = grid.Cells[e.Row, e.Column]?.ToString();
								EmployerMaterialItem item = _ucjgcl.dg_jgcl.Rows[e.Row].DataItem as EmployerMaterialItem;
								_urdatarcj = new UndoRedoRcjHz(ObjType.ZGJCL, item, false, null, Operate.update, item, NeedCal.ibaocun);
				        }
				}
				/// <summary>
				/// 修改完成事件
				/// </summary>
				/// <param name="sender"></param>
				/// <param name="e"></param>
				void dg_jgcl_CellEditEnded(object sender, CellEditEventArgs e)
				{
	            // An end without a matching start is cancelled. An edit whose text did not change
	            // returns without recording anything.
	            if (!_IsEditCell)
	            {
	                e.Cancel = true;
	                return;
	            }

	            _IsEditCell = false;
						if (_ucjgcl.dg_jgcl.Cells[e.Row, e.Column]?.ToString() == _OldValue)
						{
								return;
						}

						EmployerMaterialItem dataItem = _ucjgcl.dg_jgcl.Rows[e.Row].DataItem as EmployerMaterialItem;
						string ColumnName = _ucjgcl.dg_jgcl.Columns[e.Column].BoundPropertyName;
                        // A new Bh must be unique across other gDicJgcl rows, gDicZgjcl and
                        // gCetzb. On a clash the old code is put back and the 1-based row of the
                        // clash is reported. The gDicJgcl query also returns the edited row
                        // itself, which the loop skips.
                        if (ColumnName == ParserXmlnew.ZaoJia_GC_Jgclb_Bh)
						{
								IEnumerable<EmployerMaterialItem> dejb = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.Where(fz => fz.Bh == dataItem.Bh);
								foreach(EmployerMaterialItem fz in dejb)
								{
										if(fz != _ucjgcl.dg_jgcl.Rows[e.Row].DataItem)
										{
												int num = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.IndexOf(fz);

												MessageBox.Show("材料编号重复,重复行数为第" + (num + 1).ToString() + "行，编号为" + dataItem.Bh + "的材料", MessageCaption.Text, MessageBoxButton.OK, MessageBoxImage.Information);
												dataItem.Bh = _OldValue;
												return;
										}
								}
								GcZgjclRecord dezy = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.FirstOrDefault(fz=> fz.Bh == dataItem.Bh);
								if (dezy != null)
								{
										if (dezy != _ucjgcl.dg_jgcl.Rows[e.Row].DataItem)
										{
												int num = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.IndexOf(dezy);

												MessageBox.Show("单要素暂估价材料编号重复,重复行数为第" + (num + 1).ToString() + "行，编号为" + dataItem.Bh + "的材料", MessageCaption.Text, MessageBoxButton.OK, MessageBoxImage.Information);
												dataItem.Bh = _OldValue;
												return;
										}
								}
								ContractorMaterialItem dezt = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gCetzb.FirstOrDefault(fz => fz.Bh == dataItem.Bh);
								if (dezt != null)
								{
										int num = _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gCetzb.IndexOf(dezt);

										MessageBox.Show("偶然性暂估价材料编号重复,重复行数为第" + (num + 1).ToString() + "行，编号为" + dataItem.Bh + "的材料", MessageCaption.Text, MessageBoxButton.OK, MessageBoxImage.Information);
										dataItem.Bh = _OldValue;
										return;
								}
						}

						string strUnDo = string.Empty;
						// Selects the undo caption for the edited column; edits to any other
						// column return here without an undo entry.
						switch (ColumnName)
						{
								case ParserXmlnew.ZaoJia_GC_Jgclb_Bh:
										strUnDo = "结果材料编号修改";
								break;
								case ParserXmlnew.ZaoJia_GC_Jgclb_Mc:
										strUnDo = "结果材料名称修改";
								break;
								case ParserXmlnew.ZaoJia_GC_Jgclb_Gg:
										strUnDo = "结果材料规格修改";
								break;
								case ParserXmlnew.ZaoJia_GC_Jgclb_Dw:
										strUnDo = "结果材料单位修改";
								break;
								case ParserXmlnew.ZaoJia_GC_Jgclb_Dj:
										strUnDo = "结果材料单价修改";
								break;
								case ParserXmlnew.ZaoJia_GC_Jgclb_DeliveryMode:
										strUnDo = "结果材料供应方式修改";
								break;
								case ParserXmlnew.ZaoJia_GC_Jgclb_DeliveryPlace:
										strUnDo = "结果材料交货地点修改";
								break;
								case ParserXmlnew.ZaoJia_GC_Jgclb_Bz:
										strUnDo = "结果材料备注修改";
								break;
								default:
								return;
						}

						// Edits to these three columns do not affect matching RcjRecord rows, so
						// they are only recorded.
						if (ColumnName == ParserXmlnew.ZaoJia_GC_Jgclb_Bz || ColumnName == ParserXmlnew.ZaoJia_GC_Jgclb_DeliveryMode 
                             || ColumnName == ParserXmlnew.ZaoJia_GC_Jgclb_DeliveryPlace)
						{
								_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
								_urdatarcj.SaveNewState();
								_ucjgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_urdatarcj, strUnDo, "", HuanSuan.jisuan);
						}
						else
						{
		                    // Rebuilds the RcjRecord identity the row had before the edit: the
		                    // current values, with the edited field put back to _OldValue. For
		                    // example, if Gg changed from "P.O 42.5" to "P.O 52.5" on Mc "Cement",
		                    // OldCl.Mc becomes "Cement P.O 42.5".
		                    RcjRecord OldCl = new RcjRecord();
							OldCl.Bh = dataItem.Bh;
	                        OldCl.Mc = dataItem.Mc + (string.IsNullOrEmpty(dataItem.Gg) ? "" : " " + dataItem.Gg);
	                        OldCl.Dw = dataItem.Dw;
	                        OldCl.Dej = dataItem.Dj;
	                        OldCl.Xxj = dataItem.Dj;
	                        OldCl.Sl = 0;
	                        OldCl.XHj = 0;
	                        OldCl.RcjLb = 2;//进入材料库的材料
	                        switch (ColumnName)
	                        {
	                            case ParserXmlnew.ZaoJia_GC_Jgclb_Bh:
	                                OldCl.Bh = _OldValue;
	                                break;
	                            case ParserXmlnew.ZaoJia_GC_Jgclb_Mc:
									OldCl.Mc = _OldValue + (string.IsNullOrEmpty(dataItem.Gg) ? "" : " " + dataItem.Gg);
	                                break;
	                            case ParserXmlnew.ZaoJia_GC_Jgclb_Gg:
									OldCl.Mc = dataItem.Mc + (string.IsNullOrEmpty(_OldValue) ? "" : " " + _OldValue);
	                                break;
	                            case ParserXmlnew.ZaoJia_GC_Jgclb_Dw:
	                                OldCl.Dw = _OldValue;
	                                break;
	                            case ParserXmlnew.ZaoJia_GC_Jgclb_Dj:
	                                // The price column's old text is parsed back into a decimal so
	                                // it can be compared with Xxj.
	                                OldCl.Xxj = decimal.Parse(_OldValue);
	                                break;
	                        }
							
							// Only RcjRecord rows with RcjLb 2 and a nonzero Sl that matched the
							// old identity are offered for update. The question defaults to Yes.
							var Mixlist = ListRcj.Where(fz => fz.Mc == OldCl.Mc && fz.Dw == OldCl.Dw && fz.Xxj == OldCl.Xxj && fz.RcjLb == 2 && fz.Sl != 0);
							var ret = Mixlist.ToList();
							if (ret.Count > 0)
							{
									if (MessageBoxResult.Yes == MessageBox.Show("是否修改对应人材机？", MessageCaption.Text, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes))
									{
											foreach (var item in ret)
											{
		                                        // For each matching row, the fields are recorded for
		                                        // undo first, then the row is given the new name,
		                                        // unit and price. The dezc rows keyed to OldCl are
		                                        // then moved to NowCl, and TZRcjHzFromRcj applies
		                                        // NowCl.
		                                        RcjRecord NowCl = new RcjRecord();
		                                        NowCl.Bh = item.Bh;
												NowCl.Mc = dataItem.Mc + (string.IsNullOrEmpty(dataItem.Gg) ? "" : " " + dataItem.Gg);
		                                        NowCl.Dw = dataItem.Dw ;
		                                        NowCl.Dej = item.Dej;
		                                        NowCl.Xxj = dataItem.Dj ;
		                                        NowCl.Sjfl = item.Sjfl;
		                                        NowCl.Cbffl = item.Cbffl;
		                                        NowCl.Sl = 0;
		                                        NowCl.XHj = 0;
		                                        NowCl.RcjLb = 2;//进入材料库的材料
												List<String> listZiduan = new List<string> { ParserXmlnew.ZaoJia_GC_Jgclb_Bh, ParserXmlnew.ZaoJia_GC_Jgclb_Mc, ParserXmlnew.ZaoJia_GC_Jgclb_Dw, ParserXml.ZaoJia_GC_RcjHz_Sl };
										        _urdatarcj.AddData(ObjType.RCJHZ, item, false, listZiduan, Operate.update, NeedCal.quanbu);
												
		                                        item.Mc = dataItem.Mc + (string.IsNullOrEmpty(dataItem.Gg) ? "" : " " + dataItem.Gg);
		                                        item.Dw = dataItem.Dw;
		                                        item.Dej = item.Dej;
		                                        item.Xxj = dataItem.Dj;
												//同时要调整工料机对应的定额相关属性
					                            ModifIySameRcjHz(OldCl, NowCl);
					                            
												GcDataArrange.TZRcjHzFromRcj(_ucjgcl.gongchengView.vm.xmProject_Data, _ucjgcl.gongchengView.vm.Dwgc_property, NowCl, true, _urdatarcj);
									        }
											
									}
							}
							// The undo entry is pushed whether or not the user agreed to update
							// the matching rows.
							_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
							_urdatarcj.SaveNewState();
							_ucjgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_urdatarcj, strUnDo, "", HuanSuan.jisuan);
						}
				}
				/// <summary>
				/// 查找材料
				/// </summary>
				public void ChaCaiLiao()
				{
					if (_ucjgcl.dg_jgcl.Selection.Row < 0) return;
					string DeKItemBh = string.Empty;
					if (DeKItemBh == "")
					{
					    DeKItemBh = GcDataArrange.GetDekIDbyMc(_ucjgcl.gongchengView.vm.Dwgc_property.GetValue(ParserXmlnew.ZaoJia_XM_Dwgc_JcsjList_Jckmc, ParserXmlnew.ZaoJia_XM_Dwgc_JcsjList_Jckyszwj));
					}
					if (DeKItemBh == "")  //定额jcs没有
					{
						MessageBox.Show("没找到JCS定额书！", MessageCaption.Text, MessageBoxButton.OK, MessageBoxImage.Warning);
						return;
					} else if (!GcDataArrange.IsDeFileExist(DeKItemBh))
					{
						MessageBox.Show("没找到JCS定额数据文件！", MessageCaption.Text, MessageBoxButton.OK, MessageBoxImage.Warning);
						return;
					}
						
						StandardQueryWindow _frmChaKanBZKC = new StandardQueryWindow(_ucjgcl.gongchengView);
						_frmChaKanBZKC.m_ChaXunLX = 3;
						_frmChaKanBZKC.m_StrDEKID = DeKItemBh;
						_frmChaKanBZKC.m_IntYSS = 0;
						if (_frmChaKanBZKC.m_StrDEKID == "") return;
						_frmChaKanBZKC.m_StrMCFilter = "";
						_frmChaKanBZKC.TextMC.Text = "";
						_frmChaKanBZKC.Owner = _ucjgcl.gongchengView.vm.main;
						_frmChaKanBZKC.vm.BtnSearch();
						_frmChaKanBZKC.ShowDialog();
						if (_frmChaKanBZKC.m_StrReturn.Length > 0)
						{
			                // Prefers the first detail with PbLb 1 and falls back to the first
			                // detail of any kind.
			                DeRcjDetail item = DbEntrance.getInstance().GetRcjZm(_frmChaKanBZKC.m_StrDEKID, _frmChaKanBZKC.m_StrReturn).FirstOrDefault<DeRcjDetail>(k => k.PbLb == 1);
			                if (item == null)
			                {
			                    item = DbEntrance.getInstance().GetRcjZm(_frmChaKanBZKC.m_StrDEKID, _frmChaKanBZKC.m_StrReturn).FirstOrDefault<DeRcjDetail>();
			                }

							if(item != null)
							{
						         GcDataArrange.SetYgzDej(_ucjgcl.gongchengView.vm.xmProject_Data, _ucjgcl.gongchengView.vm.Dwgc_property, item);
								
								EmployerMaterialItem jgcl = SelectedJgcl;
			                     
			                    bool bl = false;
			                    // With bl false, getNewCLBH never prompts. It may still append a
			                    // "-n" suffix when the code is already used.
			                    string strBh = getNewCLBH(item.Bm, ref bl);
			                    if (strBh.Length > 0)
			                    {
			                        _urdata = new UndoRedoData(jgcl, Operate.update, false, NeedCal.ibaocun);
			                        jgcl.Bh = strBh;
									jgcl.Mc = item.Mc;
									jgcl.Gg = "";
									jgcl.Dw = item.Dw;
									jgcl.Dj = item.Dj;
			                        // The total is recomputed from the new price and the existing
			                        // quantity; for example, Dj 12.5 and Sl 4 give Hj 50.
			                        jgcl.Hj = jgcl.Dj * jgcl.Sl;
			                        _urdata.SaveNewState();
			                        _ucjgcl.gongchengView.vm.Dwgc_property.ur.InsertInUnDoRedo(_urdata, "结果材料修改", "", HuanSuan.jisuan);
			                        _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gDicIsCal = true;
			                     }
							}
						}
				}

				/// <summary>
				/// 根据编号获取新的编号，编号为*-1
				/// </summary>
				private string getNewCLBH(string _Cols, ref bool bolwarning)
				{
						try
						{
								bool bol = false;
								int intMax = -1;
								string strValue = "";
			                    string strCLBH = _Cols ;
			                    if (strCLBH == "") strCLBH = "KCL";
								strCLBH = strCLBH.Trim();
                                if (_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.ToList().Where(fz => fz.Bh == strCLBH).ToList().Count > 0)
								{
										bol = true;
										if (intMax == -1) intMax = 0;
										if (bolwarning)
										{
						                     MessageBoxResult cret =  MessageBox.Show("已存在结果材料 [" + strCLBH + "] 是否覆盖其他相同编号的材料？", MessageCaption.Text, MessageBoxButton.YesNo, MessageBoxImage.Question);
						                    if (cret == MessageBoxResult.No) 
						                    {
								                return "";
						                     }
										     bolwarning = false;
										}
								}

	                             if (_ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.ToList().Where(fz => fz.Bh == strCLBH).ToList().Count > 0)
								{
										bol = true;
										if (intMax == -1) intMax = 0;
										if (bolwarning)
										{
                                         MessageBoxResult cret = MessageBox.Show("已存在单要素暂估价材料 [" + strCLBH + "] 是否覆盖其他相同编号的材料？", MessageCaption.Text, MessageBoxButton.YesNo, MessageBoxImage.Question);
                                            if (cret == MessageBoxResult.No) 
                                            {
								                return "";
                                             }
										     bolwarning = false;
										}
								}
                                if (bol)
								{
										foreach (GcZgjclRecord f in _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicZgjcl.Where(fz=>fz.Bh.IndexOf(strCLBH) == 0)) {
												strValue = f.Bh.Trim();
												// For base "C01" and existing codes "C01", "C01-2"
												// and "C01-7", the suffixes "", "2" and "7" parse to
												// 0, 2 and 7, so the result is "C01-8". A longer
												// code such as "C012" also starts with the base and
												// counts as suffix 2.
												strValue = strValue.Substring(strCLBH.Length, strValue.Length - strCLBH.Length);
												strValue = strValue.Replace("-", "");
												int _intValue = 0;

												int.TryParse(strValue, out _intValue);
												if (intMax < _intValue)
												{
														intMax = _intValue;
												}
										}
										foreach (EmployerMaterialItem f in _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gDicJgcl.Where(fz=>fz.Bh.IndexOf(strCLBH) == 0)) {
												strValue = f.Bh.Trim();
												strValue = strValue.Substring(strCLBH.Length, strValue.Length - strCLBH.Length);
												strValue = strValue.Replace("-", "");
												int _intValue = 0;

												int.TryParse(strValue, out _intValue);
												if (intMax < _intValue)
												{
														intMax = _intValue;
												}
										}
										foreach (ContractorMaterialItem f in _ucjgcl.gongchengView.vm.Dwgc_property.dwgc_data.gGchz.gCetzb.Where(fz=>fz.Bh.IndexOf(strCLBH) == 0))
										{
												strValue = f.Bh.Trim();
												strValue = strValue.Substring(strCLBH.Length, strValue.Length - strCLBH.Length);
												strValue = strValue.Replace("-", "");
												int _intValue = 0;

												int.TryParse(strValue, out _intValue);
												if (intMax < _intValue)
												{
														intMax = _intValue;
												}
										}
								}
								if(bol)
								{
										return strCLBH + "-" + (intMax + 1).ToString();
								}
								return strCLBH;
						}
						catch
						{
								throw;
						}
				}
				
				//选择第一个计算为0的结果材料
				public void SelectZeroSl()
				{
						for (int i = 0; i < this.ListJgcl.Count; i++)
						{
								if (this.ListJgcl[i].Sl == 0)
								{
										this.SelectedJgcl = this.ListJgcl[i];
										_ucjgcl.dg_jgcl.SelectedItem = this.ListJgcl[i];
										break;
								}
						}
				}

				#region 撤销、重做

				//撤销
				public void btnUndo()
				{					
						bool bolUndo = false;
						if(UndoManager._UndoStack.Count>0)
						{
							var undoform = UndoManager._UndoStack[0].ur as UndoRedoData;
							if(undoform == null)
							{
								var undorcj = UndoManager._UndoStack[0].ur as UndoRedoRcjHz;
								if (undorcj != null && undorcj.m_DataList.Any(h => h.Lx == ObjType.ZGJCL))
								{
									bolUndo = true;
								}
							}else
							{
								if (undoform.m_DataList.Any(h => h.Lx == ObjType.ZGJCL))
								{
									bolUndo = true;
								}
							}
						}
						if(!bolUndo)return;
						UndoManager.Undo(1);
				}
				//重做
				public void btnRestore()
				{					
						bool bolRedo = false;
						if(UndoManager._RedoStack.Count>0)
						{
							var redoform = UndoManager._RedoStack[0].ur as UndoRedoData;
							if(redoform != null)
							{
								if (redoform.m_DataList.Any(h => h.Lx == ObjType.ZGJCL))
								{
									bolRedo = true;
								}
							}else
							{
								var redorcj = UndoManager._RedoStack[0].ur as UndoRedoRcjHz;
								if (redorcj != null && redorcj.m_DataList.Any(h => h.Lx == ObjType.ZGJCL))
								{
									bolRedo = true;
								}
							}
						}
						if(!bolRedo)return;
						UndoManager.Redo(1);
				}

				/// <summary>
				/// Wired to PreviewKeyDown, so Ctrl+Z and Ctrl+Y are caught before the grids see
				/// them. A pending grid or property-grid edit is committed first, so its own undo
				/// entry exists before undo or redo runs. The key is marked handled even when
				/// nothing is undone.
				/// </summary>
				private void UserControl_KeyUp(object sender, KeyEventArgs e)
				{
						if (e.KeyboardDevice.IsKeyDown(Key.LeftCtrl) || e.KeyboardDevice.IsKeyDown(Key.RightCtrl))
						{
								switch (e.Key)
								{
										case Key.Z:
						            if (GlobalZaoJia.ActiveFlexGrid != null)
						            {
						                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
						            }
						            if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
						            {
						                GlobalZaoJia.ActivePropertyGrid.Focus();
						                GlobalZaoJia.PropertyGridEditing = false;
						            }
												btnUndo();
												e.Handled = true;
												break;
										case Key.Y:
						            if (GlobalZaoJia.ActiveFlexGrid != null)
						            {
						                GlobalZaoJia.ActiveFlexGrid.FinishEditing();
						            }
						            if (GlobalZaoJia.ActivePropertyGrid != null && GlobalZaoJia.PropertyGridEditing)
						            {
						                GlobalZaoJia.ActivePropertyGrid.Focus();
						                GlobalZaoJia.PropertyGridEditing = false;
						            }

												btnRestore();
												e.Handled = true;
										break;
								}
				
						}
				}
				#endregion
				#region 定义方法
				/// <summary>
				/// Closing the window goes through OnClosing, so the save question and
				/// recalculation still apply.
				/// </summary>
				public void BtnOk_Click()
				{
						_ucjgcl.Close();
				}
				#endregion
		}
}
