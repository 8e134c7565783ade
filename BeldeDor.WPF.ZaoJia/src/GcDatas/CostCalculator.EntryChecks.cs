/*
 * Runs pre-calculation checks on a project's cost rows and provides helpers for adding blank rows.
 * ValidateGcEntries works over three combined row collections: it fills in missing names, sequence
 * text and purchase units on rows with Qdlb 1 and 2, then shows warning boxes for fee items,
 * allocation details and conversion content without stopping anything itself. ResetBlankEntry
 * relies on InsertNewEntry, which takes the next id from the shared dwgc_data.Ysid counter and
 * builds the row through InitEntryDefaults. CheckDuplicateSequences only warns about shared Ysid
 * values or flagged rows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Models;

namespace BeldeDor.WPF.ZaoJia.GcDatas {
    //计算处理
    public partial class CostCalculator : ICalculate {
        //校验数据
        private void ValidateGcEntries(ZaoJia_Property zj) {
            IEnumerable<CostItem3> yZhys = zj.dwgc_data.gZhys.gDicFbfx.Union(zj.dwgc_data.gZhys.gDicZjCsxm).Union(zj.dwgc_data.gZhys.gDicDjCsxm);

            #region 初始化未计算的数据

            // The combined sequence is lazy, so each query re-runs the union; ToList takes a
            // snapshot before the rows are changed. Rows with Qdlb 1 and no name take their
            // combined name Zhmc.
            List<CostItem3> DataList = yZhys.Where<CostItem3>(p => p.Qdlb == 1 && string.IsNullOrEmpty(p.Mc)).ToList<CostItem3>();
            //复制第0行名称
            if (DataList.Any<CostItem3>()) {
                foreach (CostItem3 item in DataList) {
                    item.Mc = item.Zhmc;
                }
            }

            DataList = yZhys.Where<CostItem3>(p => p.Qdlb == 1 && string.IsNullOrEmpty(p.Xh)).ToList<CostItem3>();
            if (DataList.Any<CostItem3>()) {
                foreach (CostItem3 item in DataList) {
                    // A null Xh becomes an empty string, and an empty one stays empty, so later
                    // code sees a non-null value.
                    item.Xh = "";
                }
            }

            DataList = yZhys.Where<CostItem3>(p => p.Qdlb == 2 && string.IsNullOrEmpty(p.Mc)).ToList<CostItem3>();
            //复制第0行名称
            if (DataList.Any<CostItem3>()) {
                foreach (CostItem3 item in DataList) {
                    item.Mc = item.Zhmc;
                }
            }

            DataList = yZhys.Where<CostItem3>(p => p.Qdlb == 2 && string.IsNullOrEmpty(p.Cgdw)).ToList<CostItem3>();
            if (DataList.Any<CostItem3>()) {
                foreach (CostItem3 item in DataList) {
                    // The purchase unit is the unit with the conversion factor's text removed,
                    // e.g. Dw "10m2" with Zhxs 10 gives "m2". Replace removes every occurrence.
                    item.Cgdw = item.Dw.Replace(item.Zhxs.ToString(), "");
                }
            }
            #endregion

            #region 检查计价材消项目是否重复

            // Items with Qfid of zero or less are skipped. The loop breaks after the first item
            // whose Qfid has no match in gJjcx, so at most one warning appears.
            foreach (CheckedList jjcxlist in zj.dwgc_data.gJjcx.gJjcxList) {
                if (jjcxlist.Qfid <= 0) continue;
                if (zj.dwgc_data.gJjcx.gJjcx.All((x) => x.Qfid != jjcxlist.Qfid)) {
                    ExpMessageBox.Show(null, "【" + jjcxlist.Mc + "】项目间的项目，请检查取费文件是否包含该费，或与工程中子目专业存在匹配问题。", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                    break;
                }
            }

            #endregion
            // Creating an empty collection lets the loop below run with nothing to do instead of
            // failing on null.
            if (zj.dwgc_data.gZhys.gDicFtmx == null)
                zj.dwgc_data.gZhys.gDicFtmx = new ObservableCollection<ZaoJia_GC_Ftmx>();
            bool isFtExist = false;
            //分摊明细判断
            foreach (var item in zj.dwgc_data.gZhys.gDicFtmx) {
                if (isFtExist) {
                    break;
                }
                // Joins each allocation source row to gDicFbfx by Ysid. It keeps matched rows
                // whose Qdlb is neither -1 nor 0 and whose name is empty.
                var List = item.ListFty.Join(zj.dwgc_data.gZhys.gDicFbfx, f => f.Ysid, z => z.Ysid, (f, z) => new { c0 = f, c1 = z })
                    .Where(a => a.c1.Qdlb != -1 && a.c1.Qdlb != 0 && string.IsNullOrEmpty(a.c1.Mc)).ToList();

                if (List.Any()) {
                    ExpMessageBox.Show(null, "分摊明细中，含有项目为空的行,如：【" + List[0].c1.Mc + "】,请调整后再计算。\r\n", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                // Runs the same check on the allocation target rows. Each allocation item can show
                // up to two warnings.
                var List2 = item.ListFtMb.Join(zj.dwgc_data.gZhys.gDicFbfx, f => f.Ysid, z => z.Ysid, (f, z) => new { c0 = f, c1 = z })
                    .Where(a => a.c1.Qdlb != -1 && a.c1.Qdlb != 0 && string.IsNullOrEmpty(a.c1.Mc)).ToList();
                if (List2.Any()) {
                    ExpMessageBox.Show(null, "分摊明细中，含有项目为空的行,如：【" + List2[0].c1.Mc + "】,请调整后再计算。\r\n", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            // Only the first matching row is named, and the message is informational.
            List<CostItem3> detailHsList = zj.dwgc_data.gZhys.gDicFbfx.Where(HasTargetXmlbEntries).ToList();
            if (detailHsList.Any()) {
                ExpMessageBox.Show(null, "签证单" + detailHsList[0].Mc + "含有换算内容，目前清单版本暂不支持计算换算工程！\r\n", "提示", MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }
        //空白行赋值
        private void ResetBlankEntry(ZaoJia_Property zj, CostItem3 line, int n) {
            // The new row is cleared of code, name and unit, placed at level n, and given
            // quantities of 1.
            CostItem3 dr = InsertNewEntry(zj, line);

            if (dr == null)
                return;

            dr.Bh = "";
            dr.Mc = "";
            dr.Zhmc = "";
            dr.Dw = "";
            dr.Fbcch = n;
            dr.NewFbcch = n;

            dr.Yssl = 1;
            dr.Cysl = 1;
        }
        //插入新行
        private CostItem3 InsertNewEntry(ZaoJia_Property zj, CostItem3 line) {
            // The shared counter is raised first so the new row gets a fresh id. The id is set
            // after InitEntryDefaults, because that method writes -1.
            zj.dwgc_data.Ysid++;
            CostItem3 row = new CostItem3();
            // With n fixed at 0, the row starts at level 0 and its Zmlb is set to empty.
            int n = 0;
            #region 初始化新行数据

            InitEntryDefaults(row, n, line.Qdlb);
            row.Ysid = zj.dwgc_data.Ysid;

            #endregion

            // Inserting at the index of line puts the new row directly before line and shifts line
            // down one place. Only a Qdlb 0 row found in gDicFbfx goes there; any other row goes
            // into gDicDjCsxm.
            if (line.Qdlb == 0 && zj.dwgc_data.gZhys.gDicFbfx.IndexOf(line) >= 0) {
                zj.dwgc_data.gZhys.gDicFbfx.Insert(zj.dwgc_data.gZhys.gDicFbfx.IndexOf(line), row);
            } else {
                zj.dwgc_data.gZhys.gDicDjCsxm.Insert(zj.dwgc_data.gZhys.gDicDjCsxm.IndexOf(line), row);
            }
            row.QdtzEnable = false;
            row.Zmlb = "";
            return row;
        }

        //初始化新行数据方法
        private void InitEntryDefaults(CostItem3 row, int n, int qdlb) {
            row.Ysid = -1;
            row.Fbcch = n;
            row.NewFbcch = n;
            row.Qdlb = qdlb;
            row.BzXz = string.Empty;
            row.BzXs = string.Empty;
            row.IsBengsong = false;
            row.IsShaJiang = false;
            row.IsSpt = false;
            row.Tzbz = string.Empty;
            row.Qdtz = string.Empty;
            row.QdGznr = string.Empty;
            // Each row gets its own new collections, so rows never share lookup lists.
            row.BShaJiangGl = new Dictionary<CostItem3, string>();
            row.ShaJiangGl = new List<CostItem3>();
            row.ShuaYGl = new Dictionary<CostItem3, decimal>();
            row.ShuaY = new List<CostItem3>();
            row.AzDe = new Dictionary<CostItem3, decimal>();
            row.AzFyDe = new List<CostItem3>();
            row.Zhujb = new Dictionary<CostItem3, decimal>();
            row.ZhujbGl = new Dictionary<CostItem3, decimal>();
            row.Zhxs = 1;
            // Only level 0 sets anything here.
            switch (n) {
                case 0:
                    row.Zmlb = "";
                    break;
            }
        }

        //检查分部分项有否空行
        private void CheckDuplicateSequences(ZaoJia_Property zj) {
            var List = zj.dwgc_data.gZhys.gDicFbfx.Union(zj.dwgc_data.gZhys.gDicZjCsxm).Union(zj.dwgc_data.gZhys.gDicDjCsxm).ToList();

            // If there are fewer distinct Ysid values than rows, two rows share an id. For
            // example, five rows with ids 1,2,2,3,4 give four distinct values and trigger the
            // warning.
            var List2 = List.Select(p => p.Ysid).Distinct().ToList();
            //YSID有重复，说明有空行
            if (List.Count != List2.Count) {
                ExpMessageBox.Show(null, "您的工程中含有空行，请先进行【整理】", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            // Only the first row that matches IsPricableRow is checked for, and both checks only
            // show warnings.
            CostItem3 pd = List.FirstOrDefault<CostItem3>(IsPricableRow);
            if (pd != null) {
                ExpMessageBox.Show(null, "工程中分部分项中含有数据关联标记，请处理后重新计算", "提示", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}
