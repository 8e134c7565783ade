/*
 * Applies the prices in the four summary lists to every listed unit project when the apply button
 * is clicked. Materials whose Mc, Gjdm and DfTag match but whose Xxj differs are reported first.
 * Each unit project is loaded if needed and gets matching prices and lock flags copied in. It is
 * then recalculated and refreshed, and saved and unloaded again if it is not open. Selected
 * projects are saved and the lists rebuilt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BeldeDor.WPF.ZaoJia.Models;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Input;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.GcDatas;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Views;
using BeldeDor.WPF.ZaoJia.Views.Dropdowns;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    public partial class CostTreeViewModel : ModelBase
    {
        //应用按钮
        private void OnSyncClick(object sender, RoutedEventArgs e)
        {
            isBusy = true;

            try
            {
                // Union drops an entry that appears in more than one list, so each entry is
                // processed once.
                var allStrcutRcjHzs = ListRg.Union(ListCl).Union(ListJx).Union(ListJxCl);

                if (!allStrcutRcjHzs.Any()) return;

                // Takes all of ListCl, plus only those ListJxCl entries with IsBhs set and
                // BasePrice of zero or less.
                var rcjMoneyZero = ListCl.Union(ListJxCl.Where(d => d.IsBhs && d.BasePrice <= 0));

                foreach (var rcj in rcjMoneyZero)
                {
                    // Only the first conflicting entry triggers the warning and dialog, because of
                    // the break. Applying then goes on regardless.
                    if (rcjMoneyZero.Any(d => d != rcj && d.RcjHz.Mc == rcj.RcjHz.Mc && d.RcjHz.Gjdm == rcj.RcjHz.Gjdm && d.DfTag == rcj.DfTag && d.Xxj != rcj.Xxj))
                    {
                        MessageBox.Show($@"材料{rcj.RcjHz.Mc}会参与人材机汇总内材料表现价计算,但单价不对应或定额文件(西安)为空请检查!", @"警告", MessageBoxButton.OK, MessageBoxImage.Asterisk);

                        // The self-join yields one row per differing partner. With entries A, B
                        // and C sharing a key and Xxj of 1, 1 and 2, the rows give A, B, C, C, and
                        // Distinct below reduces that to A, B, C.
                        var error = rcjMoneyZero.Join(rcjMoneyZero, d => new { d.RcjHz.Mc, d.RcjHz.Gjdm, d.DfTag }, o => new { o.RcjHz.Mc, o.RcjHz.Gjdm, o.DfTag }, (d, o) => new { d, o })
                            .Where(p => p.d != p.o && p.d.Xxj != p.o.Xxj)
                            .Select(p => new { Rcj = p.d }).ToList();

                        var frm = new frmSameCl(ListXmtree[0].Xmpro, ListXmtree[0].UnitProject, 1, error.Select(p => p.Rcj).Distinct().ToList(), null){Owner = view};
                        frm.ShowDialog();

                        break;
                    }
                }
                // 在获取锁并更新UI时，禁用按钮，改鼠标为忙碌
                view.IsEnabled = false;
                view.Cursor = Cursors.Wait;

                // Entries whose Xmpro.Code is empty are skipped.
                foreach (var tree in ListXmtree.Where(d=>d.Xmpro.Code!=""))
                {
                    if (tree.UnitProject.dwgc_data == null)
                    {
                        // On a failed load the view is restored and the handler returns. Unit
                        // projects already processed keep their changes.
                        if (!GcOpenSave.DeserializeDWGC(tree.UnitProject,false, false, true))
                        {
                            view.IsEnabled = true;
                            view.Cursor = Cursors.Arrow;
                            return;
                        }
                    }

                    // The join key has seven parts, so a price is copied only where all of them
                    // match. ToList captures the source values before the targets are changed.
                    var oldRcjHzs =
                           allStrcutRcjHzs.Join(tree.UnitProject.dwgc_data.gGchz.gDicRcjHz,
                               n => new { n.RcjHz.Mc, n.RcjHz.Gjdm, n.RcjHz.Gjdm_Yh, n.RcjHz.Gjdm_Dyxs, n.RcjHz.Gglb, n.RcjHz.Dw, n.DfTag },
                               o => new { o.RcjHz.Mc, o.RcjHz.Gjdm, o.RcjHz.Gjdm_Yh, o.RcjHz.Gjdm_Dyxs, o.RcjHz.Gglb, o.RcjHz.Dw, o.DfTag },
                               (n, o) => new { Rcjhz1 = n, Rcjhz2 = o })
                           .Where(d => !d.Rcjhz1.RcjHz.Sfzg && !d.Rcjhz1.RcjHz.Sfjg)
                           .Select(d => new
                               {
                                   Hsdj = d.Rcjhz1.Hsdj,
                                   Csdj = d.Rcjhz1.Csdj,
                                   Sjfl = d.Rcjhz1.Sjfl,
                                   Cbffl = d.Rcjhz1.Cbffl,
                                   Xxj = d.Rcjhz1.Xxj,
                                   IsLock = d.Rcjhz1.RcjHz.IsLock,
                                   Rcjhz2 = d.Rcjhz2
                               }).ToList();

                    if (oldRcjHzs.Any())
                    {
                        foreach (var rcj in oldRcjHzs)
                        {
                            rcj.Rcjhz2.Hsdj = rcj.Hsdj;
                            rcj.Rcjhz2.Csdj = rcj.Csdj;
                            rcj.Rcjhz2.Sjfl = rcj.Sjfl;
                            rcj.Rcjhz2.Cbffl = rcj.Cbffl;
                            rcj.Rcjhz2.Xxj = rcj.Xxj;
                            rcj.Rcjhz2.IsLock = rcj.IsLock;
                        }
                    }

                    // Clearing happens even with no matches, which leaves the lock list empty. It
                    // is then refilled only from targets whose source was locked.
                    if (clearLocks)
                    {
                        //替换锁的状态和价钱

                        tree.UnitProject.dwgc_data.gGchz.gDicRcjLock.Clear();

                        if (oldRcjHzs.Any())
                        {
                            //分离为新的项,为避免对当前工料机做修改addrange 替换的object 不确定是否有影响
                            tree.UnitProject.dwgc_data.gGchz.gDicRcjLock.AddRange(oldRcjHzs.Where(d=>d.IsLock).Select(d => d.Rcjhz2).ToList().DeepCopyObjectWithSerializable());
                        }
                    }


                    // Recalculation must follow the copied prices so that totals reflect them.
                    tree.Xmpro.cal.CalAll(tree.UnitProject.GcGuid, false, false);

                    var ucGcView = OperateView.GetGongChengView(tree.Xmpro, tree.UnitProject);

                    // A refresh happens only when a view for this unit project is currently shown.
                    if (ucGcView != null)
                        ucGcView.vm.ShuaXinGcData(tree.UnitProject);

                    //关闭单位工程数据
                    if (tree.UnitProject.IsDwgcOpen == false)
                    {
                        // A unit project that is not open is written back, disposed and set to
                        // null. A later pass therefore has to reload it through the deserialize
                        // step above.
                        GcOpenSave.SerializeDWGC(tree.Xmpro, tree.UnitProject, false, false, true);
                        tree.UnitProject.dwgc_data?.Dispose();

                        tree.UnitProject.dwgc_data = null;
                    }


                }

                if (ListXmtree.Any(IsSelectedForeignProject))
                {
                    // Distinct saves each project once even when several of its unit projects are
                    // listed.
                    foreach (var xmpro in ListXmtree.Where(IsSelectedUnregisteredProject).Select(d => d.Xmpro).Distinct())
                    {
                        if (
                            !GcOpenSave.SerializeXmProject(xmpro.m_path, xmpro, false, false, false))
                        {
                            // A failed save stops the handler, so later projects are not saved and
                            // the lists are not rebuilt.
                            MessageBox.Show($@"保存项目{xmpro.m_path}异常！", @"警告", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                            view.IsEnabled = true;
                            view.Cursor = Cursors.Arrow;
                            return;
                        }
                    }
                }


                // Rebuilds the summary lists only after every project has been updated and saved.
                RebuildRcjLists();

                view.btnHuifu.IsEnabled = true;
                view.IsEnabled = true;
                view.Cursor = Cursors.Arrow;

                MessageBox.Show(@"应用完成！", @"警告", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            catch (Exception ex)
            {
                view.IsEnabled = true;
                view.Cursor = Cursors.Arrow;
                // Changes already applied to earlier projects are not undone here; the view is
                // only restored.
                MessageBox.Show(@"应用异常！详情：" + ex.Message, @"警告", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
    }
}
