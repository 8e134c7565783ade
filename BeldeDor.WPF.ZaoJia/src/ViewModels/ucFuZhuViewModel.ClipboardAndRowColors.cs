/*
 * Handles cut, copy and paste of the ProjectQuantityItem rows shown in the dg_Jss grid, plus row
 * colouring and locking. Cut and copy clear every buffer in GlobalZaoJia.g_CopyDataGcljss and then
 * store the selected row objects in CopyGcljss, keyed by project path plus "-" plus unit GUID.
 * Paste reads the first entry back, copies it through EntityHelper.DeepCopyObjectWithSerializable
 * and inserts the copies into DistributionViewModel.SelectedItem.ListGclJss. Cut and paste adjust
 * J references in the Jss text of lower rows with RegReplaceJSS, rebuild the hierarchy with
 * ResetChildAndParent, recalculate with JiSuanGCL and record an undo entry. Rows are added or
 * removed only when AuxiliaryView.viewKind is 1, and the colour and lock handlers end by
 * repainting every grid row through OperateView.SetOneJssRowColor.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Forms;
using Caliburn.Micro;
using C1.WPF.FlexGrid;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFuZhuViewModel : ModelBase,IDisposable
    {
	    /// <summary>
	    /// Fills the shared buffer exactly as CopyItemsToClipboard does, then removes the selected
	    /// items from the list, but only when viewKind is 1 and a grid row is current. The buffer
	    /// is filled before the row and view checks, so an early return still leaves the selection
	    /// copied.
	    /// </summary>
	    public void CutItems()
	    {
		    if(AuxiliaryView.GongchengliangView.dg_Jss == null)
			    return;
		
		    if(SelectedCostItem == null)
			    return;
            GlobalZaoJia.g_CopyDataGcljss.CopyZhys.Clear();
            GlobalZaoJia.g_CopyDataGcljss.CopyDezc.Clear();
            GlobalZaoJia.g_CopyDataGcljss.CopyGcljss.Clear();
            List<ProjectQuantityItem> lsJss = AuxiliaryView.GongchengliangView.dg_Jss.SelectedItems.Cast<ProjectQuantityItem>().Select(item => item).ToList();
            GlobalZaoJia.g_CopyDataGcljss.CopyGcljss.Add(ConstructionViewModel.xmProject_Data.m_path + "-" + ConstructionViewModel.Dwgc_property.GcGuid, lsJss); //复制构件量的文件名 + 构件guid
		    // With no current row, the method ends as a plain copy.
		    int row = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row;
		    if(row < 0)
			    return;
		    int cellCol = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column;
            // A column of -1 means no column is selected, so focus falls back to the Mc column
            // when the selection is restored.
            if(cellCol == -1)
                cellCol = AuxiliaryView.GongchengliangView.dg_Jss.Columns["Mc"].Index;
            if(AuxiliaryView.viewKind == 1)
            {
	            // A dg_zhys selection at row 0, or no selection at all, ends the cut before
	            // anything is removed.
	            if(ConstructionViewModel.DivisionAnalysisView.dg_zhys.Selection.Row <= 0)
		            return;
                // The undo command is built before any removal and gets SaveNewState after
                // recalculation, so a single 剪切 entry covers the whole cut.
                ConstructionViewModel.DivisionAnalysisView.vm.cmd = new UndoRedoData(ConstructionViewModel.DivisionAnalysisView.vm.SelectedItem, Operate.SETBC, false, NeedCal.No);
				
				ProjectQuantityItem selectGcljss = (AuxiliaryView.GongchengliangView.dg_Jss.Rows[row].DataItem as ProjectQuantityItem);
            	
            	// hasJReference is true when any row from the selected row downward holds a J reference;
            	// without one, the renumbering scan is skipped.
            	bool hasJReference = false;
            	for(int i = row ; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count ; i++)
				{
					ProjectQuantityItem temp = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
					if(temp.Jss.IndexOf("J") >= 0)
					{
						hasJReference = true;
						break;
					}
				}
            	// Walks the selection backwards and finds each item with IndexOf, so row is the
            	// item's position in the list at the moment it is removed.
            	for(int j = lsJss.Count - 1; j >= 0 ; j--)
                {
                	ProjectQuantityItem removeGcljss = lsJss[j];
                	row = DistributionViewModel.SelectedItem.ListGclJss.IndexOf(removeGcljss);
                	if(hasJReference)
                	{
                		// Lower rows have their J references adjusted. For example, with the
                		// removed item at index 2, the text J3) becomes 1), and any remaining J
                		// text goes to RegReplaceJSS with 3 and false, the opposite flag from the
                		// one paste uses after an insertion.
                		for(int i = row + 1; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count ; i++)
						{
							ProjectQuantityItem temp = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
                			temp.Jss = temp.Jss.Replace("J" + (row + 1) + ")", "1" + ")");
							if(temp.Jss.IndexOf("J") >= 0)
							{
								temp.Jss = RegReplaceJSS(temp.Jss, row + 1, false);
							}
						}
                	}
                	DistributionViewModel.SelectedItem.ListGclJss.Remove(removeGcljss);
                }
                // Parent links and levels are rebuilt after the removals, because paste later
                // reads Parent and Cch.
                ResetChildAndParent(DistributionViewModel.SelectedItem.ListGclJss);
                // Reselects at the last removed item's index only when the grid still has a row
                // below that position.
                if(AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count - 1 > row)
                {
                    AuxiliaryView.GongchengliangView.dg_Jss.Select(row, cellCol);
                }

                DistributionViewModel.JiSuanGCL();
                ConstructionViewModel.DivisionAnalysisView.vm.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(ConstructionViewModel.DivisionAnalysisView.vm.cmd, "剪切", "", default(HuanSuan));
            }
	    }
        /// <summary>
        /// Does the same buffer fill as the start of CutItems, with no grid change and no undo
        /// entry. The stored list holds the grid's own item objects, and MenuPaste_GCL inserts only
        /// what DeepCopyObjectWithSerializable returns for them.
        /// </summary>
        private void CopyItemsToClipboard()
        {
	        if(AuxiliaryView.GongchengliangView.dg_Jss == null)
		        return;
    		
	        if(SelectedCostItem == null)
		        return;
            
            GlobalZaoJia.g_CopyDataGcljss.CopyZhys.Clear();
            GlobalZaoJia.g_CopyDataGcljss.CopyDezc.Clear();
            GlobalZaoJia.g_CopyDataGcljss.CopyGcljss.Clear();
            List<ProjectQuantityItem> lsJss = AuxiliaryView.GongchengliangView.dg_Jss.SelectedItems.Cast<ProjectQuantityItem>().Select(item => item).ToList();
            GlobalZaoJia.g_CopyDataGcljss.CopyGcljss.Add(ConstructionViewModel.xmProject_Data.m_path + "-" + ConstructionViewModel.Dwgc_property.GcGuid, lsJss);
        }
        /// <summary>
        /// Pastes the first buffered entry into the selected item's list. An empty buffer makes
        /// FirstOrDefault return a default KeyValuePair whose Value is null, so that check ends the
        /// call before the Count test.
        /// </summary>
        public void MenuPaste_GCL()
        {
            if (SelectedCostItem == null)
                return;
            var info = GlobalZaoJia.g_CopyDataGcljss.CopyGcljss.FirstOrDefault();
            if (info.Value == null)
                return;

            if (GlobalZaoJia.g_CopyDataGcljss.CopyGcljss.Count == 0)
                return;
            int cellCol = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Column;
            if (cellCol == -1)
                cellCol = AuxiliaryView.GongchengliangView.dg_Jss.Columns["Mc"].Index;

            List<ProjectQuantityItem> lsJss = BeldeDor.WPF.ZaoJia.Common.Helpers.EntityHelper.DeepCopyObjectWithSerializable<List<ProjectQuantityItem>>(info.Value); 
            
            if(AuxiliaryView.viewKind == 1) //定额
            {
                // The command is created before any insert and saved after JiSuanGCL, so one 粘贴
                // undo entry covers the whole paste.
                DistributionViewModel.cmd = new UndoRedoData(DistributionViewModel.SelectedItem, Operate.SETBC, false, NeedCal.No);
                // With no current row, the pasted items are appended at the end and focus moves to
                // row 0.
                if(AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row < 0)
                {
                    //重复比例判断
                    foreach(ProjectQuantityItem jss in lsJss)
                    {
                        jss.Ysid = DistributionViewModel.SelectedItem.Ysid;
                        // When HasRepeatBL reports a clash with the existing rows, the pasted
                        // copy's Bl is set to empty.
                        if(HasRepeatBL(jss, DistributionViewModel.SelectedItem.ListGclJss))
                        {
                            jss.Bl = "";
                        }
                        DistributionViewModel.SelectedItem.ListGclJss.Add(jss);
                    }
                    ResetChildAndParent(DistributionViewModel.SelectedItem.ListGclJss);
                    AuxiliaryView.GongchengliangView.dg_Jss.Select(0, cellCol);
                }
                else
                {
                    // Scans from the selected row downward, as CutItems does, so renumbering is
                    // skipped when no lower row holds a J.
                    bool hasJReference = false;
                    int row = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row;
                    int pasteRow = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row;
                    for(int i = row ; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count ; i++)
				    {
					    ProjectQuantityItem temp = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
					    if(temp.Jss.IndexOf("J") >= 0)
					    {
						    hasJReference = true;
						    break;
					    }
				    }
                    // The insertion point depends on the first pasted item's level. A level-one
                    // item (Cch 1) pasted under a selected child row goes before the next
                    // level-one row below it; if there is none, it goes after the lowest non-blank
                    // row. Under a top-level row, foundLevelOneRow stays false and pasteRow
                    // remains the selection, so the items follow the selected row.
                    bool foundLevelOneRow = false;
                    ProjectQuantityItem select = AuxiliaryView.GongchengliangView.dg_Jss.Rows[AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row].DataItem as ProjectQuantityItem;
                    if(lsJss[0].Cch == 1)
					{
                    	if(select.Parent != null)
						{
							for(int i = AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count ; i++)
							{
								ProjectQuantityItem temp = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
								if(temp.Cch == 1)
								{
									row = i;
									foundLevelOneRow = true;
									break;
								}
							}
							if(!foundLevelOneRow)
							{
                            // Scanning upward as far as the selection, pasteRow ends on the lowest
                            // row with Mc or Wz set, or on the selected row if every row is blank.
                            for(int i = AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count - 1; i >= AuxiliaryView.GongchengliangView.dg_Jss.Selection.Row ; i--)
                                {
                                    ProjectQuantityItem tmpGcljss = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
									pasteRow = i;
									if(tmpGcljss.Mc != "" || tmpGcljss.Wz != "")
									{
										break;
									}
                                }
							}
						}
						if(foundLevelOneRow)
						{
                            foreach(ProjectQuantityItem jss in lsJss)
							{
								jss.Ysid = DistributionViewModel.SelectedItem.Ysid;
								if(HasRepeatBL(jss, DistributionViewModel.SelectedItem.ListGclJss))
								{
									jss.Bl = "";
								}
								// row advances after each insert, so the pasted items keep their
								// buffer order. For example, with row 5 and two items, they land
								// at 5 and 6, renumbering passes 6 and then 7 with true, and focus
								// goes to row 6.
								DistributionViewModel.SelectedItem.ListGclJss.Insert(row, jss);

								if(hasJReference)
								{
									for(int i = row + 1; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count ; i++)
									{
										ProjectQuantityItem temp = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
										if(temp.Jss.IndexOf("J") >= 0)
										{
											temp.Jss = RegReplaceJSS(temp.Jss, row+ 1, true);
										}
									}
								}
								row ++;
							}
							ResetChildAndParent(DistributionViewModel.SelectedItem.ListGclJss);
							AuxiliaryView.GongchengliangView.dg_Jss.Select(row - 1, cellCol);
						}
						else
						{
							foreach(ProjectQuantityItem jss in lsJss)
							{
								jss.Ysid = DistributionViewModel.SelectedItem.Ysid;
								if(HasRepeatBL(jss, DistributionViewModel.SelectedItem.ListGclJss))
								{
									jss.Bl = "";
								}
								// Inserts after pasteRow; references from pasteRow + 2 onward are
								// renumbered using the new row's 1-based number.
								DistributionViewModel.SelectedItem.ListGclJss.Insert(pasteRow + 1, jss);

								if(hasJReference)
								{
									for(int i = pasteRow + 2; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count ; i++)
									{
										ProjectQuantityItem temp = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
										if(temp.Jss.IndexOf("J") >= 0)
										{
											temp.Jss = RegReplaceJSS(temp.Jss, pasteRow + 2, true); 
										}
									}
								}
								pasteRow ++;
							}
							ResetChildAndParent(DistributionViewModel.SelectedItem.ListGclJss);
							AuxiliaryView.GongchengliangView.dg_Jss.Select(pasteRow - 1, cellCol);
						}
						
					}
					else
					{
						// Items that are not level one are inserted before the selected row, which
						// pushes that row down.
						foreach(ProjectQuantityItem jss in lsJss)
						{
							jss.Ysid = DistributionViewModel.SelectedItem.Ysid;
							if(HasRepeatBL(jss, DistributionViewModel.SelectedItem.ListGclJss))
							{
								jss.Bl = "";
							}
							DistributionViewModel.SelectedItem.ListGclJss.Insert(pasteRow, jss);
						
							if(hasJReference)
							{
								for(int i = pasteRow + 1; i < AuxiliaryView.GongchengliangView.dg_Jss.Rows.Count ; i++)
								{
									ProjectQuantityItem temp = AuxiliaryView.GongchengliangView.dg_Jss.Rows[i].DataItem as ProjectQuantityItem;
									if(temp.Jss.IndexOf("J") >= 0)
									{
											temp.Jss = RegReplaceJSS(temp.Jss, pasteRow + 1, true);
									}
								}
							}
							pasteRow ++;
						}
						ResetChildAndParent(DistributionViewModel.SelectedItem.ListGclJss);
                        AuxiliaryView.GongchengliangView.dg_Jss.Select(pasteRow - 1, cellCol);
                    }
                }

                // The state saved for the 粘贴 entry is taken after JiSuanGCL has run.
                DistributionViewModel.JiSuanGCL();
                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd , "粘贴", "", default(HuanSuan));
            }
        }
        /// <summary>
        /// Blanks Color on the selected rows and records a 清空颜色 undo entry only when viewKind is 1;
        /// the repaint of all rows runs in every view.
        /// </summary>
        public void ClearZmColor()
		{
			if(AuxiliaryView.GongchengliangView.dg_Jss == null)
				return;

	        if(SelectedCostItem == null)
			    return;
	    
            if(AuxiliaryView.viewKind == 1)
            {
                DistributionViewModel.cmd = new UndoRedoData(DistributionViewModel.SelectedItem, Operate.SETBC, false, NeedCal.No);
                List<ProjectQuantityItem> lsJss = AuxiliaryView.GongchengliangView.dg_Jss.SelectedItems.Cast<ProjectQuantityItem>().Select(item => item).ToList();
			    foreach(ProjectQuantityItem jss in lsJss)
			    {
				    jss.Color = "";
			    }
                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd , "清空颜色", "", default(HuanSuan));
			}
			
			
			foreach(var item in AuxiliaryView.GongchengliangView.dg_Jss.Rows)
            {
	            ProjectQuantityItem sel = item.DataItem as ProjectQuantityItem;
	            OperateView.SetOneJssRowColor(sel,item);
            }
            
		}
        /// <summary>
        /// Applies one colour to every selected row in any view. An lx of 0 opens the picker seeded
        /// with the current row's colour, 1 to 3 use fixed hex values, and any other lx leaves
        /// colorstr empty, which blanks the colour. Unlike ClearZmColor, this records no undo
        /// entry.
        /// </summary>
        public void SetZmColor(int lx = 0)
		{
			if(AuxiliaryView.GongchengliangView.dg_Jss == null)
				return;
	
	        if(SelectedCostItem == null)
			    return;
            List<ProjectQuantityItem> lsJss = AuxiliaryView.GongchengliangView.dg_Jss.SelectedItems.Cast<ProjectQuantityItem>().Select(item => item).ToList();
            ProjectQuantityItem selZaoJia_GC_Gcljss = AuxiliaryView.GongchengliangView.dg_Jss.SelectedItem as ProjectQuantityItem;
			string colorstr = string.Empty;

            switch(lx)
            {
                case 0:
				    colorstr = BeldeDor.WPF.ZaoJia.Views.frmColorPicker.ShowColorPicker(selZaoJia_GC_Gcljss == null ? "" : selZaoJia_GC_Gcljss.Color);
                    break;
                case 1:
                    colorstr = "#D3D3D3";
                    break;
                case 2:
                    colorstr = "#E0EEEE";
                    break;
                case 3:
                    colorstr = "#E6E6FA";
                    break;
            }
			foreach(ProjectQuantityItem jss in lsJss)
			{
                jss.Color = colorstr;
			}
            foreach(var item in AuxiliaryView.GongchengliangView.dg_Jss.Rows)
            {
	            ProjectQuantityItem sel = item.DataItem as ProjectQuantityItem;
	            OperateView.SetOneJssRowColor(sel,item);
            }
		}
        /// <summary>
        /// Flips the lock button itself and, when viewKind is 1, copies its state to IsLock on
        /// every list item and to the grid's IsReadOnly. IsChecked is nullable, so a null state
        /// negates to null, matches neither branch and leaves the items and grid unchanged.
        /// </summary>
        public void btnLock_Click(object sender, ExecuteRoutedEventArgs e)
        {
            (AuxiliaryView.GongchengliangView.btnLock).IsChecked = !(AuxiliaryView.GongchengliangView.btnLock).IsChecked;
            if(AuxiliaryView.viewKind == 1)
            {
                if((AuxiliaryView.GongchengliangView.btnLock).IsChecked == true)
                {
                    foreach(ProjectQuantityItem jss in DistributionViewModel.SelectedItem.ListGclJss)
                    {
                        jss.IsLock = true;
                    }
                    AuxiliaryView.GongchengliangView.dg_Jss.IsReadOnly = true;
                }
                else if((AuxiliaryView.GongchengliangView.btnLock).IsChecked == false)
                {
                    foreach(ProjectQuantityItem jss in DistributionViewModel.SelectedItem.ListGclJss)
                    {
                        jss.IsLock = false;
                    }
                    AuxiliaryView.GongchengliangView.dg_Jss.IsReadOnly = false;
                }
            }
            // The repaint runs in every view and comes after any IsLock change.
            foreach(var item in AuxiliaryView.GongchengliangView.dg_Jss.Rows)
            {
	            ProjectQuantityItem sel = item.DataItem as ProjectQuantityItem;
	            OperateView.SetOneJssRowColor(sel,item);
            }
        }
    }

}
