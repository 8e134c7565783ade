/*
 * Builds a tabbed helper panel. The two-argument constructor creates nine child views, puts each
 * into its tab and gives them and this control one shared ucFuZhuViewModel as data context, so
 * every tab binds to the same state. It then sets which of three dg_djzc columns on the
 * GongliaojiView grid are visible, first from a user setting and then from the tax method of the
 * parent project's first gGcList entry. Dispose passes on to the view model.
 */
using C1.WPF.FlexGrid;
using System;
using System.ComponentModel.Composition;
using System.Drawing.Imaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Docking;
using BeldeDor.WPF.ConvertData;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.OperateViews;
using BeldeDor.WPF.ZaoJia.Common;

namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// 辅助
    /// </summary>
    public partial class ucFuZhuView : UserControl, IDisposable
    {
        public ucGongChengView gongchengView;
        public ucFuZhuViewModel vm;

        /// <summary>
        /// 备注说明
        /// </summary>
        public ucBeizhuView BeizhuView;
        /// <summary>
        /// 配合比
        /// </summary>
        public ucPeihebiView PeihebiView;
        /// <summary>
        /// 工料机
        /// </summary>
        public ucGongliaojiView GongliaojiView;
        /// <summary>
        /// 价格查询
        /// </summary>
        public PriceQueryView JjcxView;
        /// <summary>
        ///工程量
        /// </summary>
        public ucGongchengliangView GongchengliangView;
        /// <summary>
        ///清单调整
        /// </summary>
        public ucQingdanTZView QingdanTzView;
        /// <summary>
        ///项目自由
        /// </summary>
        public ucXiangmuZYView XiangmuZyView;
        /// <summary>
        ///模板工具
        /// </summary>
        public ucMobanGJView MobanGjView;
        /// <summary>
        ///换算说明
        /// </summary>
        public ucHuansuanSMView HuanshSmView;
        /// <summary>
        /// Holds the kind passed as _intLx; intLx reads and writes this same field.
        /// </summary>
        public int viewKind;
        public int intLx { get => viewKind; set => viewKind = value; }
        /// <summary>
        /// Only loads the XAML: no child views, view model or gongchengView are created, so those
        /// fields stay null.
        /// </summary>
        public ucFuZhuView()
        {
            InitializeComponent();
        }
        public ucFuZhuView(ucGongChengView _gongchengView, int _intLx)
        {
            viewKind = _intLx;
            InitializeComponent();
            BeizhuView = new ucBeizhuView();
            PeihebiView = new ucPeihebiView();
            GongliaojiView = new ucGongliaojiView();
            JjcxView = new PriceQueryView();
            GongchengliangView = new ucGongchengliangView();
            QingdanTzView = new ucQingdanTZView();
            XiangmuZyView = new ucXiangmuZYView();
            MobanGjView = new ucMobanGJView();
            HuanshSmView = new ucHuansuanSMView();
            // The tab names come from the XAML; each tab shows the child view created just above.
            notesTab.Content = BeizhuView;
            matchingTab.Content = PeihebiView;
            laborMaterialTab.Content = GongliaojiView;
            priceQueryTab.Content = JjcxView;
            quantityTab.Content = GongchengliangView;
            listAdjustTab.Content = QingdanTzView;
            projectSummaryTab.Content = XiangmuZyView;
            templateTab.Content = MobanGjView;
            conversionNoteTab.Content = HuanshSmView;
            // gongchengView must be set before the view model is built and before the tax-method
            // check, which reads gongchengView.vm.
            gongchengView = _gongchengView;
            vm = new ucFuZhuViewModel(this);
            this.DataContext = vm;
            // Every child view shares this one view model, so a change made in one tab is seen by
            // bindings in the others.
            BeizhuView.DataContext = vm;
            PeihebiView.DataContext = vm;
            GongliaojiView.DataContext = vm;
            JjcxView.DataContext = vm;
            GongchengliangView.DataContext = vm;
            QingdanTzView.DataContext = vm;
            XiangmuZyView.DataContext = vm;
            MobanGjView.DataContext = vm;
            HuanshSmView.DataContext = vm;
            // IsShowZzssl true shows all three columns and false hides all three; the tax-method
            // step below can turn one back on.
            if (GlobalZaoJia.gSet.UserDef.Basic.IsShowZzssl)
            {
                GongliaojiView.dg_djzc.Columns["epKFin"].Visible = true;
                GongliaojiView.dg_djzc.Columns["sngZcSL"].Visible = true;
                GongliaojiView.dg_djzc.Columns["sngZcF"].Visible = true;
            }
            else
            {
                GongliaojiView.dg_djzc.Columns["epKFin"].Visible = false;
                GongliaojiView.dg_djzc.Columns["sngZcSL"].Visible = false;
                GongliaojiView.dg_djzc.Columns["sngZcF"].Visible = false;
            }
            // Requires gGcList to have at least one entry. TaxMethod is text, so the enum value is
            // compared as its number in string form. On a match sngZcSL is forced visible,
            // otherwise epKFin is; for example, with IsShowZzssl false and a match, only sngZcSL
            // ends visible, while sngZcF always follows the setting alone.
            if (gongchengView.vm.xmProject_Data.gGcList[0].TaxMethod == ((int)EnumJSFF.简易计税方法).ToString())
            {
                GongliaojiView.dg_djzc.Columns["sngZcSL"].Visible = true;
            }
            else
            {
                GongliaojiView.dg_djzc.Columns["epKFin"].Visible = true;
            }
        }
        public void Dispose()
        {
            vm.Dispose();
        }
    }
}
