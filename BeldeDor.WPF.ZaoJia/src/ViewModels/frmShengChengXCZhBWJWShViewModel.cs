using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.GcZtb;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Xmxx;
using Microsoft.Win32;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// 生成招标文件（地区 XC）。
    /// Its list steps are those of frmShengChengZhBWJWShViewModel; it writes the tender file that the XC bid file
    /// (frmShengChengXCTBWJWShViewModel) reads (root GWZC with no1/name1 and the software attributes, DWGC nodes
    /// with NO/NAME, the units below them written by BidXmlConverter.CreateZB).
    /// </summary>
    public class frmShengChengXCZhBWJWShViewModel : ModelBase
    {
        private readonly frmShengChengXCZhBWJWSh view;
        private readonly string strDiQu;

        /// <summary>
        /// 地区招标文件扩展名
        /// </summary>
        private string strZbExt = string.Empty;

        private ObservableCollection<ZaoJia_Property_Xz> _dwgcList;

        /// <summary>
        /// 单位工程列表：Lb 2 行为工程（DWGC），其后的 Lb 3 行为其单位工程
        /// </summary>
        public ObservableCollection<ZaoJia_Property_Xz> DwgcList
        {
            get { return _dwgcList; }
            set
            {
                if (_dwgcList != value)
                {
                    _dwgcList = value;
                    OnPropertyChanged("DwgcList");
                }
            }
        }

        public frmShengChengXCZhBWJWShViewModel(frmShengChengXCZhBWJWSh view, string strDiQu)
        {
            this.view = view;
            this.strDiQu = strDiQu;
            view.dgZb.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);
            view.dgZb.CellFactory = new ZtbToolTipCellFactory();
            view.ApplicationName = "生成" + strDiQu + "招标文件";
            // If no filter matches the region, the extension stays empty, and the save dialog and
            // lx1 get no extension.
            ZtbFilter filter = GcFuctionHelper.GetZtbFilters().FirstOrDefault(p => p.Keyword == strDiQu);
            if (filter != null)
            {
                strZbExt = filter.ZbFilter;
            }
            // Number and name come from the first entry of the project, where BtnCreatZb writes
            // them back.
            view.txtxmbh.Text = view.XmProject.gGcList[0].GetValue("XmInfo", "Xm-No");
            view.txtxmmc.Text = view.XmProject.gGcList[0].GetValue("XmInfo", "Xm-Name");
            DwgcList = new ObservableCollection<ZaoJia_Property_Xz>();
            AddGcList(view.XmProject);

            view.btnselgc.Click += (s, e) => SelFile();
            view.menuselfile.Click += (s, e) => SelFile();
            view.menudelete.Click += (s, e) => DelDwgc();
            view.btnMoveUp.Click += (s, e) => MoveUp();
            view.menumoveup.Click += (s, e) => MoveUp();
            view.btnMoveDown.Click += (s, e) => MoveDown();
            view.menumovedown.Click += (s, e) => MoveDown();
            view.btnCreat.Click += (s, e) => BtnCreatZb();
        }

        /// <summary>
        /// 加入项目（或单位工程文件）下的工程与单位工程
        /// </summary>
        private void AddGcList(XmProject_Data xmProjectData)
        {
            // A project file adds its project rows and units (everything but Lb 1); a single unit
            // file adds only its units.
            foreach (var item in xmProjectData.gGcList.Where(p => xmProjectData.IsXm ? p.Lb != 1 : p.Lb == 3))
            {
                // The same unit of the same file may be added once only. Project rows are not
                // checked.
                if (item.Lb == 3 && DwgcList.Any(p => p.FilePath == xmProjectData.m_path && p.ZaoJiaProperty.GcGuid == item.GcGuid))
                {
                    MessageBox.Show("无法重复导入工程文件：" + item.Mc + "\n请选择其他文件。", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    continue;
                }
                ZaoJia_Property_Xz dwgc = new ZaoJia_Property_Xz();
                dwgc.StrGcGuid = Guid.NewGuid().ToString();
                if (item.Lb == 2)
                {
                    dwgc.UnitProjectCode = item.GetValue("单位工程表", "编号");
                    dwgc.UnitProjectName = item.GetValue("单位工程表", "名称");
                }
                else
                {
                    dwgc.UnitProjectCode = item.GetValue(ExpDwgcProperty.gsk_dwgc_gcfy, "dwgc_dwgcbh");
                    dwgc.UnitProjectName = item.GetValue(ExpDwgcProperty.gsk_dwgc_gcfy, "dwgc_dwgcmc");
                    // If the unit name is empty, the project name of the unit is used instead.
                    if (dwgc.UnitProjectName == "")
                    {
                        dwgc.UnitProjectName = item.GetValue(ExpDwgcProperty.gsk_dwgc_gcfy, "dwgc_gcmc");
                    }
                }
                dwgc.ProjectName = dwgc.UnitProjectName;
                dwgc.FilePath = xmProjectData.m_path;
                dwgc.ZaoJiaProperty = item;
                DwgcList.Add(dwgc);
            }
            ResetXh();
        }

        /// <summary>
        /// 重排序号：工程无序号，单位工程依次编号
        /// </summary>
        private void ResetXh()
        {
            int i = 1;
            foreach (var item in DwgcList)
            {
                // Units are numbered straight through across projects. Example: project, unit,
                // unit, project, unit gives "", 1, 2, "", 3.
                item.SerialNo = item.ZaoJiaProperty.Lb == 2 ? "" : (i++).ToString();
            }
            view.dgZb.AutoSizeRows(view.dgZb.Rows, 5);
        }

        /// <summary>
        /// 选择文件
        /// </summary>
        public void SelFile()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            string strGcExt = GlobalZaoJia.gSet.SoftInfo.BasicInfo.GcFileExt;
            string strXmExt = GlobalZaoJia.gSet.SoftInfo.BasicInfo.XmFileExt;
            openFileDialog.Filter = "所有工程文件(*" + strGcExt + ";*" + strXmExt + ")|*" + strGcExt + ";*" + strXmExt;
            openFileDialog.Multiselect = false;
            openFileDialog.RestoreDirectory = true;
            if (openFileDialog.ShowDialog() != true || openFileDialog.FileName == "") return;

            // A project already open keeps its unsaved edits, as in the other tender forms.
            XmProject_Data xmProjectData = GlobalZaoJia.LstXm.FirstOrDefault(p => p.m_path == openFileDialog.FileName);
            // The file is read from disk only when it is not already open.
            if (xmProjectData == null && !GcOpenSave.DeserializeXmProject(openFileDialog.FileName, ref xmProjectData, false, true, false))
            {
                MessageBox.Show("文件读取失败！", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            AddGcList(xmProjectData);
        }

        /// <summary>
        /// 删除选中的工程项
        /// </summary>
        public void DelDwgc()
        {
            if (view.dgZb.Selection.Row < 0) return;
            if (MessageBox.Show("是否确认要删除选中的单位工程？", "提示", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No) return;
            // The selection is copied first, because removing rows changes what is selected. Units
            // of a deleted project row stay, and on create they join the project row above them.
            foreach (var item in ((IEnumerable)view.dgZb.SelectedItems).Cast<ZaoJia_Property_Xz>().ToList())
            {
                DwgcList.Remove(item);
            }
            ResetXh();
        }

        /// <summary>
        /// 选中项（工程连同其单位工程）与上一个同级项交换
        /// </summary>
        public void MoveUp()
        {
            int i = view.dgZb.Selection.Row;
            // Row 0 has nothing above it; a negative row means nothing is selected.
            if (i <= 0) return;
            int lb = DwgcList[i].ZaoJiaProperty.Lb;
            int p = i - 1;
            while (p > 0 && DwgcList[p].ZaoJiaProperty.Lb > lb) p--;
            // If no sibling of the same level is found, nothing moves, so a unit never leaves the
            // project it is listed under.
            if (DwgcList[p].ZaoJiaProperty.Lb != lb) return;
            MoveRows(i, BlockEnd(i), p);
            view.dgZb.Select(p, view.dgZb.Selection.Column);
        }

        /// <summary>
        /// 选中项（工程连同其单位工程）与下一个同级项交换
        /// </summary>
        public void MoveDown()
        {
            int i = view.dgZb.Selection.Row;
            if (i < 0) return;
            int next = BlockEnd(i);
            // The row after the block must be of the same level, so the last unit of a project
            // never moves into the next project.
            if (next >= DwgcList.Count || DwgcList[next].ZaoJiaProperty.Lb != DwgcList[i].ZaoJiaProperty.Lb) return;
            int nextEnd = BlockEnd(next);
            // Swapping two blocks is done by moving the next block in front of the selected one.
            MoveRows(next, nextEnd, i);
            // The next block now sits where the selected one began, so the selected block starts
            // nextEnd − next rows later. Example: i 1, next 3, nextEnd 5: rows 3 and 4 move to 1
            // and 2, and the selection lands on row 3.
            view.dgZb.Select(i + nextEnd - next, view.dgZb.Selection.Column);
        }

        /// <summary>
        /// 工程项及其下级之后的第一行
        /// </summary>
        private int BlockEnd(int i)
        {
            int j = i + 1;
            while (j < DwgcList.Count && DwgcList[j].ZaoJiaProperty.Lb > DwgcList[i].ZaoJiaProperty.Lb) j++;
            return j;
        }

        /// <summary>
        /// 将 [from, to) 的行移到 at 之前（at 小于 from）
        /// </summary>
        private void MoveRows(int from, int to, int at)
        {
            for (int k = from; k < to; k++)
            {
                // Each move takes the row at k and puts it at its place after at; since at is
                // below from, the rows still to move keep their indexes. Example: from 5, to 7, at
                // 2: row 5 goes to 2, then row 6 goes to 3.
                DwgcList.Move(k, at + k - from);
            }
            ResetXh();
        }

        /// <summary>
        /// 生成招标文件
        /// </summary>
        public void BtnCreatZb()
        {
            // At least one unit row is needed; project rows alone give no content.
            if (DwgcList.All(p => p.ZaoJiaProperty.Lb != 3))
            {
                MessageBox.Show("请选择单位工程，再生成招标文件！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            if (view.txtxmmc.Text.Trim() == "" || view.txtxmbh.Text.Trim() == "")
            {
                MessageBox.Show("\n项目名称、项目编号不能为空\n", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                return;
            }
            // The edited project name and number are written back, so the bid form finds this file for the project.
            view.XmProject.gGcList[0].SetValue("XmInfo", "Xm-Name", view.txtxmmc.Text.Trim());
            view.XmProject.gGcList[0].SetValue("XmInfo", "Xm-No", view.txtxmbh.Text.Trim());

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.FileName = view.XmProject.m_name.Replace(Path.GetExtension(view.XmProject.m_path), "") + "_招标";
            saveFileDialog.Filter = $"{strDiQu}招标文件|*{strZbExt}|所有文件(*.*)|*.*";
            saveFileDialog.DefaultExt = strZbExt;
            saveFileDialog.RestoreDirectory = true;
            if (saveFileDialog.ShowDialog() != true || saveFileDialog.FileName == "") return;
            string fileName = saveFileDialog.FileName;
            try
            {
                // The finally block re-enables the button and restores the cursor on every return
                // below.
                view.btnCreat.IsEnabled = false;
                view.Cursor = Cursors.Wait;
                XmlDocument doc = new XmlDocument();
                // XmlDocument.Save writes the file in the encoding named here.
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "GB2312", null));
                XmlElement root = doc.CreateElement(ExpStaticValue.GWZC);
                doc.AppendChild(root);
                root.SetAttribute("no1", view.txtxmbh.Text.Trim());
                root.SetAttribute("name1", view.txtxmmc.Text.Trim());
                root.SetAttribute("softtype", GlobalZaoJia.gSet.Version.IntSoft.ToString());
                root.SetAttribute("softname", GlobalZaoJia.gSet.Version.Title);
                root.SetAttribute("ver", GlobalZaoJia.gSet.Version.Version);
                root.SetAttribute("LX", strDiQu);
                root.SetAttribute("lx1", strZbExt);
                root.SetAttribute("Gzdw", "0");

                BidXmlConverter xcf = new BidXmlConverter(false, true);
                xcf.m_strFileExt = strZbExt;
                // The DWGC node that the following units are written into. It is the latest
                // project row above them.
                XmlElement element = null;
                foreach (var item in DwgcList)
                {
                    if (item.ZaoJiaProperty.Lb == 2)
                    {
                        element = CreateDwgcNode(doc, root, item.UnitProjectCode, item.UnitProjectName);
                        continue;
                    }
                    // Units listed before any project go under one DWGC named after the project.
                    if (element == null)
                    {
                        element = CreateDwgcNode(doc, root, view.txtxmbh.Text.Trim(), view.txtxmmc.Text.Trim());
                    }
                    xcf.UnitProjectCode = item.UnitProjectCode;
                    xcf.UnitProjectName = item.UnitProjectName;
                    // Unit data is loaded only when it is not in memory yet. On failure nothing is
                    // saved.
                    if (item.ZaoJiaProperty.dwgc_data == null && !GcOpenSave.DeserializeDWGC(item.ZaoJiaProperty, false, false, true))
                    {
                        ExpMessageBox.Show(view, "加载招标文件出现故障", "提示", MessageBoxButton.OK, MessageBoxImage.Information, true, MessageBoxResult.None);
                        return;
                    }
                    // When a unit fails, the file is not written, because saving comes after the
                    // loop.
                    if (!xcf.CreateZB(ref doc, ref element, item.ZaoJiaProperty))
                    {
                        return;
                    }
                    // Data loaded only for this export is released. A unit that is open in the
                    // editor keeps its data.
                    if (!item.ZaoJiaProperty.IsDwgcOpen && item.ZaoJiaProperty.dwgc_data != null)
                    {
                        item.ZaoJiaProperty.dwgc_data.Dispose();
                        item.ZaoJiaProperty.dwgc_data = null;
                    }
                }
                GcFuctionHelper.ReleaseMemory(false);
                doc.Save(fileName);

                string strXsdPath = BidXmlConverter.GetXsdFilePath(fileName, fileName);
                string strCwxx = string.Empty;
                // The file is checked against the schema after it is saved. If the check fails,
                // the file stays on disk, but no success message is shown and Explorer is not
                // opened.
                if (!HardwareInfo.JiaoYanXML(fileName, strXsdPath, ref strCwxx))
                {
                    MessageBox.Show("文件" + strCwxx + "解析文件不匹配，请先检查该工程文件！", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                MessageBox.Show("生成招标文件成功！", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                // Explorer opens with the new file selected.
                RWIniHelper.ShellExecute(IntPtr.Zero, "Open", "explorer.exe", "/select," + fileName, "", RWIniHelper.ShowCommands.SW_SHOW);
            }
            catch (Exception ex)
            {
                MessageBox.Show("\n" + ex.Message + "\n", "提示", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            finally
            {
                view.btnCreat.IsEnabled = true;
                view.Cursor = Cursors.Arrow;
            }
        }

        /// <summary>
        /// 工程节点（DWGC），招标文件的单位工程写在其下
        /// </summary>
        private XmlElement CreateDwgcNode(XmlDocument doc, XmlElement root, string no, string name)
        {
            XmlElement element = doc.CreateElement("DWGC");
            root.AppendChild(element);
            element.SetAttribute("NO", no);
            element.SetAttribute("NAME", name);
            return element;
        }
    }
}
