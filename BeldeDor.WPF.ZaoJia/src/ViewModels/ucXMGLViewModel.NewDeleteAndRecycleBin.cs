/*
 * Manages the project tree's project-information property grid and a file-based recycle bin for
 * tree entries. LoadSelection fills the grid's dropdown choices from stored values, and
 * selectionsValidate writes non-empty edited values back. DeleteGc turns each selected leaf entry
 * (Lb 3) into a standalone project file in a data subfolder; LoadHszGc rebuilds the shared
 * GlobalZaoJia.g_AppVar.RecycleBin list from those files. RepHszGc reads such files back into the
 * open project, while DelHszGc and ClearHszGc remove them. Each method that changes recycle-bin
 * files ends with LoadHszGc so the list matches the folder.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.PropertyGrid;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.DbDatas;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels {
	public partial class ucXMGLViewModel : ModelBase, IDisposable {
		#region 构造
		/// <summary>
		/// Compares key against a fixed series of looked-up strings and returns the lookup paired
		/// with the first match; any key that matches none yields an empty string.
		/// </summary>
		private string LocalizeKey(string key) {
			if (key == StringTable.StringLookup.GetString(23758))
				return StringTable.StringLookup.GetString(31400);
			if (key == StringTable.StringLookup.GetString(13006))
				return StringTable.StringLookup.GetString(31412);
			if (key == StringTable.StringLookup.GetString(31476))
				return StringTable.StringLookup.GetString(31582);
			if (key == StringTable.StringLookup.GetString(31488))
				return StringTable.StringLookup.GetString(31594);
			if (key == StringTable.StringLookup.GetString(31504))
				return StringTable.StringLookup.GetString(31610);
			if (key == StringTable.StringLookup.GetString(31516))
				return StringTable.StringLookup.GetString(31622);
			if (key == StringTable.StringLookup.GetString(31528))
				return StringTable.StringLookup.GetString(31634);
			if (key == StringTable.StringLookup.GetString(31542))
				return StringTable.StringLookup.GetString(31648);
			if (key == StringTable.StringLookup.GetString(137108))
				return StringTable.StringLookup.GetString(51766);
			if (key == StringTable.StringLookup.GetString(31554))
				return StringTable.StringLookup.GetString(31664);
			if (key == StringTable.StringLookup.GetString(31570))
				return StringTable.StringLookup.GetString(31680);
			return "";
		}

		/// <summary>
		/// Holds nothing to release, so disposing has no effect.
		/// </summary>
		public void Dispose() {
		}
		#endregion

		#region 普通方法
		/// <summary>
		/// Uses the Description of the first GcxxBm entry whose PropertyName equals strBm, or a
		/// fixed looked-up string when none matches.
		/// </summary>
		static void SetItemDescription(PropertyGridItem row, string strBm) {
			var bmList = GlobalZaoJia.gSet.GcxxBm.Where(m => m.PropertyName == strBm);
			row.Description = bmList.Any() ? bmList.ElementAt(0).Description : StringTable.StringLookup.GetString(18458);
		}
		/// <summary>
		/// 设置工程信息属性面板下拉菜单项
		/// </summary>
		public void LoadSelection() {
			//工程信息典指
			var gcxxList = dbData.GetGcxx();
			// Only the first gGcList entry of the open project is read, so the list must hold at
			// least one entry.
			Dictionary<string, List<_Property>>.ValueCollection vcValues =
				projectView.Xmpage.GetXm().gGcList[0].DicProperty.Values;
			//通过for循环来判断工程信息属性面板，给每个选项设置下拉菜单项
			foreach (List<_Property> _properties in vcValues) {
				// Only editable properties get dropdown choices.
				var resultmxList = _properties.Where(m => m.CanEdit);
				foreach (var resultmx in resultmxList) {
					// 遍历工程信息属性面板类别
					foreach (PropertyGridCategoryItem item in propertyGrid.Items) {
						// strMc is the name used to query gcxxList; two names are remapped here,
						// while the grid row is still matched by the unmapped resultmx.Mc, so that
						// row shows the remapped name's values.
						var strMc = resultmx.Mc;
						if (strMc == StringTable.StringLookup.GetString(31104)) {
							strMc = StringTable.StringLookup.GetString(30994);
						}
						if (strMc == StringTable.StringLookup.GetString(79660)) strMc = StringTable.StringLookup.GetString(31064);
						var pgraySelection = item.Accessors.Where(m => m.DisplayName == resultmx.Mc);
						if (pgraySelection.Any()) {
							//获取该列
							var propgraySelection = (PropertyGridPropertyItem)pgraySelection.ElementAt(0);
							// Built fresh on each match, so a row with no stored values gets an
							// empty choice list that replaces any earlier one; duplicates and
							// gcxxList order are kept.
							var listsel = new List<string>();
							foreach (XtSet_Gcxx drXtSet_Gcxx in gcxxList.Where(m => m.PropertyName == strMc)) {
								listsel.Add(drXtSet_Gcxx.ShuZhi);
							}

							propgraySelection.StandardValues = listsel;
						}
					}
				}
			}
		}
		/// <summary>
		/// 验证工程信息属性面板选项  效检码生成
		/// </summary>
		public void selectionsValidate() {
			// Does nothing until the grid exists.
			if (propertyGrid == null) return;
			Dictionary<string, List<_Property>>.ValueCollection vcValues =
				projectView.Xmpage.GetXm().gGcList[0].DicProperty.Values;
			//通过for循环来判断工程信息属性面板，给每个选项设置下拉菜单项
			foreach (List<_Property> _properties in vcValues) {
				var resultmxList = _properties.Where(m => m.CanEdit);
				foreach (var resultmx in resultmxList) {
					// 遍历工程信息属性面板类别
					foreach (PropertyGridCategoryItem item in propertyGrid.Items) {
						var pgraySelection = item.Accessors.Where(m => m.DisplayName == resultmx.Mc);
						if (pgraySelection.Count() > 0) {
							var propgraySelection = (PropertyGridPropertyItem)pgraySelection.ElementAt(0);
							// Empty values are not stored; each category holding the property
							// writes it once more.
							if (propgraySelection.Value.ToString() != "") {
								// The same two names that LoadSelection remaps are never written
								// back.
								if (resultmx.Mc != StringTable.StringLookup.GetString(79660) && resultmx.Mc != StringTable.StringLookup.GetString(31104)) dbData.AddGcxx(resultmx.Bm, resultmx.Mc, propgraySelection.Value.ToString());
							}
						}
					}
				}

			}
		}
		#endregion
		public void NewDwgc() {
			// A row index below 1 (including no selection) stops here.
			int selectionrowindex = projectView.fgXMTree.Selection.Row;
			if (selectionrowindex < 1) return;
			var newdwgc = new NewDwgcView(projectView.Xmpage.mainWindowView, projectView.Xmpage.GetXm()) {
				Owner = projectView.Xmpage.mainWindowView,
				m_intRow = selectionrowindex
			};
			// ShowDialog blocks until the dialog closes, so the refresh and recalculation below
			// see whatever it added.
			newdwgc.ShowDialog();
			projectView.fgXMTree.Invalidate();
			projectView.Xmpage.GetXm().cal.UpdateDWGCZJ();
		}

		public void DeleteGc() {
			int selectionrowindex = projectView.fgXMTree.Selection.Row;
			if (selectionrowindex < 1) return;
			if (SelectedProject == null) return;
			// Lb 1 entries are never deleted; Lb 2 and Lb 3 rows are handled in the loop.
			if (SelectedProject.Lb == 1) return;
			List<ZaoJia_Property> selectionsByRow = projectView.fgXMTree.SelectedItems.Cast<ZaoJia_Property>()
				.Where(IsRemovableItem).ToList();
			if (!selectionsByRow.Any()) return;
			// delguid becomes true only for a single selected Lb 2 row. Example: a group plus two
			// items selected gives a count of 3, so the group stays and only the two items are
			// recycled.
			var delguid = false;
			if (System.Windows.MessageBox.Show(StringTable.StringLookup.GetString(142484),
				StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.YesNo,
				System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.No) return;
			if (selectionsByRow.Count > 1) {
				delguid = false;
			}
			else {
				if (selectionsByRow[0].Lb == 2) {
					delguid = true;
				}
			}
			// Rows are processed in reverse of SelectedItems order.
			selectionsByRow.Reverse();
			foreach (ZaoJia_Property item in selectionsByRow) {
				var newxm = new XmProject_Data(true);
				if (item.Lb == 2) {
					if (delguid) {
						ListXmtree.Remove(item);
					}
				}
				if (item.Lb == 3) {
					if (IsTabOpen(item)) {
						System.Windows.MessageBox.Show(StringTable.StringLookup.GetString(23016) + item.Mc + StringTable.StringLookup.GetString(142512),
							StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK,
							System.Windows.MessageBoxImage.Exclamation);
						// This stops the whole loop. Rows already recycled earlier in this pass
						// stay removed, and the tree refresh and recalculation below still run.
						break;
					}
					// The recycled file holds three gGcList entries: a clone of the tree root, a
					// clone of the item's parent, then the item itself; RepHszGc reads index 2
					// back.
					XmProject_Data xm = projectView.Xmpage.GetXm();
					//将源项目文件信息复制到创建的文件中
					IninitialXm(xm, newxm);
					//生成新工程 生成工程信息
					ZaoJia_Property infogc = ListXmtree[0].Clone(false);
					newxm.gGcList.Add(infogc);
					//编制指南数据
					infogc = item.Parent.Clone(false);
					newxm.gGcList.Add(infogc);
					//工程属性数据
					newxm.gGcList.Add(item.Clone(false));
					//add初始化新工程造价计算类
					if (newxm.cal == null) {
						newxm.cal = new CostCalculator(newxm);
					}
					newxm.cal.UpdateDWGCZJ();
					//添加到回收站列表
					var path = DirHelper.DataDir + StringTable.StringLookup.GetString(142580);
					var indexofxmlx = xm.m_name.LastIndexOf(StringTable.StringLookup.GetString(19244), StringComparison.Ordinal);
					// The file name joins item.Mc, a separator string, a new Guid and the project
					// extension, so recycling the same name twice gives distinct files; LoadHszGc
					// cuts the display name at the last separator.
					path += StringTable.StringLookup.GetString(23752) + (item.Mc + StringTable.StringLookup.GetString(53600) + Guid.NewGuid() + StringTable.StringLookup.GetString(142602) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt).GetInvalidPath();
					newxm.cal.UpdateDWGCZJ();
					// The item leaves the tree only when serialization reports success.
					if (GcOpenSave.SerializeXmProject(path, newxm, false, false, false)) {
						ListXmtree.Remove(item);
					}
				}
			}
			projectView.fgXMTree.Invalidate();
			projectView.Xmpage.GetXm().cal.UpdateDWGCZJ();
			// If the removal cleared the selection, the first entry after the root is selected
			// when one exists.
			if (SelectedProject == null) {
				if (ListXmtree.Count > 1) {
					SelectedProject = ListXmtree[1];
				}
			}
			// Reloads the recycle list so the new files appear.
			LoadHszGc();
		}
		/// <summary>
		/// 创建新的编制文件
		/// </summary>
		public bool IninitialXm(XmProject_Data xmsource, XmProject_Data xmupdate) {
			// Copies the source's file info and marks the target as not a full project; always
			// returns true.
			xmupdate.m_fileinfo = xmsource.m_fileinfo;
			xmupdate.IsXm = false;
			return true;
		}
		public void ShowHideHsz(object sender) {
			var rbtnHsz = sender as Button;
			// Acts as a toggle: an open pane is closed, otherwise it is docked and its list
			// reloaded, with the tooltip text switched to match.
			if (projectView.DocHSZTree.HasWindows) {
				rbtnHsz.ToolTip = StringTable.StringLookup.GetString(142610);
				projectView.DockHsz.Close();
			}
			else {
				rbtnHsz.ToolTip = StringTable.StringLookup.GetString(142624);
				projectView.DockHsz.Dock(projectView.DocHSZTree, Direction.Content);
				LoadHszGc();
			}
		}
		/// <summary>
		/// 加载回收站
		/// </summary>
		public void LoadHszGc() {
			// Creates the folder on first use so GetFiles has a directory to read.
			var pathHszDir = DirHelper.DataDir + StringTable.StringLookup.GetString(142580);
			if (!Directory.Exists(pathHszDir)) {
				Directory.CreateDirectory(pathHszDir);
			}
			var dyInfoDir = new DirectoryInfo(pathHszDir);
			var listhsz = new ObservableCollection<gHsz>();
			// Matches files by a looked-up pattern plus the project extension, newest creation
			// time first.
			List<System.IO.FileInfo> filesCllect = dyInfoDir.GetFiles(StringTable.StringLookup.GetString(142638) + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt).OrderByDescending(gccollect => gccollect.CreationTime).ToList();
			for (var i = 0; i < filesCllect.Count; i++) {
				var item = filesCllect[i];
				// Every matched file name must contain the separator; the display name is the text
				// before its last occurrence.
				var indexofxmlx = item.Name.LastIndexOf(StringTable.StringLookup.GetString(53600), StringComparison.Ordinal);
				var name = item.Name.Substring(0, indexofxmlx);
				var descript = item.CreationTime.ToShortDateString();
				var timedescript = item.CreationTime.ToShortTimeString();
				// The second column joins the short date and short time in the current culture.
				gHsz dataitem = new gHsz(name, descript + StringTable.StringLookup.GetString(18458) + timedescript, item.FullName);
				listhsz.Add(dataitem);
			}
			// The shared collection is cleared and refilled, so the same instance is kept.
			GlobalZaoJia.g_AppVar.RecycleBin.Clear();
			foreach (gHsz item in listhsz) {
				GlobalZaoJia.g_AppVar.RecycleBin.Add(item);
			}
		}
		public void RepHszGc() {
			if (SelectedProject == null) {
				System.Windows.MessageBox.Show(StringTable.StringLookup.GetString(142646),
					StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK,
					System.Windows.MessageBoxImage.Information);
				return;
			}

			if (SelectedProject.Lb == 1) {
				System.Windows.MessageBox.Show(StringTable.StringLookup.GetString(142668),
					StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.OK,
					System.Windows.MessageBoxImage.Information);
				return;
			}
			if (SelectedHsz == null) return;
			XmProject_Data xm = projectView.Xmpage.GetXm();
			int introw = 0;
			//选择工程列
			if (SelectedProject.Lb == 2) {
				// A group (Lb 2) receives restored entries after its index plus its Count: a group
				// at index 4 with Count 3 gives position 8.
				introw = xm.gGcList.IndexOf(SelectedProject) + SelectedProject.Count + 1;
			}
			if (SelectedProject.Lb == 3) {
				// An item (Lb 3) receives them at its own index, ahead of it.
				introw = xm.gGcList.IndexOf(SelectedProject);
			}
			List<gHsz> shishiList = projectView.fgHSZ.SelectedItems.Cast<gHsz>().Select(m => m).ToList();
			foreach (var item in shishiList) {
				XmProject_Data hszxm = null;
				// A failed read stops the whole pass: entries already restored stay in place, but
				// the recalculation and reload below are skipped.
				if (!GcOpenSave.DeserializeXmProject(item.Path, ref hszxm, true, true, false)) {
					return;
				}
				if (hszxm != null) {
					// Files that CheckFileSameInfo rejects against the open project stay in the
					// bin.
					if (!GcFuctionHelper.CheckFileSameInfo(hszxm, xm)) {
						continue;
					}
					// Index 2 is the item entry written by DeleteGc; it gets a fresh GcGuid.
					hszxm.gGcList[2].GcGuid = Guid.NewGuid().ToString();
					if (SelectedProject.Lb == 2) {
						xm.gGcList.Insert(introw, hszxm.gGcList[2]);
					}
					else if (SelectedProject.Lb == 3) {
						xm.gGcList.Insert(introw, hszxm.gGcList[2]);
					}
					// The next restored entry goes right after the one just inserted, found by its
					// position in ListXmtree.
					introw = ListXmtree.IndexOf(hszxm.gGcList[2]) + 1;
					// A file is deleted only after its entry has been inserted.
					File.Delete(item.Path);
				}
			}
			xm.cal.UpdateDWGCZJ();
			LoadHszGc();
		}
		public void DelHszGc() {
			// A current SelectedHsz is required, but every selected row's file is deleted.
			if (SelectedHsz == null) return;
			if (System.Windows.MessageBox.Show(StringTable.StringLookup.GetString(142708),
				StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.YesNo,
				System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.No) return;
			List<gHsz> selectionsByRow = projectView.fgHSZ.SelectedItems.Cast<gHsz>().Select(m => m).ToList();
			foreach (var item in selectionsByRow) {
				File.Delete(item.Path);
			}
			LoadHszGc();
		}
		public void ClearHszGc() {
			if (System.Windows.MessageBox.Show(StringTable.StringLookup.GetString(142744),
				StringTable.StringLookup.GetString(13110), System.Windows.MessageBoxButton.YesNo,
				System.Windows.MessageBoxImage.Question) == System.Windows.MessageBoxResult.No) return;
			// The list is rebuilt from the folder before the deletion and again after it, so the
			// pane ends up showing what remains on disk.
			LoadHszGc();
			foreach (var item in ListHsz) {
				File.Delete(item.Path);
			}
			LoadHszGc();
		}
	}
}
