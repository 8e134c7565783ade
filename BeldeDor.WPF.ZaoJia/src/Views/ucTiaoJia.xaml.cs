/*
 * Code-behind for a user control that loads its XAML and keeps the ucGongChengView passed to its
 * constructor in a public field. It sets no data context here, and its Dispose method does
 * nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.ViewModels;
using BeldeDor.WPF.ZaoJia.Views;
namespace BeldeDor.WPF.ZaoJia.Views
{
    /// <summary>
    /// ucTiaoJia.xaml 的交互逻辑
    /// </summary>
    public partial class ucTiaoJia : UserControl,IDisposable 
    {
        public ucGongChengView gongchengView;

        public ucTiaoJia(ucGongChengView _gongchengView)
        {
            InitializeComponent();
            gongchengView = _gongchengView;
        }

        public void Dispose()
        {
            
        }
    }
}
