/*
 * Dispatches ribbon button clicks for a bill-item feature panel and carries out the edits they
 * name. QdtzMenuClick reads the clicked button's name and calls a handler. Some handlers change
 * the shared feature list gDicQdtz by adding, inserting, deleting or moving entries. Others build
 * the selected distribution item's Zhmc and Qdtz texts from its children's names or from work
 * content. Most handlers act only when AuxiliaryView.viewKind is 1 and GcDataInitial.IsLittleQd
 * accepts the selected item. Edits that go into the undo history add their data to an
 * UndoRedoData, call SaveNewState and then pass it to the project's ur.InsertInUnDoRedo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using C1.WPF.FlexGrid;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Models.UndoRedos;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Common.Extensions;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class ucFuZhuViewModel : ModelBase, IDisposable
    {

        /// <summary>代码: the button names no action that the view model holds, and it does nothing.</summary>
        private void DaiMaClick()
        {
        }

        /// <summary>
        /// An intLx of 1 selects the feature-panel button set, and any other value selects the
        /// item-panel set. The sender must be an Actipro ribbon Button, because the cast would
        /// throw for anything else. Names are lowercased first, so "QdtzAdd" and "qdtzadd" match
        /// the same case, and unknown names fall to default and do nothing.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]   
        public void QdtzMenuClick(Object sender, int intLx)
        {
            if (intLx == 1)//清单特征
            {
                string btnName = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)sender).Name.ToLower();
                switch (btnName)
                {
                    case "qdtzfuzhai":
                        HuiFuQdtz();
                        break;
                    case "qdtzgoutong":
                        HuiFuGznr();
                        break;
                    case "qdtzadd":
                        qdtzAdd();
                        break;
                    case "qdtzinsert":
                        qdtzInsert();
                        break;
                    case "qdtzdelete":
                        qdtzDelete();
                        break;
                    case "quziup":
                        MoveQdtzRowUp();   //上移
                        break;
                    // In this set, the "quziup" and "qdxmdown" names move a feature row up and
                    // down.
                    case "qdxmdown":
                        MoveQdtzDown();   //下移
                        break;
                    // The button named "qdxmfuzhi" opens qdtzFangda in this set.
                    case "qdxmfuzhi":
                        qdtzFangda();   //放大
                        break;
                    case "quzimu":
                        MergeSelectedSubItems();  //取字母
                        break;
                    case "hebingnr":
                        HeBingTZNR();   //合并工作内容
                        break;
                    case "gznradd":
                        gznrAdd();   //+
                        break;
                    case "gznrinsert":
                        gznrInsert();   //插入
                        break;
                    case "gznrdelete":
                        gznrDelete();   //-                       
                        break;
                    case "gznrfuzhi":
                        gznrFangda();   //放大
                        break;
                    case "daima":
                        DaiMaClick();   //代码
                        break;
                    case "jineiback":
                        HideOrShowCol();   //金额费
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // The add, insert and delete names here differ from the feature set, but they call
                // the same qdtz handlers, so both panels edit the same gDicQdtz list. This set has
                // no restore, merge or enlarge commands.
                string btnName = ((ActiproSoftware.Windows.Controls.Ribbon.Controls.Button)sender).Name.ToLower();
                switch (btnName)
                {
                    case "qdxmadd":
                        qdtzAdd();
                        break;
                    case "qdxminsert":
                        qdtzInsert();
                        break;
                    case "qdxmdelete":
                        qdtzDelete();
                        break;
                    case "quziup":
                        MoveQdtzRowUp();   //上移
                        break;
                    case "qdxmdown":
                        MoveQdtzDown();   //下移
                        break;
                    case "gznradd":
                        gznrAdd();   //+
                        break;
                    case "gznrinsert":
                        gznrInsert();   //插入
                        break;
                    case "gznrdelete":
                        gznrDelete();   //-                       
                        break;
                    case "daima":
                        DaiMaClick();   //代码
                        break;
                    case "jineiback":
                        HideOrShowCol();   //金额费
                        break;
                    default:
                        break;
                }
            }
        }
        //清单特征取字母名称
        [MethodImpl(MethodImplOptions.NoInlining)]   
        public void MergeSelectedSubItems()
        {
            // The method does nothing unless viewKind is 1.
            if (AuxiliaryView.viewKind == 1)
            {  
                if ((DistributionViewModel.SelectedItem == null)) return;
                int rw = DistributionViewModel.DistributionView.dg_zhys.Selection.Row;
                if (rw < 0) return;
                UndoRedoData data = new UndoRedoData();
                // Only items accepted by IsLittleQd that have at least one child are processed,
                // and an empty or null child collection returns before any text is changed.
                if (!GcDataInitial.IsLittleQd(DistributionViewModel.SelectedItem, false)) return;
                if (DistributionViewModel.SelectedItem.Children == null || DistributionViewModel.SelectedItem.Children.Count == 0) return; 
                // The grid's selected rows are captured as Operate.unDel before any text changes,
                // so that the undo entry holds their earlier Zhmc and Qdtz.
                List<CostItem3> list = DistributionViewModel.DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Select(m => m).ToList();
                data.AddData(list.ToArray(), Operate.unDel, true, NeedCal.None);
                // Both fields are cleared and then rebuilt only from the children, so any earlier
                // text is replaced rather than extended.
                DistributionViewModel.SelectedItem.Zhmc = "";
                DistributionViewModel.SelectedItem.Qdtz = "";
                foreach (CostItem3 tmpzhys in DistributionViewModel.SelectedItem.Children)
                {
                    // Children with an empty Zhmc add nothing. For example, children named "A", ""
                    // and "B" give "A,B" in both Zhmc and Qdtz.
                    if (tmpzhys.Zhmc != "")
                    {
                        // The test compares the child with the first child by reference. Only the
                        // first child's name is added without a leading comma.
                        if (tmpzhys == DistributionViewModel.SelectedItem.Children.First())
                        {
                            DistributionViewModel.SelectedItem.Zhmc += tmpzhys.Zhmc;
                            DistributionViewModel.SelectedItem.Qdtz += tmpzhys.Zhmc;
                        }
                        else
                        {
                            DistributionViewModel.SelectedItem.Zhmc += "," + tmpzhys.Zhmc;
                            DistributionViewModel.SelectedItem.Qdtz += "," + tmpzhys.Zhmc;
                        }
                    }
                }
                // The edited row's height is recalculated because the joined text can be longer
                // than the old one.
                DistributionViewModel.DistributionView.dg_zhys.AutoSizeRow(DistributionViewModel.DistributionView.dg_zhys.Selection.Row);
                data.SaveNewState();
                // The snapshot is closed after the change and stored under the label "取子目名称".
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(data, "取子目名称", "", 0);
            }
        }

        //清单特征合并清单内容
        [MethodImpl(MethodImplOptions.NoInlining)]   
        public void HeBingTZNR()
        {
            // SelQdZhys must exist, pass IsLittleQd and have non-empty QdGznr. A null QdGznr is
            // safe here, because string == compares values and does not call methods on null.
            if ((SelQdZhys == null)) return;
            if (!GcDataInitial.IsLittleQd(SelQdZhys, false)) return;
            if (SelQdZhys.QdGznr == "" || SelQdZhys.QdGznr == null || SelQdZhys.QdGznr == string.Empty) return;
            // The grid-side edit runs only when viewKind is 1, so with other values the guards
            // above run but nothing changes.
            if (AuxiliaryView.viewKind == 1)
            {
                if ((DistributionViewModel.SelectedItem == null)) return;
                int rw = DistributionViewModel.DistributionView.dg_zhys.Selection.Row;
                if (rw < 0) return;
                UndoRedoData data = new UndoRedoData();
                if (!GcDataInitial.IsLittleQd(DistributionViewModel.SelectedItem, false)) return;
                if (DistributionViewModel.SelectedItem.Children == null) return;
                List<CostItem3> list = DistributionViewModel.DistributionView.dg_zhys.SelectedItems.Cast<CostItem3>().Select(m => m).ToList();
                // The selected rows are snapshotted as unDel before the edit, in the same way as
                // in MergeSelectedSubItems.
                data.AddData(list.ToArray(), Operate.unDel, true, NeedCal.None);
                // When Qdtz already has text, the code makes sure it starts with "[". The work
                // content is then appended after a newline or after another "[".
                if (DistributionViewModel.SelectedItem.Qdtz != "" && DistributionViewModel.SelectedItem.Qdtz != null && DistributionViewModel.SelectedItem.Qdtz != string.Empty)
                {
                    if (DistributionViewModel.SelectedItem.Qdtz.IndexOf("[") != 0)
                    {
                        DistributionViewModel.SelectedItem.Qdtz = "[" + DistributionViewModel.SelectedItem.Qdtz;
                    }
                    // Which branch runs depends on the selected item's own QdGznr, but the text
                    // appended is SelQdZhys.QdGznr. For example, with Qdtz "a" and a QdGznr not
                    // starting with "[", appending "b" gives "[a[b".
                    if (DistributionViewModel.SelectedItem.QdGznr.IndexOf("[") == 0)
                    {
                        DistributionViewModel.SelectedItem.Zhmc += "\n" + SelQdZhys.QdGznr;
                        DistributionViewModel.SelectedItem.Qdtz += "\n" + SelQdZhys.QdGznr;
                        // After its text has been moved into Zhmc and Qdtz, the selected item's
                        // QdGznr is emptied in each branch.
                        DistributionViewModel.SelectedItem.QdGznr = "";
                    }
                    else
                    {
                        DistributionViewModel.SelectedItem.Zhmc += "[" + SelQdZhys.QdGznr;
                        DistributionViewModel.SelectedItem.Qdtz += "[" + SelQdZhys.QdGznr;
                        DistributionViewModel.SelectedItem.QdGznr = "";
                    }
                }
                else
                {
                    // With an empty Qdtz, no "[" is prefixed to the old text, and only the
                    // appended content may gain a leading "[".
                    if (DistributionViewModel.SelectedItem.QdGznr.IndexOf("[") == 0)
                    {
                        DistributionViewModel.SelectedItem.Zhmc += SelQdZhys.QdGznr;
                        DistributionViewModel.SelectedItem.Qdtz += SelQdZhys.QdGznr;
                        DistributionViewModel.SelectedItem.QdGznr = "";
                    }
                    else
                    {
                        DistributionViewModel.SelectedItem.Zhmc += "[" + SelQdZhys.QdGznr;
                        DistributionViewModel.SelectedItem.Qdtz += "[" + SelQdZhys.QdGznr;
                        DistributionViewModel.SelectedItem.QdGznr = "";
                    }
                }
                DistributionViewModel.DistributionView.dg_zhys.AutoSizeRow(DistributionViewModel.DistributionView.dg_zhys.Selection.Row);
                data.SaveNewState();
                // The undo entry for this edit is labelled "合并清单内容".
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(data, "合并清单内容", "", 0);
            }
        }

        //清单特征列+
        [MethodImpl(MethodImplOptions.NoInlining)]   
        private void qdtzAdd()
        {
            // A new blank, visible feature entry tied to SelQdZhys.Ysid is appended to the end of
            // the project-wide gDicQdtz.
            if (AuxiliaryView.viewKind == 1)
            {
                if (!GcDataInitial.IsLittleQd(DistributionViewModel.SelectedItem, false)) return;
                ListItemEntry qdtz = new ListItemEntry();
                qdtz.IsHuan = true;
                qdtz.IsShow = true;
                qdtz.Ysid = SelQdZhys.Ysid;
                qdtz.Xmtz = "";
                qdtz.XmtzMs = "";
                ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdtz.Add(qdtz);
                // After each list change in this file, StrHasShow loses every "1", and then
                // ShowQdtzNotes and BuildXmtzText are called so the notes and feature text follow
                // the updated list.
                DistributionViewModel.StrHasShow = DistributionViewModel.StrHasShow.Replace("1", "");
                DistributionViewModel.ShowQdtzNotes();
                DistributionViewModel.BuildXmtzText();
                // cmd is replaced with a new UndoRedoData on the distribution view model. The new
                // entry is recorded as Operate.add after it is already in the list.
                DistributionViewModel.cmd = new UndoRedoData();
                if (DistributionViewModel.cmd != null)
                {
                    DistributionViewModel.cmd.AddData(qdtz, Operate.add, false, NeedCal.None);
                }
                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "添加特征项目", "", 0);
                // The last grid row is selected on the basis that the appended entry appears
                // there, and the current column is kept.
                AuxiliaryView.QingdanTzView.dg_qdtz.Select(AuxiliaryView.QingdanTzView.dg_qdtz.Rows.Count - 1,
                   AuxiliaryView.QingdanTzView.dg_qdtz.Selection.Column);
            }
        }
        //清单特征列插入
        [MethodImpl(MethodImplOptions.NoInlining)]   
        private void qdtzInsert()
        {
            if (AuxiliaryView.viewKind == 1)
            {
                if (!GcDataInitial.IsLittleQd(DistributionViewModel.SelectedItem, false)) return;
                // Inserting needs a selected feature row, because the new entry goes in front of
                // it.
                if (AuxiliaryView.QingdanTzView.dg_qdtz.Selection.Row < 0) return;
                int sRow = AuxiliaryView.QingdanTzView.dg_qdtz.Selection.Row;
                // The grid row number is mapped to the entry's position in gDicQdtz by looking up
                // the item itself, because the row number and the list index need not be equal.
                ListItemEntry tempQdtz = AuxiliaryView.QingdanTzView.dg_qdtz.Rows[sRow].DataItem as ListItemEntry;
                int index = ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdtz.IndexOf(tempQdtz);
                ListItemEntry qdtz = new ListItemEntry();
                qdtz.IsHuan = true;
                qdtz.IsShow = true;
                qdtz.Ysid = SelQdZhys.Ysid;
                qdtz.Xmtz = "";
                qdtz.XmtzMs = "";
                // The new entry takes the selected entry's index, which pushes the selected entry
                // one place down.
                ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdtz.Insert(index, qdtz);
                DistributionViewModel.StrHasShow = DistributionViewModel.StrHasShow.Replace("1", "");
                DistributionViewModel.ShowQdtzNotes();
                DistributionViewModel.BuildXmtzText();
                DistributionViewModel.cmd = new UndoRedoData();
                if (DistributionViewModel.cmd != null)
                {
                    DistributionViewModel.cmd.AddData(qdtz, Operate.add, false, NeedCal.None);
                }
                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "添加清单特征", "", 0);
                // Reselecting sRow puts the selection on the entry that now occupies the old
                // position.
                AuxiliaryView.QingdanTzView.dg_qdtz.Select(sRow, AuxiliaryView.QingdanTzView.dg_qdtz.Selection.Column);
            }
        }
        //清单特征列-
        [MethodImpl(MethodImplOptions.NoInlining)]   
        private void qdtzDelete()
        {
            if (AuxiliaryView.viewKind == 1)
            {
                if (!GcDataInitial.IsLittleQd(DistributionViewModel.SelectedItem, false)) return;
                if (AuxiliaryView.QingdanTzView.dg_qdtz.Selection.Row < 0) return;
                // The undo record is built before removal. It holds the entry as Operate.del and
                // the selected item as Operate.unDel, so the deleted entry's data is captured
                // while it is still in the list.
                DistributionViewModel.cmd = new UndoRedoData();
                ListItemEntry qdtz = AuxiliaryView.QingdanTzView.dg_qdtz.Rows[AuxiliaryView.QingdanTzView.dg_qdtz.Selection.Row].DataItem as ListItemEntry;
                int index = ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdtz.IndexOf(qdtz);
                if (DistributionViewModel.cmd != null)
                {
                    DistributionViewModel.cmd.AddData(qdtz, Operate.del, false, NeedCal.None);
                    // The selected item is snapshotted as well, because rebuilding the feature
                    // text can change its fields.
                    DistributionViewModel.cmd.AddData(DistributionViewModel.SelectedItem, Operate.unDel, false, NeedCal.None);
                }
                // The entry is removed by its list index, which IndexOf found from the item rather
                // than from the grid row number.
                ConstructionViewModel.Dwgc_property.dwgc_data.gZhys.gDicQdtz.RemoveAt(index);
                DistributionViewModel.StrHasShow = DistributionViewModel.StrHasShow.Replace("1", "");
                DistributionViewModel.ShowQdtzNotes();
                DistributionViewModel.BuildXmtzText();
                DistributionViewModel.cmd.SaveNewState();
                ConstructionViewModel.Dwgc_property.ur.InsertInUnDoRedo(DistributionViewModel.cmd, "删除清单特征", "", 0);
            }
        }
        //清单特征向上
        [MethodImpl(MethodImplOptions.NoInlining)]   
        private void MoveQdtzRowUp()
        {
            // Unlike the add, insert and delete handlers, the move itself does not check viewKind,
            // and it is not put into the undo history.
            if (!GcDataInitial.IsLittleQd(DistributionViewModel.SelectedItem, false)) return;
            // The top row cannot move up, so a selection at row 0 or with no row selected returns.
            if (AuxiliaryView.QingdanTzView.dg_qdtz.Selection.Row - 1 < 0) return;
            int sRow = AuxiliaryView.QingdanTzView.dg_qdtz.Selection.Row;
            ListItemEntry tempspace = AuxiliaryView.QingdanTzView.dg_qdtz.Rows[sRow].DataItem as ListItemEntry;
            ListItemEntry tempQdtzBefore = AuxiliaryView.QingdanTzView.dg_qdtz.Rows[sRow - 1].DataItem as ListItemEntry;
            // The list is reached here through gongchengView.vm instead of ConstructionViewModel.
            int ind = AuxiliaryView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicQdtz.IndexOf(tempspace);
            int ind1 = AuxiliaryView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicQdtz.IndexOf(tempQdtzBefore);
            // The entry is inserted before its predecessor and then the old copy is removed. For
            // example, with [P, S], ind1=0 and ind=1, Insert gives [S, P, S], and RemoveAt(2)
            // removes the old copy at ind+1, which leaves [S, P].
            AuxiliaryView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicQdtz.Insert(ind1, tempspace);
            AuxiliaryView.gongchengView.vm.Dwgc_property.dwgc_data.gZhys.gDicQdtz.RemoveAt(ind + 1);
            // The feature notes and feature text are refreshed only when viewKind is 1.
            if (AuxiliaryView.viewKind == 1)
            {
                DistributionViewModel.StrHasShow = DistributionViewModel.StrHasShow.Replace("1", "");
                DistributionViewModel.ShowQdtzNotes();
                DistributionViewModel.BuildXmtzText();
            }
            // The selection follows the moved entry to the row above, and the column is reset to
            // 0.
            AuxiliaryView.QingdanTzView.dg_qdtz.Select(sRow - 1, 0);
        }
    }
} 
