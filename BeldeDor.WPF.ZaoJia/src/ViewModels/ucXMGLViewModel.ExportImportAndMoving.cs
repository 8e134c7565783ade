/*
 * Handles export, import, reordering and copying of the nodes shown in the project tree grid
 * (fgXMTree), which is bound to the flat, ordered ListXmtree, where a node's Lb value separates
 * levels 1, 2 and 3. Export builds a fresh XmProject_Data holding three clones in a fixed order
 * (the first tree node, the node's parent, then the level‑3 node) and serializes it; import reads
 * such files back and takes entry 2 as the level‑3 node. Moving up or down edits ListXmtree in
 * place, moving a level‑2 node together with its whole subtree. Every change ends with
 * UpdateDWGCZJ on the current project's calculator and a grid Invalidate so totals and rows are
 * refreshed.
 */
using C1.WPF;
using C1.WPF.FlexGrid;
using C1.WPF.PropertyGrid;
using BeldeDor.WPF.ZaoJia.Common.DllAPI;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Remoting.Contexts;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interop;
using System.Xml.Linq;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 项目管理视图模型
    /// </summary>
    public partial class ucXMGLViewModel : ModelBase, IDisposable
    {
        /// <summary>
        /// 导出项目动态工程
        /// </summary>
        public void ExportDwgc()
        {
            // Nothing happens without a selection, and only level‑3 nodes can be exported on their
            // own.
            if (SelectedProject == null) return; //没有选择项目
            if (SelectedProject.Lb != 3) return;
            // A node whose editing tab is open is refused, so an export does not capture data that
            // is still being edited.
            if (IsTabOpen(SelectedProject))
            {
                System.Windows.MessageBox.Show("动态工程【" + SelectedProject.Mc + "】正在被编辑,无法操作", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            // The suggested file name is the node's Mc passed through GetInvalidPath, and the
            // filter and default extension both come from the configured GcFileExt.
            saveFileDialog.FileName = SelectedProject.Mc.GetInvalidPath();
            saveFileDialog.Filter = "工程动态文件(" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ")|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
            saveFileDialog.DefaultExt = "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog() == true)
            {
                if (saveFileDialog.FileName == "") return;
                string sFileName = saveFileDialog.FileName;
                XmProject_Data Data1 = new XmProject_Data(true);
                XmProject_Data Data2 = projectView.Xmpage.GetXm();
                IninitialXm(Data2, Data1);//将工程附加信息复制到新建文件
                //复制顶级项目
                ZaoJia_Property Newgc = ListXmtree[0].Clone();
                // The three Add calls must stay in this order: importing a single file reads the
                // level‑3 node back from gGcList[2], so entry 0 is the first tree node and entry 1
                // is the parent.
                Data1.gGcList.Add(Newgc);
                //复制项目
                Newgc = SelectedProject.Parent.Clone();
                Data1.gGcList.Add(Newgc);
                //复制动态工程
                Data1.gGcList.Add(SelectedProject.Clone());


                // A newly built XmProject_Data may have no calculator, and UpdateDWGCZJ needs one
                // to recompute totals for the exported copy before it is saved.
                if (Data1.cal == null)
                {
                    Data1.cal = new CostCalculator(Data1);
                }
                ((CostCalculator)Data1.cal).UpdateDWGCZJ();

                // A failed save is reported and the success message below is not shown.
                if (!GcOpenSave.SerializeXmProject(sFileName, Data1, false, false, false))
                {
                    System.Windows.MessageBox.Show("动态工程【" + SelectedProject.Mc + "】导出失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                projectView.fgXMTree.Invalidate();
                System.Windows.MessageBox.Show("动态工程【" + SelectedProject.Mc + "】导出成功！路径:" + saveFileDialog.FileName, "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        /// <summary>
        /// 导出全部动态工程（整个项目分别导出为一个文件）
        /// </summary>
        public void ExportAllDwgc()
        {
            // WM_CLOSE is sent to the window hosting the tree's context menu before any dialog or
            // progress splash is shown here.
            System.Windows.Interop.HwndSource source = System.Windows.PresentationSource.FromVisual(projectView.ContextMenu) as System.Windows.Interop.HwndSource;
            if (source != null)
            {
                System.IntPtr handle = source.Handle;
                DllAPIHelp.SendMessage(handle, DllAPIHelp.WM_CLOSE, System.IntPtr.Zero, System.IntPtr.Zero);//先关闭反馈进度条，否则假死-->导出反馈表会关闭进度条，所以此处要先关闭进度条。

            }
            XmProject_Data Data2 = projectView.Xmpage.GetXm();
            int iCount = 0;
            // The output folder is the project file path with its extension text removed, for
            // example "proj.ext" becomes the folder "proj", and each level‑3 node is written
            // inside it.
            string folderName = Data2.m_path.Replace(System.IO.Path.GetExtension(Data2.m_path), "");
            if (System.IO.Directory.Exists(folderName))
            {
                // Answering No to reuse an existing folder cancels the whole export, while Yes
                // keeps the folder and writes files into it.
                if (System.Windows.MessageBox.Show(string.Format("文件夹[{0}],已经存在,是否重新建立?", folderName), "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                {
                    return;
                }
            }
            else
            {
                System.IO.Directory.CreateDirectory(folderName);
            }
            double cha = 00;
            double jindu = 10;
            if (Data2.gGcList.Where(t => t.Lb == 3).ToList().Count > 0)
            {
                // 80 and Count are both ints, so this divides with truncation: 3 nodes give 26, 7
                // give 11, and 100 give 0, which the floor of 1 below raises to 1; the rounding on
                // the next line cannot change a whole number.
                cha = 80 / Data2.gGcList.Where(t => t.Lb == 3).ToList().Count;
                cha = Double.Parse(Math.Round(Decimal.Parse(cha.ToString()), 0).ToString());
                if (cha < 1) cha = 1;
            }
            WaitingDlg.InitSplasher("正在导出全部动态工程", 10, false);

            //导出动态工程
            foreach (var gc in Data2.gGcList.Where(t => t.Lb == 3))
            {
                // Each file is named from the node's Mc plus the extension, so two level‑3 nodes
                // with the same Mc write to the same path.
                string fileName = folderName + "\\" + (gc.Mc + "." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt).GetInvalidPath();
                // Every level‑3 node gets its own three‑entry project built exactly as in
                // ExportDwgc, including the cloned parent taken from gc.Parent.
                XmProject_Data Data1 = new XmProject_Data(true);
                //新构建一个项目，目标项目
                IninitialXm(Data2, Data1);//将工程附加信息复制到新建文件
                                          //复制顶级项目
                ZaoJia_Property Newgc = ListXmtree[0].Clone();
                Data1.gGcList.Add(Newgc);
                //复制项目
                Newgc = gc.Parent.Clone();
                Data1.gGcList.Add(Newgc);
                //复制动态工程
                Data1.gGcList.Add(gc.Clone());
                if (Data1.cal == null)
                {
                    Data1.cal = new CostCalculator(Data1);
                }
                ((CostCalculator)Data1.cal).UpdateDWGCZJ();
                // A failed file is reported and the loop goes on with the remaining nodes.
                if (!GcOpenSave.SerializeXmProject(fileName, Data1, false, false, false))
                {
                    System.Windows.MessageBox.Show("动态工程【" + gc.Mc + "】导出失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                // The bar starts at 10 and grows by cha per node but is only updated while below
                // 100: with 3 nodes it shows 36, 62, 88; with 100 nodes it reaches 99 and then
                // stops moving.
                jindu += cha; if (jindu < 100) { WaitingDlg.SetProgress(jindu); }//开始导出动态工程，进度条进度条
            }
            WaitingDlg.ExitSplasher();
            projectView.fgXMTree.Invalidate();
            System.Windows.MessageBox.Show("全部动态工程导出成功！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            //调用系统资源管理器，打开导出文件夹
            RWIniHelper.ShellExecute(System.IntPtr.Zero, "open", folderName, "", "", RWIniHelper.ShowCommands.SW_NORMAL);
        }
        /// <summary>
        /// 是否已经打开动态工程编辑(只是判断是否打开编辑对话框，不是仅检查数据)
        /// </summary>
        /// <param name="zj"></param>
        /// <returns></returns>
        private bool IsTabOpen(ZaoJia_Property zj)
        {
            // Tab 0 is skipped; each later tab counts as open for zj when its DataContext is a
            // ZaoJia_Property equal to zj.
            for (int i = 1; i < AllTabItems.Count; i++)
            {
                ZaoJia_Property node = ((C1.WPF.C1TabItem)AllTabItems[i]).DataContext as ZaoJia_Property;
                if (node != null)
                {
                    if (node.Equals(zj)) { return true; }
                }
            }
            return false;
        }
        /// <summary>
        /// 展开列表
        /// </summary>
        /// <param name="level"></param>
        public void ExpandCLick(int level)
        {
            foreach (var item in ListXmtree)
            {
                // A node is expanded only when its Lb is below level, so level 2 expands just
                // level‑1 nodes and level 3 expands levels 1 and 2.
                item.IsExpand = item.Lb < level;
                // Level 3 also forces every node visible, so a full expand shows rows hidden
                // earlier.
                if (level == 3) { item.IsVisible = true; }
            }
        }
        /// <summary>
        /// 从其他项目中导入动态工程 
        /// </summary>
        public void ImportDwgc()
        {
            // The selection is the insertion target; a level‑1 node is rejected, so inserts happen
            // only relative to level‑2 or level‑3 nodes.
            if (SelectedProject == null)
            {
                System.Windows.MessageBox.Show("请先选择添加到哪一个项目中？", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;

            }
            else if (SelectedProject.Lb == 1)
            {
                System.Windows.MessageBox.Show("顶级项目不能添加动态工程？", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            var openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.FileName = "";
            openFileDialog.Filter = "工程动态文件(" + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt + ")|*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt + ";*." + GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
            openFileDialog.RestoreDirectory = true;
            // Several files may be picked; both the single‑node extension and the project
            // extension are accepted.
            openFileDialog.Multiselect = true;
            if (openFileDialog.ShowDialog() == true)
            {
                if (openFileDialog.FileName == "") return;
                // lastnode tracks the most recently inserted node across all chosen files so later
                // items follow it and it can be selected at the end.
                ZaoJia_Property lastnode = null;
                XmProject_Data Data2 = projectView.Xmpage.GetXm();
                foreach (string filename in openFileDialog.FileNames)
                {
                    XmProject_Data Data1 = null;
                    //从文件中反序列化构造XmProject对象
                    if (!GcOpenSave.DeserializeXmProject(filename, ref Data1, false, true, false))
                    {
                        System.Windows.MessageBox.Show("反序列化工程，出现未知失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                        return;
                    }
                    if (Data1 != null)
                    {
                        // Files that fail CheckFileSameInfo against the current project are
                        // skipped without any message.
                        if (GcFuctionHelper.CheckFileSameInfo(Data2, Data1))
                        {
                            //如果是工程 选择所有动态工程
                            //如果是动态工程 直接复制
                            if (Data1.IsXm)
                            {
                                // A full project file opens a chooser (mode 2) listing its level‑3
                                // nodes; only rows with Ishav set are imported, and only when the
                                // dialog was confirmed.
                                frmXuanZeXMDWGC frm = new frmXuanZeXMDWGC(Data1, 2);
                                frm.Owner = projectView.Xmpage.mainWindowView;
                                frm.ShowDialog();
                                var xzlist = frm.vm.gcList;
                                if (frm.m_bolOk && xzlist.Any(t => t.Ishav))
                                {
                                    foreach (var item in xzlist.Where(t => t.Ishav))
                                    {
                                        // A fresh GcGuid keeps the imported node distinct from the
                                        // node it came from, which may already exist in this
                                        // project.
                                        item.ZaoJiaProperty.GcGuid = Guid.NewGuid().ToString();
                                        if (SelectedProject.Lb == 2)
                                        {
                                            int jjj = 0;
                                            if (lastnode == null)
                                            {
                                                // The first item under a level‑2 target goes after
                                                // the target and its Count following entries; later
                                                // items go directly after lastnode so the chosen
                                                // order is kept.
                                                jjj = Data2.gGcList.IndexOf(SelectedProject) + SelectedProject.Count + 1;
                                                Data2.gGcList.Insert(jjj, item.ZaoJiaProperty);
                                            }
                                            else
                                            {
                                                jjj = Data2.gGcList.IndexOf(lastnode) + 1;
                                                // IndexOf returns -1 when lastnode is not in the
                                                // list, making jjj 0, and jjj is 1 when lastnode is
                                                // at index 0; in both cases the insert falls back to
                                                // the position after the target's entries.
                                                if (jjj > 1)
                                                {
                                                    Data2.gGcList.Insert(jjj, item.ZaoJiaProperty);
                                                }
                                                else { Data2.gGcList.Insert(Data2.gGcList.IndexOf(SelectedProject) + SelectedProject.Count + 1, item.ZaoJiaProperty); }
                                            }

                                        }
                                        else if (SelectedProject.Lb == 3)
                                        {
                                            // Under a level‑3 target each item goes in front of
                                            // the target; since the target shifts down each time,
                                            // items keep their chosen order, e.g. A then B yield
                                            // A, B, target.
                                            Data2.gGcList.Insert(Data2.gGcList.IndexOf(SelectedProject), item.ZaoJiaProperty);
                                        }
                                        lastnode = item.ZaoJiaProperty;
                                    }
                                }
                            }
                            else
                            {

                                // A single‑node file uses the layout written by ExportDwgc, so
                                // entry 2 is the level‑3 node to import.
                                Data1.gGcList[2].GcGuid = Guid.NewGuid().ToString();
                                if (SelectedProject.Lb == 2)
                                {
                                    Data2.gGcList.Insert(Data2.gGcList.IndexOf(SelectedProject) + SelectedProject.Count + 1, Data1.gGcList[2]);
                                }
                                else if (SelectedProject.Lb == 3)
                                {
                                    Data2.gGcList.Insert(Data2.gGcList.IndexOf(SelectedProject), Data1.gGcList[2]);
                                }
                                lastnode = Data1.gGcList[2];
                            }
                        }
                    }
                }
                if (lastnode != null)
                {
                    // The last inserted node becomes the selection, then totals are recomputed for
                    // the whole current project.
                    SelectedProject = lastnode;
                }
                ((CostCalculator)Data2.cal).UpdateDWGCZJ();
                projectView.fgXMTree.Invalidate();
            }
        }
        /// <summary>
        /// 新建单项工程
        /// </summary>
        public void NewDxgc()
        {
            if (SelectedProject == null) return; //没有选择项目
            frmNewDxgc sf = new frmNewDxgc();
            sf.Owner = projectView.Xmpage.mainWindowView;
            sf.ShowDialog();
            if (sf.m_bolOk == true)
            {
                XmProject_Data Data2 = projectView.Xmpage.GetXm();
                // ListXmtree[1] serves as a template: its clone gets a new GcGuid and the code and
                // name returned by the dialog, and is appended at the end of the tree list.
                if (ListXmtree[1] != null)
                {
                    var zaoJia = ListXmtree[1].Clone();
                    zaoJia.GcGuid = Guid.NewGuid().ToString();
                    zaoJia.SetValue("项目_标准数据库表_静态_工程属性表_V3", "编号", sf.m_ReturnBh);
                    zaoJia.SetValue("DXGC", "DXGCMC", sf.m_ReturnMc);
                    zaoJia.SetValue("项目_标准数据库表_静态_工程属性表_V3", "专业", "无->单位工程");
                    ListXmtree.Add(zaoJia);
                    SelectedProject = zaoJia;
                    ((CostCalculator)Data2.cal).UpdateDWGCZJ();

                }
            }
        }
        /// <summary>
        /// 上移动态工程
        /// </summary>
        public void MoveUp()
        {
            // Rows 0 to 2 cannot move up.
            if (projectView.fgXMTree.Selection.Row <= 2) return;

            ZaoJia_Property moveGc = SelectedProject;

            if (moveGc.Lb == 2)
            {
                List<ZaoJia_Property> gcljss = new List<ZaoJia_Property>();

                // A level‑2 node moves as a block with all its descendants, in the order
                // CollectSubtree returns them.
                CollectSubtree(moveGc, gcljss);
                AdjustPositions(true, gcljss, moveGc, ListXmtree);
                SelectedProject = moveGc;
            }
            else if (moveGc.Lb == 3)
            {
                // The grid row is used directly as the ListXmtree index, so grid rows and list
                // entries are expected to line up one to one.
                int i = projectView.fgXMTree.Selection.Row;
                // Inserting first shifts the original down by one, so it is removed at i + 1: with
                // i = 5 the node is placed at 4 and its old copy, now at 6, is removed, swapping
                // it with its previous neighbour.
                ListXmtree.Insert(i - 1, moveGc);
                ListXmtree.RemoveAt(i + 1);
                projectView.fgXMTree.Select(i - 1, projectView.fgXMTree.Selection.Column);
            }
            XmProject_Data Data2 = projectView.Xmpage.GetXm();
            ((CostCalculator)Data2.cal).UpdateDWGCZJ();
            projectView.fgXMTree.Invalidate();
        }
        /// <summary>
        /// 下移动态工程
        /// </summary>
        public void MoveDown()
        {
            // The last grid row cannot move down.
            if (projectView.fgXMTree.Rows.Count - 1 == projectView.fgXMTree.Selection.Row) return; //如果是最后一个就返回

            int selrow = projectView.fgXMTree.Selection.Row;
            ZaoJia_Property moveGc = SelectedProject;
            if (moveGc.Lb == 2)
            {
                List<ZaoJia_Property> gcljss = new List<ZaoJia_Property>();

                CollectSubtree(moveGc, gcljss);
                AdjustPositions(false, gcljss, moveGc, ListXmtree);

                //单项工程连同子节点一起移动后重新选择
                projectView.fgXMTree.Select(ListXmtree.IndexOf(moveGc), projectView.fgXMTree.Selection.Column);
            }
            else if (moveGc.Lb == 3)
            {
                //动态工程，调整
                ListXmtree.Insert(selrow + 2, moveGc);
                ListXmtree.RemoveAt(selrow);
                projectView.fgXMTree.Select(selrow + 1, projectView.fgXMTree.Selection.Column);
            }
            XmProject_Data Data2 = projectView.Xmpage.GetXm();
            ((CostCalculator)Data2.cal).UpdateDWGCZJ();
            projectView.fgXMTree.Invalidate();
        }
        /// <summary>
        /// 获取节点及子节点所有节点
        /// </summary>
        /// <param name="clickedNode"></param>
        /// <param name="listGcljss"></param>
        private void CollectSubtree(ZaoJia_Property clickedNode, List<ZaoJia_Property> listGcljss)
        {
            // Pre‑order walk: the node comes first, then each child's subtree in Items order, so
            // the list has 1 + CountChildren(node) entries.
            listGcljss.Add(clickedNode);
            if (clickedNode.Items != null)
            {
                clickedNode.Items.ForEach(node => CollectSubtree(node, listGcljss));
            }
        }
        /// <summary>
        /// 调整动态工程的上下顺序
        /// </summary>
        /// <param name="moveUp"></param>
        /// <param name="listMoveGc"></param>
        /// <param name="moveGc"></param>
        /// <param name="listGc"> ListXmtree </param>
        private bool AdjustPositions(bool moveUp, List<ZaoJia_Property> listMoveGc, ZaoJia_Property moveGc, ObservableCollection<ZaoJia_Property> listGc)
        {
            int num = -1;
            int i = -1;

            if (!moveUp)
            {
                //下移
                i = listGc.IndexOf(moveGc);
                // With the block at 3 to 5 (three nodes), i becomes 6, the first entry after the
                // block.
                i = i + listMoveGc.Count;//i指向要移动的节点之后的第一个节点
                if (i >= listGc.Count) return true;//已经是最后，直接返回
                if (listGc[i].Lb == 2)
                {
                    // If that entry is level 2 with two descendants, i moves to 8, its last
                    // descendant, so the block lands after that whole subtree and not inside it.
                    i = i + CountChildren(listGc[i]);//如果是单项工程，则跳过其子节点
                }
                ZaoJia_Property jzgc = listGc[i];
                // Removal happens before the anchor is looked up again; in the example the anchor
                // moves from 8 to 5, so the block is inserted at 6, 7 and 8.
                listMoveGc.ForEach(node => listGc.Remove(node));//将当前选择的工程移除数据
                num = listGc.IndexOf(jzgc) + 1;//插入到基准节点之后
            }
            else
            {
                //上移
                i = listGc.IndexOf(moveGc);
                // Index 0 and 1 cannot move up.
                if (i <= 1) return true;//如果选择的是第一个单项工程则直接返回
                i--;//获取选择的工程的前一个gc节点
                if (listGc[i].Lb == 3)
                {
                    if (listGc[i].Parent == null) { return true; }
                    // If the preceding entry is level 3, the insert point becomes the index of its
                    // parent, so the block moves above that parent's whole group; a preceding
                    // level‑2 entry is used as the insert point itself.
                    i = listGc.IndexOf(listGc[i].Parent);//获取上一个动态工程所属的项目
                }//num是要插入的位置
                num = i;
                // Only entries after i are removed, so num still points at the insert position
                // after the removal.
                listMoveGc.ForEach(node => listGc.Remove(node));//将当前选择的工程移除数据

            }
            // Nodes are inserted from index num onward, keeping their order.
            listMoveGc.ForEach(node => listGc.Insert(num++, node));//调整顺序，插入真正位置
            // Every path returns true, including the cases where nothing moved.
            return true;
        }
        /// <summary>
        /// 计算所有子孙节点数，不包括本节点
        /// </summary>
        /// <param name="selGc"></param>
        /// <returns></returns>
        public int CountChildren(ZaoJia_Property selGc)
        {
            // Counts descendants recursively: a node with two children that each have one child
            // gives 2 + 1 + 1 = 4.
            int enumerable = selGc.Items.Count;
            foreach (ZaoJia_Property node in selGc.Items)
            {
                enumerable += this.CountChildren(node);//递归计算
            }

            return enumerable;
        }
        /// <summary>
        /// 将当前项目的动态工程复制到内存
        /// </summary>
        public void CopyDwgc()
        {
            if (SelectedProject == null) return; //没有选择项目
            // The shared copy store is emptied first, so the Add below never sees an existing key
            // and only the latest copy is kept.
            GlobalZaoJia.g_CopyDataDwgc.CopyDwgc.Clear();

            XmProject_Data Data2 = projectView.Xmpage.GetXm();
            List<ZaoJia_Property> dwgcList = new List<ZaoJia_Property>();

            // The copied nodes are stored under the current project's file path.
            string key = Data2.m_path;

            //复制选择的节点
            List<ZaoJia_Property> listselect = ((System.Collections.IEnumerable)projectView.fgXMTree.SelectedItems).Cast<ZaoJia_Property>().Where(t => t.Lb == 3).ToList();

            //复制所有选择的动态工程
            foreach (var node in listselect)
            {
                if (node.Lb == 3)
                {
                    dwgcList.Add(node);
                }
            }

            //复制到全局
            GlobalZaoJia.g_CopyDataDwgc.CopyDwgc.Add(key, dwgcList);
        }




    }
}
