/*
 * Shows the About window: its constructor reads the shared GlobalZaoJia.gSet settings once to fill
 * the publish date, the list of usable quota libraries, the version line and the contact texts.
 * IntSoft decides which contact texts and which link block are shown, and Hyperlink_Click repeats
 * the same test so the opened link matches the shown text.
 */
using ActiproSoftware.Windows.Controls.Docking;
using ActiproSoftware.Windows.Controls.Ribbon;
using C1.WPF.Excel;
using C1.WPF.FlexGrid;
using Caliburn.Micro;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Controls;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using Newtonsoft.Json.Linq;
using Stimulsoft.Report.Design;
using System;
using System.Data.SQLite;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
namespace BeldeDor.WPF.ZaoJia.Views
{
	/// <summary>
	/// 关于
	/// </summary>
	public partial class frmGuanYu : RibbonWindow
    {
        /// <summary>
        /// 关于
        /// </summary>
        public frmGuanYu()
        {
			InitializeComponent();
			this.txtfxdate.Text = "发布日期："+GlobalZaoJia.gSet.Version.PublishDate;
			foreach (DeList item in GlobalZaoJia.gSet.DeData.DeList)
			{
				// A library is listed only if it is registered and its quota file exists on disk,
				// so a registered library with no file is left out.
				if (item.IsRegistered && Models.GcDatas.GcDataArrange.IsDeFileExist(item.DekId))
				{
					this.textDEK.Text += "的" + item.DekMc;
				}
			}
			// Falls back to a placeholder only when the loop appended nothing and the text was
			// empty to start with.
			if (string.IsNullOrEmpty(this.textDEK.Text))
			{
				this.textDEK.Text = "没有使用的定额图纸";
			}
			// Both link blocks are collapsed first so that each branch below makes exactly one of
			// them visible.
			this.txbWeb.Visibility = Visibility.Collapsed;
			this.txbWebjs.Visibility = Visibility.Collapsed;
			if (GlobalZaoJia.gSet.Version.IntSoft == 1)
			{
				// The edition suffix depends only on whether any library is registered, without
				// the file check used in the loop above.
				if (GlobalZaoJia.gSet.DeData.DeList.Any(h => h.IsRegistered))
					this.txtVersion.Text = GlobalZaoJia.gSet.Version.Title + "：" + GlobalZaoJia.gSet.Version.Version + "（正式版）";
				else
					this.txtVersion.Text = GlobalZaoJia.gSet.Version.Title + "：" + GlobalZaoJia.gSet.Version.Version + "（简易版）";
				this.txbWeb.Visibility = Visibility.Visible;
				this.txtphone.Text = "电话：400-000-0000  1万+用户的选择";
				this.txtmail.Text = "网址：www.vendor.example  每周都有新功能，让工作更简单！";
			}
			else
			{
				// This label is hidden only in this branch and keeps its markup visibility when
				// IntSoft is 1.
				this.txtbq.Visibility = Visibility.Collapsed;
				if (GlobalZaoJia.gSet.DeData.DeList.Any(h => h.IsRegistered))
					this.txtVersion.Text = GlobalZaoJia.gSet.Version.Title + "：" + GlobalZaoJia.gSet.Version.Version + "（正式版）";
				else
					this.txtVersion.Text = GlobalZaoJia.gSet.Version.Title + "：" + GlobalZaoJia.gSet.Version.Version + "（简易版）";
				this.txbWebjs.Visibility = Visibility.Visible;
				this.txtphone.Text = "二维码地址：http://service.vendor.example/hdjs.png";
				this.txtmail.Text = "网址：service.vendor.example  每周都有新功能，让工作更简单！";
			}
		}

		/// <summary>
		/// 关闭
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

		/// <summary>
		/// 公司网址
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Hyperlink_Click(object sender, RoutedEventArgs e)
		{
			// Uses the same IntSoft test as the constructor, so the link opened matches the
			// contact text shown.
			if (GlobalZaoJia.gSet.Version.IntSoft == 1)
				Process.Start("http://www.vendor.example");
			else
				Process.Start("http://service.vendor.example/hdjs.png");
		}
	}
}
