/*
 * Drives a window where the user picks items whose Fbcch is 5 from the project data held by the
 * view, and hands the choice back through the view's listQd and BolIsRCJMx. The constructor only
 * prepares an empty ZhysItems and wires the handlers. The real list is built in the Loaded handler
 * through MID, which passes the items through GcDataInitial according to intLx and clears every
 * tick. Apply appends the ticked items to listQd, optionally skipping repeats found by
 * QdAndIndexQdEquel, and closes the window only when listQd is not empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;
using System.Collections.ObjectModel;
using BeldeDor.WPF.ZaoJia.Common.Extensions;
using BeldeDor.WPF.ZaoJia.GcDatas;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{
    /// <summary>
    /// frmXuanZeQD 的ViewModel
    /// </summary>
    public class frmXuanZeQDViewModel : ModelBase
    {
        #region 全局字段

        BeldeDor.WPF.ZaoJia.Views.frmXuanZeQD m_FrmXuanZeQd;
        //获取列表
        private ObservableCollection<CostItem3> m_DataZhys;
        /// <summary>
        /// 显示的清单列表
        /// </summary>
        public ObservableCollection<CostItem3> ZhysItems
        {
            get { return m_DataZhys; }
            set
            {
                if (m_DataZhys != value)
                {
                    m_DataZhys = value;
                    // This raises the name ZhysItems, so a binding to ZhysItems is told when the
                    // list is replaced.
                    OnPropertyChanged("ZhysItems");
                }
            }
        }
        #endregion

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="_xzQd"></param>
        public frmXuanZeQDViewModel(BeldeDor.WPF.ZaoJia.Views.frmXuanZeQD _xzQd)
        {
            m_FrmXuanZeQd = _xzQd;
            // An empty placeholder, so the grid has a non-null list before MID replaces it on
            // Loaded.
            ZhysItems = new ObservableCollection<CostItem3>();
            m_FrmXuanZeQd.fg_zhys.SetFgDefault(C1.WPF.FlexGrid.SelectionMode.RowRange);

            m_FrmXuanZeQd.Loaded += new RoutedEventHandler(m_FrmXuanZeQd_Loaded);

            m_FrmXuanZeQd.CmdSelectAll.Click += new RoutedEventHandler(CmdSelectAll_Click);
            m_FrmXuanZeQd.CmdExit.Click += new RoutedEventHandler(CmdExit_Click);
            m_FrmXuanZeQd.CmdApply.Click += new RoutedEventHandler(CmdApply_Click);
        }

        /// <summary>
        /// 应用
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CmdApply_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                bool m_BoolChk = false;
                // The merge question is asked only when intLx is 1 or 2. For any other value,
                // m_BoolChk stays false and every ticked item is added.
                if (m_FrmXuanZeQd.intLx == 1 || m_FrmXuanZeQd.intLx == 2)
                {
                    MessageBoxResult m_mrResult = MessageBox.Show(m_FrmXuanZeQd, "是否要为每个工料统一添加一个费用项目",
                        "广联达造价分析", MessageBoxButton.YesNo, MessageBoxImage.Asterisk, MessageBoxResult.Yes);
                    if (m_mrResult == MessageBoxResult.Yes)
                        m_BoolChk = true;
                }

                //遍历已选清单
                foreach (CostItem3 item in ZhysItems.Where(h => h.IsSel))
                {
                    // With m_BoolChk false, every ticked item is added. With it true, an item is
                    // skipped when an earlier ticked item matches it. Example: ticked items at
                    // indexes 0 and 3 have equal Zhdj and, with RadBh checked, equal Bh.Left(9);
                    // index 0 is added and index 3 is not.
                    if (!m_BoolChk || !QdAndIndexQdEquel(item, ZhysItems.IndexOf(item)))
                        m_FrmXuanZeQd.listQd.Add(item);
                }

                //确认至少选择一个
                if (m_FrmXuanZeQd.listQd.Any())
                {
                    #region 是否需要自动添加人材机相关的数据
                    // IsChecked is a nullable bool; comparing it to true makes both unchecked and
                    // indeterminate give false.
                    if (m_FrmXuanZeQd.chkRCJMx.IsChecked == true)
                    {
                        m_FrmXuanZeQd.BolIsRCJMx = true;
                    }
                    else
                    {
                        m_FrmXuanZeQd.BolIsRCJMx = false;
                    }
                    #endregion
                    m_FrmXuanZeQd.Close();
                }
                else
                {
                    MessageBox.Show(m_FrmXuanZeQd, "请选择至少一种的清单项目", "广联达造价分析", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    // Returns with the window still open, so the user can tick items and apply
                    // again.
                    return;
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 判断传过来的qd是否与index是否与排序后的qd是否 单注意：编号是标准 名称有可能会从新修改
        /// </summary>
        /// <param name="_qd"></param>
        /// <param name="_index"></param>
        /// <returns></returns>
        bool QdAndIndexQdEquel(CostItem3 _qd, int _index)
        {
            // Walks backward from the row just before _index to row 0 and returns on the first
            // match, so only earlier rows can mark an item as a repeat. With _index 0 the loop
            // never runs, and the result is false.
            for (int i = _index - 1; i >= 0; i--)
            {
                if (ZhysItems[i].Fbcch == 5)//防止摸个则获取时获取到安装或者建筑工程量计算规则
                {
                    // A match needs equal Zhdj and a ticked earlier row. Each checked radio button
                    // then adds its own test, Bh.Left(9) for RadBh and Zhmc for RadMc, and passing
                    // either one is enough. If neither button is checked, nothing matches.
                    if (ZhysItems[i].Zhdj == _qd.Zhdj && ZhysItems[i].IsSel)
                    {
                        if (m_FrmXuanZeQd.RadBh.IsChecked == true)
                        {
                            if (ZhysItems[i].Bh.Left(9) == _qd.Bh.Left(9))
                            {
                                return true;
                            }
                        }
                        if (m_FrmXuanZeQd.RadMc.IsChecked == true)
                        {
                            if (ZhysItems[i].Zhmc == _qd.Zhmc)
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// 取消并退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CmdExit_Click(object sender, RoutedEventArgs e)
        {
            m_FrmXuanZeQd.Close();
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CmdSelectAll_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only sets IsSel; this window has no handler that clears ticks.
                foreach (CostItem3 _zhys in ZhysItems)
                {
                    _zhys.IsSel = true;
                }
            }
            catch(Exception){}
        }

        /// <summary>
        /// 界面加载:设置标题并绑定数据
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_FrmXuanZeQd_Loaded(object sender, RoutedEventArgs e)
        {
            // The report name is appended in 【】 brackets only when one was given.
            if (!string.IsNullOrEmpty(m_FrmXuanZeQd.m_strReportName))
            {
                m_FrmXuanZeQd.ApplicationName = m_FrmXuanZeQd.ApplicationName + "【" + m_FrmXuanZeQd.m_strReportName + "】";
            }
            MID();
        }

        /// <summary>
        /// 数据绑定
        /// </summary>
        void MID()
        {
            // m_Items holds the gDicFbfx items with Fbcch 5. CheckQdHaveXmlb runs on them before
            // GetJzOrAzZhys, which receives 1 when intLx is 1 and 2 for any other value.
            try
            {
                //传过来的数据
                List<CostItem3> m_Items = m_FrmXuanZeQd.gc.dwgc_data.gZhys.gDicFbfx.Where(h => h.Fbcch == 5).ToList();

                //检查清单中是否具有顺序码
                GcDataInitial.CheckQdHaveXmlb(m_Items, 1);
                //排序筛选完成的清单
                if (m_FrmXuanZeQd.intLx == 1)
                {
                    ZhysItems = GcDataInitial.GetJzOrAzZhys(m_Items, 1).ToObservableCollection();
                }
                else
                {
                    ZhysItems = GcDataInitial.GetJzOrAzZhys(m_Items, 2).ToObservableCollection();
                }

                // Clears every tick so the window opens with nothing selected, whatever IsSel held
                // before.
                foreach (CostItem3 item in ZhysItems)
                {
                    //初始化选择中
                    item.IsSel = false;
                }
                // Keeps BolIsRCJMx in step with the checkbox's starting state, so a window closed
                // without Apply still reports the checkbox as it was shown.
                m_FrmXuanZeQd.BolIsRCJMx = m_FrmXuanZeQd.chkRCJMx.IsChecked == true;
                m_FrmXuanZeQd.fg_zhys.AutoSizeRows();
            }
            catch (Exception ex)
            {
                // Any failure during loading, including in the GcDataInitial calls, ends here.
                // ZhysItems then keeps what it held, which is the empty placeholder if the failure
                // came before the assignment.
                MessageBox.Show(m_FrmXuanZeQd, "初始化错误：" + ex.Message + "请返回首页后再次操作！", "广联达造价分析", MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
        }
    }
}
