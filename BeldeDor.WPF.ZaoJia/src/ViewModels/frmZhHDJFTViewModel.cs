/*
 * Keeps two radio buttons on the frmZhHDJFT window mutually exclusive and stores the choice in the
 * user setting GlobalZaoJia.gSet.UserDef.Basic.IsZhdjEditRcj. The constructor must receive the
 * window, because every handler reads or writes its controls. On start the saved flag sets the
 * buttons. Each radio click writes the flag back and saves that single setting. The exit button
 * marks the window as not accepted and closes it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.PropertyGrid;
using BeldeDor.WPF.ZaoJia;
using BeldeDor.WPF.ZaoJia.Common;
using BeldeDor.WPF.ZaoJia.Common.Helpers;
using BeldeDor.WPF.ZaoJia.Models;
using BeldeDor.WPF.ZaoJia.Views;

namespace BeldeDor.WPF.ZaoJia.ViewModels
{/// <summary>
/// 综合单价分摊
/// </summary>
    public class frmZhHDJFTViewModel
    {
        #region 变量
        /// <summary>
        /// The window whose controls all handlers use; it is assigned once in the constructor.
        /// </summary>
        frmZhHDJFT zhdj;
        #endregion
        #region 初始化
        public frmZhHDJFTViewModel(BeldeDor.WPF.ZaoJia.Views.frmZhHDJFT _zhdj)
        {
            zhdj = _zhdj;
            zhdj.Loaded +=zhdj_Loaded;
            zhdj.btn_Ok.Click +=btn_Ok_Click;
            zhdj.btn_Exit.Click +=btn_Exit_Click;
            zhdj.rdb_Rcj.Click +=rdb_Rcj_Click;
            zhdj.rdb_Gcl.Click +=rdb_Gcl_Click;
            // Both buttons come from the same saved flag: a true flag checks rdb_Rcj and unchecks
            // rdb_Gcl.
            zhdj.rdb_Gcl.IsChecked = !GlobalZaoJia.gSet.UserDef.Basic.IsZhdjEditRcj;
            zhdj.rdb_Rcj.IsChecked = GlobalZaoJia.gSet.UserDef.Basic.IsZhdjEditRcj;
            
            SetRdbCheck(zhdj.rdb_Gcl.IsChecked == true);
        }
        #endregion
        #region 功能区
        private void rdb_Gcl_Click(object sender, RoutedEventArgs e)
        {
            // Both click handlers run the same steps. Each reads rdb_Gcl after the click, forces
            // exactly one button on, then stores the opposite of rdb_Gcl. For example, clicking
            // rdb_Rcj leaves rdb_Gcl unchecked, so the flag becomes true.
            SetRdbCheck(zhdj.rdb_Gcl.IsChecked == true);
     GlobalZaoJia.gSet.UserDef.Basic.IsZhdjEditRcj=(zhdj.rdb_Gcl.IsChecked==false);
            // Only this one named setting is saved, not the whole user configuration.
            Settings.getInstance().SaveConfigUserDefBasicSingle("IsZhdjEditRcj");
        }

        private void rdb_Rcj_Click(object sender, RoutedEventArgs e)
        {
            SetRdbCheck(zhdj.rdb_Gcl.IsChecked == true);
     GlobalZaoJia.gSet.UserDef.Basic.IsZhdjEditRcj=(zhdj.rdb_Gcl.IsChecked==false);
            Settings.getInstance().SaveConfigUserDefBasicSingle("IsZhdjEditRcj");
        }

        private void btn_Exit_Click(object sender, RoutedEventArgs e)
        {
            // A false bolOk lets the caller see that the window was closed without confirming.
            zhdj.bolOk = false;
            zhdj.Close();
        }

        private void btn_Ok_Click(object sender, RoutedEventArgs e)
        {
           
        }

       

        private void zhdj_Loaded(object sender, RoutedEventArgs e)
        {
           
        }

         /// <summary>
         /// When a is true, rdb_Gcl is checked and rdb_Rcj is unchecked; when a is false, the
         /// reverse. Exactly one button is always left checked.
         /// </summary>
         private void SetRdbCheck(Boolean a)
        {
            if (a)
            {
                zhdj.rdb_Gcl.IsChecked = true;
                zhdj.rdb_Rcj.IsChecked = false;
            }
            else
            {
                zhdj.rdb_Gcl.IsChecked = false;
                zhdj.rdb_Rcj.IsChecked = true;
            }
        }
       
        #endregion
    }
}
